using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.ServerControls;
using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Web.Popups
{
    /// <summary>
    /// The file upload popup dialog
    /// </summary>
    public partial class FileUploadDialog : PopupBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.Popups.FileUploadDialog::";
		protected int projectId;
        protected int projectTemplateId;
		protected int userId;
		protected string componentId;
        protected string gridId;
        protected int? folderId;

        /// <summary>
        /// The page load event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                //Indicate the title
                Title = Resources.Dialogs.FileUploadDialog_AddNewDocument;

                //Get the project id from the query string
                if (String.IsNullOrEmpty(Request.QueryString["projectId"]))
                {
                    throw new ApplicationException("Unable to retrieve project from the querysting");
                }
                userId = CurrentUserId.Value;
                projectId = Int32.Parse(Request.QueryString["projectId"]);
                projectTemplateId = Int32.Parse(Request.QueryString["projectTemplateId"]);
                componentId = Request.QueryString["componentId"];
                gridId = Request.QueryString["gridId"];

                //Configure the close cancel button
                lnkCancel.NavigateUrl = "javascript:window.parent.$find('" + HttpUtility.JavaScriptStringEncode(componentId).Replace("%", "\\u0025") + "').close()";

                //Retrieve the parent folder id from the user settings
                folderId = null;
                ProjectSettingsCollection settings = new ProjectSettingsCollection(projectId, userId, "DocumentList.GeneralSettings");
                settings.Restore();
                if (settings.ContainsKey("SelectedNodeId"))
                {
                    folderId = (int)settings["SelectedNodeId"];
                }

                //Configure the attachment type radio buttons 
                radFile.Attributes.Add("onclick", "if ($find('tblAttachment')) {$find('tblAttachment').show_attachment_type_file();}");
                radUrl.Attributes.Add("onclick", "if ($find('tblAttachment')) {$find('tblAttachment').show_attachment_type_url();}");
                radScreenshot.Attributes.Add("onclick", "if ($find('tblAttachment')) {$find('tblAttachment').show_attachment_type_screenshot();}");

                //Register for the screenshot control's client-side event
                Dictionary<string, string> screenshotEvents = new Dictionary<string, string>();
                screenshotEvents.Add("imagePaste", "ajxScreenshotCapture_imagePaste");
                ajxScreenshotCapture.SetClientEventHandlers(screenshotEvents);

                //Set the initial attachment type
                if (radFile.Checked)
                {
                    ScriptManager.RegisterStartupScript(Page, GetType(), "tblAttachment_Init", "if ($find('tblAttachment')) {$find('tblAttachment').show_attachment_type_file();}", true);
                }
                else if (radScreenshot.Checked)
                {
                    //We need to show the right rows for screenshot capture
                    ScriptManager.RegisterStartupScript(Page, GetType(), "tblAttachment_Init", "$find('tblAttachment').show_attachment_type_screenshot();", true);
                }
                else if (radUrl.Checked)
                {
                    //We need to show the right rows for the url
                    ScriptManager.RegisterStartupScript(Page, GetType(), "tblAttachment_Init", "$find('tblAttachment').show_attachment_type_url();", true);
                }

                //Perform actions if not a post-back
                if (!IsPostBack)
                {
                    //Clear any warning messages
                    lblMessage.Text = "";

                    //Call the loading completed function on the parent dialog
                    string loaded_script = @"
function FileUploadDialog_onLoad()
{
    window.parent.$find('" + HttpUtility.JavaScriptStringEncode(componentId) + @"').load_data_completed();
}    
window.onload = FileUploadDialog_onLoad;
";
                    ScriptManager.RegisterStartupScript(Page, GetType(), "FileUploadDialog_onLoad", loaded_script, true);

                    //Retrieve the list of document types and bind to the drop-downs
                    List<DocumentType> documentTypes = new AttachmentManager().RetrieveDocumentTypes(projectTemplateId, true);
                    ddlDocType.DataSource = documentTypes;
                    DataBind();

                    //Select the default document type if there is one
                    int? defaultDocTypeId = null;
                    foreach (DocumentType documentType in documentTypes)
                    {
                        if (documentType.IsDefault)
                        {
                            defaultDocTypeId = documentType.DocumentTypeId;
                            break;
                        }
                    }
                    if (defaultDocTypeId.HasValue)
                    {
                        ddlDocType.SelectedValue = defaultDocTypeId.Value.ToString();
                    }
                }

                //Wire up our upload event handler - but only after binding
                btnUpload.Click += new EventHandler(this.btnUpload_Click);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + "Page_Load", exception);
                Logger.Flush();

                //Must just terminate the request as otherwise the main dialog will be jacked up
                Response.Write(Resources.Messages.FileUploadDialog_ErrorLoadingDialog);
                Response.End();
            }
        }

        /// <summary>
        /// Called to handle the user uploading a file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUpload_Click(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnUpload_Click");

            if (Page.IsValid)
            {
                try
                {
                    //Get the param from the querystring
                    projectId = Int32.Parse(Request.QueryString["projectId"]);
                    projectTemplateId = Int32.Parse(Request.QueryString["projectTemplateId"]);
                    userId = CurrentUserId.Value;
                    componentId = Request.QueryString["componentId"];
                    gridId = Request.QueryString["gridId"];

                    //Retrieve the parent folder id from the user settings
                    folderId = null;
                    ProjectSettingsCollection settings = new ProjectSettingsCollection(projectId, userId, "DocumentList.GeneralSettings");
                    settings.Restore();
                    if (settings.ContainsKey("SelectedNodeId"))
                    {
                        folderId = (int)settings["SelectedNodeId"];
                    }

                    if (radFile.Checked)
                    {
                        //Make sure a file has been uploaded and that its not empty...  
                        if ((filAttachment.PostedFile != null) && (filAttachment.PostedFile.ContentLength > 0))
                        {
                            //Call our function that saves the data...
                            UploadFile(userId, projectId, folderId);
                        }
                    }
                    if (radUrl.Checked)
                    {
                        //Make sure a URL has been captured...  
                        if (txtURL.Text.Trim() != "")
                        {
                            //Call our function that saves the data...
                            UploadUrl(userId, projectId, folderId);
                        }
                    }

                    //Close the dialog and refresh the parent grid
                    string close_script = @"
function FileUploadDialog_postUpload()
{
    window.parent.$find('" + HttpUtility.JavaScriptStringEncode(componentId) + @"').close();
    window.parent.$find('" + HttpUtility.JavaScriptStringEncode(gridId) + @"').load_data();
}
window.onload = FileUploadDialog_postUpload;
";
                    ScriptManager.RegisterStartupScript(Page, GetType(), "FileUploadDialog_postUpload", close_script, true);
                }
                catch (System.IO.DirectoryNotFoundException)
                {
                    lblMessage.Text = Resources.Messages.FileUploadDialog_DirectoryNotFound;
                    lblMessage.Type = MessageBox.MessageType.Error;
                }
                catch (System.Security.SecurityException)
                {
                    lblMessage.Text = Resources.Messages.FileUploadDialog_DirectorySecurityError;
                    lblMessage.Type = MessageBox.MessageType.Error;
                }
                catch (Exception exception)
                {
                    lblMessage.Text = string.Format(Resources.Messages.FileUploadDialog_UploadErrorGeneral, exception.ToString());
                    lblMessage.Type = MessageBox.MessageType.Error;
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + "btnUpload_Click");
            Logger.Flush();
        }

        /// <summary>
        /// Uploads a new Url to the system
        /// </summary>
        protected void UploadUrl(int userId, int projectId, int? folderId)
        {
            //We want to always store the values as html encoded text
            string description = GlobalFunctions.HtmlScrubInput(txtAttachmentDescription.Text.Trim());
            string URL = GlobalFunctions.HtmlScrubInput(txtURL.Text.Trim());
            string tags = null;
            int? documentTypeId = null;

            if (!String.IsNullOrEmpty(txtTags.Text))
            {
                tags = txtTags.Text.Trim();
            }

            //Check if doc type has a selection
            if (ddlDocType.SelectedValue != "")
            {
                documentTypeId = Int32.Parse(ddlDocType.SelectedValue);
            }

            //Now add the specified url as a 'document entry' in the database...
            AttachmentManager attachManager = new AttachmentManager();
            int attachmentId = attachManager.Insert(projectId, URL, description, userId, null, Artifact.ArtifactTypeEnum.None, null, tags, documentTypeId, folderId);

            //Raise an event
            attachManager.SendCreationNotification(projectId, attachmentId, null);
        }

        /// <summary>
        /// Method that updates the database when the user uploads a new document
        /// </summary>
        protected void UploadFile(int userId, int projectId, int? folderId)
        {
            HttpPostedFile myFile = filAttachment.PostedFile;

            int fileLength = myFile.ContentLength;

            byte[] data = new byte[fileLength];
            myFile.InputStream.Read(data, 0, fileLength);
            string description = GlobalFunctions.HtmlScrubInput(txtAttachmentDescription.Text);
            string filename = System.IO.Path.GetFileName(myFile.FileName);
            string versionNumber = null;
            string tags = null;
            int? documentTypeId = null;

            if (!String.IsNullOrEmpty(txtTags.Text))
            {
                tags = txtTags.Text.Trim();
            }
            if (!String.IsNullOrEmpty(txtVersionNumber.Text))
            {
                versionNumber = txtVersionNumber.Text.Trim();
            }

            //Check if doc type has a selection
            if (ddlDocType.SelectedValue != "")
            {
                documentTypeId = Int32.Parse(ddlDocType.SelectedValue);
            }

            //Now add this as a 'document entry' in the database...
            AttachmentManager attachManager = new AttachmentManager();
            int attachmentId = attachManager.Insert(projectId, filename, description, userId, data, null, Artifact.ArtifactTypeEnum.None, versionNumber, tags, documentTypeId, folderId);

            //Raise an event
            attachManager.SendCreationNotification(projectId, attachmentId, null);
        }
    }
}
