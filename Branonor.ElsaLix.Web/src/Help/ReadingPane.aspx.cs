using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Xsl;

namespace Branonor.ElsaLix.Web.Help
{
	public class ReadingPane : PageBase
	{
        protected static Hashtable helpDocumentStreams = new Hashtable();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            try
            {
                //Get the query string values
                string helpUrl = Request.QueryString[PARAMETER_HELP_URL];
                string helpSection = Request.QueryString[PARAMETER_HELP_SECTION];

                //Load the document if its not in the cache
                if (helpDocumentStreams[helpUrl] == null)
                {
                    //Load the XML document into memory
                    string helpFolder = Path.GetDirectoryName(Path.GetFullPath(Request.PhysicalPath));
                    string helpPath = Path.GetFullPath(Server.MapPath(helpUrl));
                    if (!IsInsideFolder(helpPath, helpFolder))
                    {
                        return;
                    }

                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(helpPath);

                    //Load the XSLT document into memory and replace the [url_clause] by the actual help URL
                    XmlDocument xslDocument = new XmlDocument();
                    xslDocument.Load(Server.MapPath("ReadingPane.xslt"));
                    foreach (XmlNode elem in xslDocument.GetElementsByTagName("xsl:attribute"))
                    {
                        XmlElement xslElement = (XmlElement)elem;
                        if (xslElement != null)
                            xslElement.InnerXml = xslElement.InnerXml.Replace("[url_clause]", "helpUrl=" + helpUrl);
                    }

                    //At this point we need to transform the input file (which is XML) into the output file (which is XHTML)
                    //first create the XSLT compiled stylesheet object
                    XslCompiledTransform xltFile = new XslCompiledTransform();
                    xltFile.Load(xslDocument, null, null);

                    //Create the memory stream for the output
                    MemoryStream ms = new MemoryStream();

                    //Create the custom XmlTextWriter object so we can have the right tags output
                    XHTMLWriter xhtmlWriter = new XHTMLWriter(ms, System.Text.Encoding.UTF8);

                    //Finally make the XML and XSLT into XHTMl output
                    xltFile.Transform(doc, null, xhtmlWriter);

                    //Save this in the cache
                    lock (helpDocumentStreams.SyncRoot)
                    {
                        helpDocumentStreams[helpUrl] = ms;
                    }
                }

                //Get the output file from the cache
                MemoryStream memoryStream = new MemoryStream(((MemoryStream)helpDocumentStreams[helpUrl]).ToArray());

                //Rewind to the start
                memoryStream.Position = 0;

                //Need to do some more processing to extract the section we want
                StreamReader reader = new StreamReader(memoryStream);
                string line;
                bool shouldRecord = false;
                string startAnchor;

                //Loop through each line in the file.
                while ((line = reader.ReadLine()) != null)
                {
                    try
                    {
                        //See if its the start of the HTML file and if so, output the start tag
                        if (line.StartsWith("<html", StringComparison.Ordinal))
                        {
                            Response.Write(line);
                        }

                        //See if its the end of the HTML file and if so, output the end tag
                        if (line.StartsWith("</body>", StringComparison.Ordinal))
                        {
                            Response.Write(line);
                        }

                        //We only want specific sections

                        //See if we've found the right section to output
                        startAnchor = "<a name=\"" + helpSection + "\">";
                        if (line.IndexOf(startAnchor) != -1)
                        {
                            shouldRecord = true;
                        }

                        //See if we've reached the end of the section which is either a new section (with an anchor) or the end of the HTML
                        if (line.IndexOf("<a name=") != -1 && line.IndexOf(startAnchor) == -1)
                        {
                            shouldRecord = false;
                        }

                        if (shouldRecord)
                        {
                            Response.Write(line);
                        }
                    }
                    catch (System.ArgumentOutOfRangeException)
                    {
                        //Do nothing, just make sure we don't crash on an unexpected line
                    }
                }
            }
            catch (IOException)
            {
                //The file is currently open by another application
                Response.Write("The help documentation is currently open by another application (e.g. Microsoft Word). Please close this other application and try again!");
            }
        }

        private static bool IsInsideFolder(string path, string folder)
        {
            string root = folder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return path.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    

		}
		#endregion
	}
}
