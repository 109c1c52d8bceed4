using System;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Net;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Help;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// This outputs a descriptive (if not very pretty) description of the SOAP service from the WSDL
    /// by using an XSLT transform
    /// </summary>
    public class SoapService1 : System.Web.UI.Page
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.Services.v5_0.SoapService1";

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                //We need to get the URI for the *.svc version of this service
                UriBuilder svcUri = new UriBuilder(Request.Url.Scheme, Request.ServerVariables["LOCAL_ADDR"], int.Parse(Request.ServerVariables["SERVER_PORT"]), Request.Path);
                string svcUrl = svcUri.Uri.GetLeftPart(UriPartial.Path);
                // GetLeftPart already dropped the query string. ".aspx" is matched in any case
                // (so ".ASPX" matches too) while the rest of the path keeps its case, as the web
                // server's file names are case-sensitive, e.g. "/Services/v5_0/SoapService.aspx"
                // becomes "/Services/v5_0/SoapService.svc". Every ".aspx" in the path is replaced,
                // not only the extension.
                svcUrl = System.Text.RegularExpressions.Regex.Replace(svcUrl, @"\.aspx", ".svc", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                //Now get the WSDL for the service 
                WebClient client = new WebClient();
                string wsdlUrl = svcUrl + "?wsdl";
                // This is a second HTTP request back to the same server. Any network or service
                // failure throws and is reported by the catch below.
                string wsdl = client.DownloadString(wsdlUrl);

                //Convert into an XML document
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(wsdl);

                //Depedning on the query string, use a different aspx transform
                if (!String.IsNullOrEmpty(Request.QueryString["operation"]))
                {
                    //We have to get the operation name from the query string
                    string operationName = Request.QueryString["operation"].Trim();

                    //Transform with parameters
                    XsltArgumentList args = new XsltArgumentList();
                    // The operation branch wins when both "operation" and "datacontract" are
                    // given. A whitespace-only value passes the empty check and is sent to the
                    // stylesheet as an empty string.
                    args.AddParam("operationName", "", operationName);
                    args.AddParam("productName", "", ConfigurationSettings.Default.License_ProductType);

                    //Transform using the operation details style-sheet
                    XslCompiledTransform xslt = new XslCompiledTransform();
                    // Each branch loads and compiles its stylesheet on every request.
                    xslt.Load(Server.MapPath("~/Transforms/OperationDetails.xslt"));
                    MemoryStream outputStream = new MemoryStream();
                    XHTMLWriter writer = new XHTMLWriter(outputStream, System.Text.Encoding.UTF8);

                    // The transform writes straight into the response. If it fails partway, the
                    // HTML already written stays in front of the error text.
                    xslt.Transform(doc, args, Response.Output);
                }
                else if (!String.IsNullOrEmpty(Request.QueryString["datacontract"]))
                {
                    //We have to get the data contract from the querystring
                    string dataContractName = Request.QueryString["datacontract"].Trim();

                    //Transform with parameters
                    XsltArgumentList args = new XsltArgumentList();
                    args.AddParam("datacontractName", "", dataContractName);
                    args.AddParam("productName", "", ConfigurationSettings.Default.License_ProductType);

                    //Transform using the data contract details style-sheet
                    XslCompiledTransform xslt = new XslCompiledTransform();
                    xslt.Load(Server.MapPath("~/Transforms/DataContractDetails.xslt"));
                    MemoryStream outputStream = new MemoryStream();
                    XHTMLWriter writer = new XHTMLWriter(outputStream, System.Text.Encoding.UTF8);

                    xslt.Transform(doc, args, Response.Output);
                }
                else
                {
                    //Transform using the service operations style-sheet
                    XslCompiledTransform xslt = new XslCompiledTransform();
                    xslt.Load(Server.MapPath("~/Transforms/ServiceOperations.xslt"));
                    XsltArgumentList args = new XsltArgumentList();
                    args.AddParam("productName", "", ConfigurationSettings.Default.License_ProductType);
                    MemoryStream outputStream = new MemoryStream();
                    XHTMLWriter writer = new XHTMLWriter(outputStream, System.Text.Encoding.UTF8);
                    xslt.Transform(doc, args, Response.Output);
                }
            }
            catch (Exception exception)
            {
                // The exception message is shown on the page as well as logged.
                Response.Write(Resources.Messages.Services_DocumentationUnavailable + " (" + exception.Message + ")!");
                Logger.LogErrorEvent(CLASS_NAME + "Page_Load", exception);
            }
        }
    }
}
