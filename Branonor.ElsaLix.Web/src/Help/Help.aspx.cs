/*
 * Renders a help viewer page from an XML help document chosen by the helpUrl query value.
 * Page_Load maps that value to one of two XML files, loads it, and runs it through
 * TableOfContents.xslt to fill both the table-of-contents and index panes. It then runs the
 * document through ReadingPane.xslt and keeps only the lines of the section named by the section
 * query value for the reading pane. An IOException writes a plain message to the response; any
 * other exception is logged and rethrown.
 */
using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Web.Help
{
    public class Default : System.Web.UI.Page
    {
        /// <summary>
        /// Joined with the method name when logging, so the logged source reads as class::method.
        /// </summary>
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.Help.Default::";

        protected ServerControls.ThemeStylePlaceHolder themeStylePlaceHolder;
        protected System.Web.UI.WebControls.Literal ltrHelpSystemName;
        protected System.Web.UI.HtmlControls.HtmlGenericControl tableOfContentsTab;
        protected System.Web.UI.HtmlControls.HtmlGenericControl indexTab;
        protected System.Web.UI.HtmlControls.HtmlGenericControl readingPane;
        protected ServerControls.HyperLinkEx lnkCompany;
        protected System.Web.UI.HtmlControls.HtmlForm aspNet;
        protected ServerControls.ScriptManagerEx ajxScriptManager;

        /// <summary>
        /// Set from the section query value after passing through GlobalFunctions.JSEncode, and
        /// protected so the page markup can read it; the raw section value, not this one, drives
        /// the reading-pane filter.
        /// </summary>
        protected string CurrentSection
        {
            get;
            set;
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            try
            {
                //Find the name of the help file to display
                string sHelpGroup = Request.QueryString["helpUrl"];
                string section = Request.QueryString["section"];
                this.CurrentSection = GlobalFunctions.JSEncode(section, false, false);

                //Get the help file
                string fileName = "";
                // The viewer name starts with the licensed product type, and the guide's resource
                // text is appended after a space.
                string systemHelpName = Common.ConfigurationSettings.Default.License_ProductType;
                // Only these two exact, case-sensitive values are recognised; anything else,
                // including a missing parameter, returns early and leaves the title and panes
                // unset.
                if (sHelpGroup == "User-Manual")
                {
                    fileName = "User Manual.xml";
                    systemHelpName += " " + Resources.Main.Help_UserManual;
                }
                else if (sHelpGroup == "Administration-Guide")
                {
                    fileName = "Administration Guide.xml";
                    systemHelpName += " " + Resources.Main.Help_AdministrationGuide;
                }
                else
                {
                    //Ignore
                    return;
                }

                //Find the path for the filename
                string fullPath = Server.MapPath(fileName);

                // If the mapped file does not exist, nothing is rendered and no error is raised.
                if (System.IO.File.Exists(fullPath))
                {
                    //Load the XML for the help into an XML document
                    System.Xml.XmlDocument helpDoc = new System.Xml.XmlDocument();
                    helpDoc.Load(fullPath);
                    System.Xml.XmlNamespaceManager namespaceManager = new System.Xml.XmlNamespaceManager(helpDoc.NameTable);
                    namespaceManager.AddNamespace("o", "urn:schemas-microsoft-com:office:office");
                    namespaceManager.AddNamespace("w", "http://schemas.microsoft.com/office/word/2003/wordml");

                    //Create our parameters to send the XSLT
                    System.Xml.Xsl.XsltArgumentList argsList = new System.Xml.Xsl.XsltArgumentList();
                    // Passed to both transforms as url_clause with an empty namespace URI, for
                    // example helpUrl=User-Manual, so the stylesheets can build links that carry
                    // the same guide.
                    argsList.AddParam("url_clause", "", "helpUrl=" + sHelpGroup);

                    //Set the page title
                    this.Title = systemHelpName + " | " + Resources.Main.Help_HelpViewer;
                    ltrHelpSystemName.Text = systemHelpName;
                    
                    //We first need to create the TOC and Index panes which are the same
                    System.Xml.Xsl.XslCompiledTransform helpToXmlConvertor = new System.Xml.Xsl.XslCompiledTransform();
                    // The same XslCompiledTransform instance is reused: this Load compiles the
                    // table-of-contents stylesheet, and a second Load below replaces it with the
                    // reading-pane stylesheet.
                    helpToXmlConvertor.Load(Server.MapPath("TableOfContents.xslt"));

                    //Render our content as a new XML file, we need this to get the links to work correctly
                    using (System.IO.MemoryStream memStream = new System.IO.MemoryStream())
                    {
                        using (XHTMLWriter xhtmlWriter = new XHTMLWriter(memStream, System.Text.Encoding.UTF8))
                        {
                            helpToXmlConvertor.Transform(helpDoc, argsList, xhtmlWriter);

                            //Now seek to the first byte
                            memStream.Position = 0;

                            //Now read it in
                            using (System.IO.StreamReader reader = new System.IO.StreamReader(memStream))
                            {
                                // The stylesheet emits startTag and endTag placeholder elements,
                                // and the replacements below turn them into section divs. For
                                // example, <startTag id="x"></startTag> becomes <div
                                // class="section" id="x">, and <endTag></endTag> becomes </div>.
                                string tocContent = reader.ReadToEnd();

                                //Replace the placeholder tags
                                tocContent = tocContent.Replace("<startTag", "<div class=\"section\"");
                                tocContent = tocContent.Replace("></startTag>", ">");
                                tocContent = tocContent.Replace("<endTag></endTag>", "</div>");

                                //Assign to the two panes
                                tableOfContentsTab.InnerHtml = tocContent;
                                indexTab.InnerHtml = tocContent;
                            }
                        }
                    }

                    //Now we need to load the content for the reading pane, we don't need to replace the placeholder
                    //anchor references as they are real HTML inside the reading pane document
                    helpToXmlConvertor.Load(Server.MapPath("ReadingPane.xslt"));

                    //Output to a temporary string
                    System.Text.StringBuilder outputHtml = new System.Text.StringBuilder("");
                    // A fresh stream is needed because the previous one was disposed along with
                    // its reader and writer.
                    using (System.IO.MemoryStream memStream = new System.IO.MemoryStream())
                    {
                        using (XHTMLWriter xhtmlWriter = new XHTMLWriter(memStream, System.Text.Encoding.UTF8))
                        {
                            helpToXmlConvertor.Transform(helpDoc, argsList, xhtmlWriter);

                            //Now seek to the first byte
                            memStream.Position = 0;

                            //Now read it in
                            using (System.IO.StreamReader reader = new System.IO.StreamReader(memStream))
                            {
                                string line;
                                bool record = false;
                                // Each line is checked on its own, so the filter only works if the
                                // stylesheet puts each anchor and each html or body boundary at
                                // the start of its own line.
                                while ((line = reader.ReadLine()) != null)
                                {
                                    // An ArgumentOutOfRangeException raised while handling a line
                                    // is swallowed, and the loop moves on to the next line.
                                    try
                                    {
                                        //If the head or body, just output
                                        if (line.StartsWith("<html", System.StringComparison.Ordinal))
                                        {
                                            outputHtml.AppendLine(line);
                                        }
                                        if (line.StartsWith("</body>", System.StringComparison.Ordinal))
                                        {
                                            outputHtml.AppendLine(line);
                                        }

                                        // Built from the raw section value, so it only matches an
                                        // anchor written exactly as <a name="value">.
                                        string section_anchor_tag = "<a name=\"" + section + "\">";
                                        if (line.IndexOf(section_anchor_tag) != -1)
                                        {
                                            record = true;
                                        }
                                        // Recording starts at the matching anchor and stops at the
                                        // next line holding any other anchor. For example, with
                                        // anchors A, B and C and section=B, the output keeps B's
                                        // anchor line and the lines after it, up to but not
                                        // including C's anchor line.
                                        if (line.IndexOf("<a name=") != -1 && line.IndexOf(section_anchor_tag) == -1)
                                        {
                                            record = false;
                                        }
                                        if (record)
                                        {
                                            outputHtml.AppendLine(line);
                                        }

                                    }
                                    catch (System.ArgumentOutOfRangeException)
                                    {
                                        //Ignore argument exception
                                    }
                                }
                            }
                        }
                    }

                    //Finally assign to the control
                    readingPane.InnerHtml = outputHtml.ToString();

                }
            }
            catch (System.IO.IOException)
            {
                // Any IOException raised while loading or transforming, such as the XML file being
                // held open by another process, writes this message instead of rethrowing, and
                // nothing is logged.
                Response.Write("The help documentation is currently open by another application (e.g. Microsoft Word). Please close this other application and try again!");
            }
            catch (System.Exception exception)
            {
                // Every other failure is logged with the class::method source and then rethrown,
                // so the normal ASP.NET error handling still runs.
                Common.Logger.LogErrorEvent(CLASS_NAME + "Page_Load", exception);
                throw;
            }
        }
    }
}
