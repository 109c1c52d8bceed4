using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using System.Web;
using System.Web.Security;

namespace Branonor.ElsaLix.Web.RichText.popups
{
	/// <summary>
	/// This functions just opens up an attachment in a new page, with the appropriate
	/// mime-type and filename. Used as a proxy from inside an editable RichText field.
	/// </summary>
	public class AttachmentViewer : PageBase
	{
		private const string CLASS_NAME = "Branonor.ElsaLix.Web.AttachmentViewer::";

		/// <summary>
		/// Called by ASP.NET when the page loads
		/// 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Page_Load(object sender, EventArgs e)
		{
			Logger.LogEnteringEvent(CLASS_NAME + "Page_Load");
			try
			{
                //Create required business objects
                AttachmentManager attachmentManager = new AttachmentManager();

                //There are two ways this page can be called, either to retrieve the latest version of an attachment
                //or to retrieve a previous version. Must check for the querystring params
                if (string.IsNullOrEmpty(Request.QueryString["attachmentVersionId"]))
                {
                    //Get the query params for latest version
                    int attachmentId = int.Parse(Request.QueryString["attachmentId"]);

                    //Get the actual data
                    Attachment attachment = attachmentManager.RetrieveById(attachmentId, true);
                    // Content is sent only when the user shares a project with the attachment;
                    // otherwise the response stays empty.
                    if (this.VerifyProjectMembershipForAttachment(attachmentId))
                    {
                        string filename = attachment.Filename;
                        //Check whether the attachment is a link, then redirect to it
                        if (attachment.AttachmentTypeId == (int)Attachment.AttachmentTypeEnum.URL)
                        {
                            // Type 2 is handled as a link: the stored filename is the target URL,
                            // so the browser is sent there instead of streaming data.
                            Response.Redirect(filename, true);
                            return;
                        }
                        else
                        {
                            //Set page mime type
                            Response.ContentType = GlobalFunctions.GetFileMimeType(filename);
                            // Inline disposition lets the browser show the file in the popup while
                            // suggesting the stored filename.
                            Response.AddHeader("Content-Disposition", "inline; filename=\"" + filename + "\"");

                            FileStream attachmentOpen = attachmentManager.OpenById(attachment.AttachmentId);

                            //Write file back via response
                            Byte[] responseArray = new Byte[attachmentOpen.Length];
                            // The whole file is buffered in memory before it is written to the
                            // response.
                            attachmentOpen.Read(responseArray, 0, (int)attachmentOpen.Length);
                            Response.BinaryWrite(responseArray);
                            attachmentOpen.Close();
                        }
                    }
                }
                else
                {
                    //Get the query params for specific version
                    int attachmentVersionId = int.Parse(Request.QueryString["attachmentVersionId"]);

                    //Get the actual data
                    AttachmentVersion version = attachmentManager.RetrieveVersionById(attachmentVersionId);
                    // Access to a version is checked against its parent attachment's projects, so
                    // a version is visible exactly when its attachment is.
                    if (this.VerifyProjectMembershipForAttachment(version.Attachment.AttachmentId))
                    {
                        // The version's own filename is used, which may differ from the latest
                        // one.
                        string filename = version.Filename;
                        //Redirect and abort if this is a link
                        if (version.Attachment.AttachmentTypeId == (int)Attachment.AttachmentTypeEnum.URL)
                        {
                            Response.Redirect(filename, true);
                            return;
                        }
                        else
                        {
                            //Set page mime type
                            Response.ContentType = GlobalFunctions.GetFileMimeType(filename);
                            Response.AddHeader("Content-Disposition", "inline; filename=\"" + filename + "\"");

                            // Opens this version's stored file, not the latest version's.
                            FileStream attachmentOpen = attachmentManager.OpenByVersionId(version.AttachmentVersionId);
                            //Write file back via response
                            Byte[] responseArray = new Byte[attachmentOpen.Length];
                            attachmentOpen.Read(responseArray, 0, (int)attachmentOpen.Length);
                            Response.BinaryWrite(responseArray);
                            attachmentOpen.Close();
                        }
                    }
                }

				Logger.LogExitingEvent(CLASS_NAME + "Page_Load");
				Logger.Flush();
			}
			catch (Exception exception)
			{
                //Format the exception message
                string error = "Unable To Display Attachment... (Error: " + exception.Message + ")";
                // Any failure, including a missing or non-numeric id rejected by int.Parse, ends
                // up as this plain-text message in the page.
                Response.Write(error);

				Logger.LogErrorEvent(CLASS_NAME + "Page_Load", exception);
				Logger.Flush();
			}
		}

        /// <summary>
        /// Verifies that the current user has membership of at least one project that the attachment
        /// is associated with.
        /// </summary>
        /// <param name="attachmentId">The ID of the attachment</param>
        /// <returns>True or False</returns>
        protected bool VerifyProjectMembershipForAttachment(int attachmentId)
        {
            const string METHOD_NAME = CLASS_NAME + "VerifyProjectMembershipForAttachment";
            Logger.LogEnteringEvent(METHOD_NAME);

            // Starts false, so a missing user or no shared project denies access.
            bool verified = false;
            MembershipUser user = Membership.GetUser();
            if (user != null)
            {
                int userId = (int)user.ProviderUserKey;
                ProjectManager projectManager = new ProjectManager();
                // Group memberships are included, so access gained through a group counts.
                List<ProjectUserView> projectsUser = projectManager.RetrieveProjectMembershipForUserIncludingGroupMembership(userId);

                AttachmentManager attachmentManager = new AttachmentManager();
                List<ProjectAttachment> projectsAttachment = attachmentManager.RetrieveProjectsByAttachmentId(attachmentId);

                foreach (ProjectUserView projectUserRow in projectsUser)
                {
                    int projectId = projectUserRow.ProjectId;
                    // One shared project is enough; the loop stops at the first match.
                    if (projectsAttachment.Any(p => p.ProjectId == projectId))
                    {
                        verified = true;
                        break;
                    }
                }
            }

            Logger.LogExitingEvent(METHOD_NAME);
            return verified;
        }
	}
}
