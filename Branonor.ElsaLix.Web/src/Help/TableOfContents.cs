using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Text;
using System.IO;

namespace Branonor.ElsaLix.Web.Help
{
    public class TableOfContents : PageBase
    {
        /// <summary>
        /// Performs our custom rendering and transform of the XML to the HTML
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            try
            {
                //Get the querystring parameter
                string resourcesRelativeUrl = Request.QueryString[PARAMETER_HELP_URL];

                //Get the XML transform and set it up so that we can pass
                //the URL of the framed page (URL of this page) to it
                XmlDocument helpXmlDocument = new XmlDocument();
                helpXmlDocument.XmlResolver = null;
                string helpFolder = Path.GetFullPath(Server.MapPath(".")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string helpFilePath = Path.GetFullPath(Server.MapPath(resourcesRelativeUrl));
                if (!helpFilePath.StartsWith(helpFolder, StringComparison.OrdinalIgnoreCase))
                {
                    throw new HttpException(404, "Not found");
                }
                helpXmlDocument.Load(helpFilePath);

                XmlDocument xslDocument = new XmlDocument();
                xslDocument.XmlResolver = null;
                xslDocument.Load(Server.MapPath("TableOfContents.xslt"));

                //We need to change the values within the XSLT page so that the framed topics page
                //we redirect to is the correct one
                foreach (XmlNode xmlNode in xslDocument.GetElementsByTagName("xsl:attribute"))
                {
                    XmlElement xmlElement = (XmlElement)xmlNode;
                    if (xmlElement != null)
                    {
                        xmlElement.InnerXml = xmlElement.InnerXml.Replace("[url_clause]", "helpUrl=" + HttpUtility.UrlEncode(resourcesRelativeUrl));
                    }
                }

                //Transform the XML using the modified XSLT
                XslCompiledTransform xslCompiledTransform = new XslCompiledTransform();
                xslCompiledTransform.Load(xslDocument, null, null);

                //Transform the specification (document goes to memory stream, since we need read it back)
                //For some reason, the library makes some attributes uppercase, or inserts extra
                //whitespace, or adds closing tags even when the source files do not have them
                //so we need to clean things up a little to make the ASPX parser happy
                MemoryStream memoryStream = new MemoryStream();
                XHTMLWriter xhtmlWriter = new XHTMLWriter(memoryStream, Encoding.UTF8);
                xslCompiledTransform.Transform(helpXmlDocument, null, xhtmlWriter);

                //Now read in the stream to the string and do the replacements
                memoryStream.Position = 0;
                StreamReader streamReader = new StreamReader(memoryStream);
                String translatedHtml = streamReader.ReadToEnd();

                //Replace the placeholder start/end tag elements with div elements
                translatedHtml = translatedHtml.Replace("<startTag", "<div");
                translatedHtml = translatedHtml.Replace("></startTag>", ">");
                translatedHtml = translatedHtml.Replace("<endTag></endTag>", "</div>");

                //Write it out to the browser
                Response.Write(translatedHtml);
            }
            catch (IOException)
            {
                Response.Write("The help documentation is currently open by another application (e.g. Microsoft Word). Please close this other application and try again!");
            }
        }

		#region Initialization
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		protected override void OnInit(EventArgs e) {
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent() {
		}
		#endregion
    }
}
