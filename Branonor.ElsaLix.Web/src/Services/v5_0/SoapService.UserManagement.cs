using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Data.Odbc;
using System.Xml.Serialization;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Services.Utils;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Classes;
using System.Web.Security;
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        #region Document Services

        /// <summary>
        /// Allows the addition of a new version of a file attachment or document
        /// </summary>
        /// <param name="remoteDocumentVersion">The document version object to add the new version to</param>
        /// <param name="binaryData">The binary data containing the file in memory to upload</param>
        /// <param name="makeCurrent">Should the new version be made the current document, or just a historical version</param>
        /// <returns>The updated document version object with the new attachment version-id</returns>
        /// <remarks>
        /// This method allows the user to upload a file and directly add it to the document library. This differs from the methods
        /// that are used to attach documents to a specific artifact since it will simply be added into the document library and not
        /// as an artifact. If the file already exists, a new version of the file will be added.
        /// </remarks>
        public Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteDocumentVersion Document_AddFileVersion(Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteDocumentVersion remoteDocumentVersion, byte[] binaryData, bool makeCurrent)
        {
            //Log and start
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Document_AddFileVersion");

            //If attachment version id passed through, we need to throw error since we're using this for create
            if (remoteDocumentVersion.AttachmentVersionId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Document_AddFileVersion");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_AttachmentVersionIdNotNull);
            }

            //Make sure the session is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Document_AddFileVersion");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Make sure the session is authorized to make this call
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Document_AddFileVersion");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Make sure we have permissions to add documents
            if (this.ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Document, (int)Permission.PermissionEnum.Create) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Document_AddFileVersion");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedAddDocuments);
            }

            try
            {
                //Set over the remote object to a DataObject
                AttachmentManager attachmentManager = new AttachmentManager();
                int authorId = userId;
                if (remoteDocumentVersion.AuthorId.HasValue)
                {
                    authorId = remoteDocumentVersion.AuthorId.Value;
                }

                //Handle strings
                string description = null;
                string versionNumber = null;
                if (!String.IsNullOrEmpty(remoteDocumentVersion.Description))
                {
                    description = remoteDocumentVersion.Description;
                }
                if (!String.IsNullOrEmpty(remoteDocumentVersion.VersionNumber))
                {
                    versionNumber = remoteDocumentVersion.VersionNumber;
                }

                //Now add the attachment, this is just adding a new version
                remoteDocumentVersion.AttachmentVersionId = attachmentManager.InsertVersion(projectId, remoteDocumentVersion.AttachmentId, remoteDocumentVersion.FilenameOrUrl, description, authorId, binaryData, versionNumber, makeCurrent);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Document_AddFileVersion", exception);
                Logger.Flush();
                throw;
            }

            //Log and return
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Document_AddFileVersion");
            Logger.Flush();
            return remoteDocumentVersion;
        }

        /// <summary>
        /// Allows the addition of a new version of a URL-based document
        /// </summary>
        /// <param name="remoteDocumentVersion">The document version object to add the new version to</param>
        /// <param name="makeCurrent">Should the new version be made the current document, or just a historical version</param>
        /// <returns>The updated document version object with the new attachment version-id</returns>
        /// <remarks>
        /// This method allows the user to link a URL and directly add it to the document library. This differs from the methods
        /// that are used to attach documents to a specific artifact since it will simply be added into the document library and not
        /// as an artifact. If the URL already exists, a new version of the URL will be added.
        /// </remarks>
        public Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteDocumentVersion Document_AddUrlVersion(Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteDocumentVersion remoteDocumentVersion, bool makeCurrent)
        {
            //Log and start
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Document_AddUrlVersion");

            //If attachment version id passed through, we need to throw error since we're using this for create
            if (remoteDocumentVersion.AttachmentVersionId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Document_AddUrlVersion");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_AttachmentVersionIdNotNull);
            }

            //Make sure the session is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Document_AddUrlVersion");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Make sure the session is authorized to make this call
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Document_AddUrlVersion");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Make sure we have permissions to add documents
            if (this.ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Document, (int)Permission.PermissionEnum.Create) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Document_AddUrlVersion");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedAddDocuments);
            }

            try
            {
                //Set over the remote object to a DataObject
                AttachmentManager attachmentManager = new AttachmentManager();

                //Check exist
                attachmentManager.RetrieveById(remoteDocumentVersion.AttachmentId, true);

                int authorId = userId;
                if (remoteDocumentVersion.AuthorId.HasValue)
                {
                    authorId = remoteDocumentVersion.AuthorId.Value;
                }

                //Handle strings
                string description = null;
                string versionNumber = null;
                if (!String.IsNullOrEmpty(remoteDocumentVersion.Description))
                {
                    description = remoteDocumentVersion.Description;
                }
                if (!String.IsNullOrEmpty(remoteDocumentVersion.VersionNumber))
                {
                    versionNumber = remoteDocumentVersion.VersionNumber;
                }

                //Now add the attachment, this is just adding a new version
                remoteDocumentVersion.AttachmentVersionId = attachmentManager.InsertVersion(projectId, remoteDocumentVersion.AttachmentId, remoteDocumentVersion.FilenameOrUrl, description, authorId, versionNumber, makeCurrent);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Document_AddUrlVersion", exception);
                Logger.Flush();
                throw;
            }

            //Log and return
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Document_AddUrlVersion");
            Logger.Flush();
            return remoteDocumentVersion;
        }

        #endregion

        #region User Services

        /// <summary>
        /// Allows the addition of a new user by admin
        /// </summary>
        /// <param name="remoteUser">The user to add</param>
        /// <param name="password">The password to add</param>
        /// <param name="passwordQuestion">The password reset question</param>
        /// <param name="passwordAnswer">The answer to the reset question</param>
        /// <param name="projectRoleId">We have the ability to add them to a project at the same time if provided</param>
        /// <returns>The updated user object</returns>
        public Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser User_Create(Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser remoteUser, string password, string passwordQuestion, string passwordAnswer, int? projectRoleId)
        {
            //Log and start
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_Create");

            //If user ID passed through, we need to throw error since we're using this for create
            if (remoteUser.UserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_Create");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_UserIdNotNull);
            }

            //Make sure the session is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_Create");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure the session is authorized to make this call
            int userId = AuthenticatedUserId;
            if (projectRoleId.HasValue && !IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_Create");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we are the system admin (need to be admin to create users)
            if (!this.IsSystemAdmin)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_Create");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateUsers);
            }

            try
            {
                //First we need to create the actual user via the membership provider

                ProjectManager projectManager = new ProjectManager();

                //Now we need to take care of the project role and the security provider
                MembershipUser newMembershipUser = Membership.GetUser(remoteUser.UserName);
                if (newMembershipUser != null)
                {
                    //The user already exists (could be an external LDAP user), so get the unique login id
                    int newUserId = (int) newMembershipUser.ProviderUserKey;

                    //We need to update and set the user id
                    remoteUser.UserId = newUserId;

                    //Now attempt to associate the user with the current project and the role
                    if (projectRoleId.HasValue)
                    {
                        try
                        {
                            projectManager.InsertUserMembership(newUserId, projectId, projectRoleId.Value);
                        }
                        catch (Business.ProjectDuplicateMembershipRecordException)
                        {
                            //This isn't a problem, might be a simple attempt to associate user with new project
                        }
                        catch (Business.EntityConstraintViolationException)
                        {
                            //This isn't a problem, might be a simple attempt to associate user with new project
                        }
                    }

                    return remoteUser;
                }
                else
                {
                    newMembershipUser = ((SpiraMembershipProvider) Membership.Provider).CreateUser(remoteUser.UserName, password, remoteUser.EmailAddress, passwordQuestion, passwordAnswer,
                        remoteUser.Approved, remoteUser.LdapDn, remoteUser.RssToken, out MembershipCreateStatus createStatus);

                    string errorMessage;
                    //This will only fail if the user already exists (normal) or user/email already exists but on another type of provider (ignore)
                    if (createStatus == MembershipCreateStatus.Success)
                    {
                        if (newMembershipUser == null)
                        {
                            //This should never happen since unable to connect to session
                            errorMessage = "Unable to create user - " + createStatus.ToString();
                            Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_Create", errorMessage);
                            Logger.Flush();
                            throw CreateFault(createStatus.ToString(), errorMessage);
                        }

                        // Update the first/last name properties again:
                        var newProfile = new ProfileEx(remoteUser.UserName);
                        newProfile.FirstName = remoteUser.FirstName;
                        newProfile.LastName = remoteUser.LastName;
                        newProfile.MiddleInitial = remoteUser.MiddleInitial;
                        if (projectRoleId.HasValue)
                        {
                            newProfile.LastOpenedProjectId = projectId;
                        }
                        newProfile.IsEmailEnabled = true;
                        newProfile.Department = remoteUser.Department;
                        newProfile.IsAdmin = remoteUser.Admin;
                        newProfile.Save();
                    }
                    else if (createStatus == MembershipCreateStatus.DuplicateUserName)
                    {
                        //We can retrieve the duplicate user (name must be unique) using the user-name
                        newMembershipUser = Membership.GetUser(remoteUser.UserName);
                    }
                    else
                    {
                        errorMessage = "Unable to create user - " + createStatus.ToString();
                        Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_Create", errorMessage);
                        Logger.Flush();
                        throw CreateFault(createStatus.ToString(), errorMessage);
                    }

                    //Now we need to extract the unique login id
                    int newUserId = (int) newMembershipUser.ProviderUserKey;

                    //We need to update and set the user id
                    remoteUser.UserId = newUserId;

                    //Now attempt to associate the user with the current project and the role
                    if (projectRoleId.HasValue)
                    {
                        try
                        {
                            projectManager.InsertUserMembership(newUserId, projectId, projectRoleId.Value);
                        }
                        catch (Business.ProjectDuplicateMembershipRecordException)
                        {
                            //This isn't a problem, might be a simple attempt to associate user with new project
                        }
                        catch (Business.EntityConstraintViolationException)
                        {
                            //This isn't a problem, might be a simple attempt to associate user with new project
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_Create", exception);
                Logger.Flush();
                throw;
            }

            //Log and return
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_Create");
            Logger.Flush();
            return remoteUser;
        }

        /// <summary>
        /// Retrieves all the members in a project
        /// </summary>
        /// <returns>List of RemoteProjectUser</returns>
        /// <remarks>
        /// Requires downstream authorization
        /// </remarks>
        /// <exception cref="SoapServiceLogicException">Thrown if there is a problem with one or more of the fields</exception>
        public List<Web.Services.v5_0.DataObjects.RemoteProjectUser> Project_RetrieveUserMembership()
        {
            //Log and start
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Project_RetrieveUserMembership");

            //Make sure the session is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Project_RetrieveUserMembership");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure the session is authorized to make this call
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Project_RetrieveUserMembership");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }

            int projectId = this.AuthorizedProject;

            try
            {
                //retrieve the membership and convert over the data items
                ProjectManager projectManager = new ProjectManager();

                List<ProjectUser> userMembership = projectManager.RetrieveUserMembershipById(projectId, true);
                List<Web.Services.v5_0.DataObjects.RemoteProjectUser> remoteMembership = new List<Web.Services.v5_0.DataObjects.RemoteProjectUser>();
                foreach (ProjectUser userInfo in userMembership)
                {
                    Web.Services.v5_0.DataObjects.RemoteProjectUser remoteUserInfo = new Web.Services.v5_0.DataObjects.RemoteProjectUser();
                    Web.Services.v5_0.DataObjects.PopulationFunctions.PopulateProjectUser(remoteUserInfo, userInfo);
                    remoteMembership.Add(remoteUserInfo);
                }

                //Log and return
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Project_RetrieveUserMembership");
                Logger.Flush();
                return remoteMembership;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Project_RetrieveUserMembership", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Allows the user to run cache refresh on project
        /// </summary>
        /// <param name="releaseId">The release to use</param>
        /// <param name="runInBackground">Should the refresh run in the background</param>
        public void Project_RefreshProgressExecutionStatusCaches(int? releaseId, bool runInBackground)
        {
            //Log and start
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Project_RefreshProgressExecutionStatusCaches");

            //Make sure the session is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Project_RefreshProgressExecutionStatusCaches");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure the session is authorized to make this call
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Project_RefreshProgressExecutionStatusCaches");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure we are the project owner
            if (!this.IsProjectOwner)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Project_RefreshProgressExecutionStatusCaches");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyProject);
            }

            try
            {
                var projectManager = new ProjectManager();
                projectManager.RefreshTestStatusAndTaskProgressCache(projectId, runInBackground, releaseId);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Project_RefreshProgressExecutionStatusCaches", exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// The following operations support retrieving of user information by ID, name, etc.
        /// </summary>
        /// <param name="userId">The internal id of the user to retrieve</param>
        /// <returns>The user</returns>
        /// <exception cref="SoapServiceLogicException">Thrown if there is a problem with one or more of the fields</exception>
        public Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser User_RetrieveById(int userId)
        {
            //Log and start
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_RetrieveById");

            //Make sure the session is authenticated
            if (!this.IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_RetrieveById");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            UserManager userManager = new UserManager();
            try
            {
                //Retrieve the User
                User user = userManager.GetUserById(userId, false);
                Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser remoteUser = new Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser();
                Branonor.ElsaLix.Web.Services.v5_0.DataObjects.PopulationFunctions.PopulateUser(remoteUser, user, this.IsSystemAdmin);

                //Log and return
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_RetrieveById");
                Logger.Flush();
                return remoteUser;
            }
            catch (Business.ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_RetrieveById", "Unable to locate requested user", "Application");
                Logger.Flush();
                return null;
            }
        }

        /// <summary>
        /// Updates a user account
        /// </summary>
        /// <param name="remoteUser">The user to update</param>
        /// <remarks>The user updated will be an administrator or the user themselves only</remarks>
        /// <exception cref="SoapServiceLogicException">Thrown if there is a problem with one or more of the fields</exception>
        public void User_Update(Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser remoteUser)
        {
            //Log and start
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_Updates");

            //If no user id passed through, we need to throw error since we're using this for update
            if (!remoteUser.UserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_Updates");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNull", Resources.Messages.Services_UserIdIsNull);
            }

            //Make sure the session is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_Updates");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            if (this.IsSystemAdmin || remoteUser.UserId.Value == userId)
            {
                UserManager userManager = new UserManager();
                try
                {
                    //Start by retrieving the actual user
                    User user = userManager.GetUserById((int)remoteUser.UserId, false);

                    //Now populate the fields
                    Branonor.ElsaLix.Web.Services.v5_0.DataObjects.UpdateFunctions.UpdateUser(user, remoteUser);

                    //Now save the user
                    userManager.Update(user);

                    //Log and return
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_Updates");
                    Logger.Flush();
                }
                catch (Business.ArtifactNotExistsException)
                {
                    Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_Updates", "Unable to locate requested user", "Application");
                    Logger.Flush();
                }
            }
            else
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_Updates");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyUsers);
            }
        }

        /// <summary>
        /// Retrieves all users in the system
        /// </summary>
        /// <returns>User array</returns>
        /// <remarks>All users returned include all fields (same as if retrieving users as an administrator)</remarks>
        /// <exception cref="SoapServiceLogicException">Thrown if there is a problem with one or more of the fields</exception>
        public List<Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser> User_Retrieve()
        {
            //Log and start
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_Retrieve");

            //Make sure the session is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_Retrieve");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we are the system admin (need to be admin to view all users)
            if (!this.IsSystemAdmin)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_Retrieve");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewAllUsers);
            }

            UserManager userManager = new UserManager();
            try
            {
                List<User> userList = userManager.GetUsers(true);

                //Now transform to the web service object
                List<Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser> remoteList = new List<Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser>(userList.Count);
                foreach (User user in userList)
                {
                    Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser remoteUser = new Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser();
                    Branonor.ElsaLix.Web.Services.v5_0.DataObjects.PopulationFunctions.PopulateUser(remoteUser, user, true);
                    remoteList.Add(remoteUser);
                }

                //Log and return
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_Retrieve");
                Logger.Flush();
                return remoteList;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_Retrieve", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a user by their user name
        /// </summary>
        /// <returns>The user</returns>
        /// <remarks>All fields are only included when retrieving users as an administrator</remarks>
        /// <exception cref="SoapServiceLogicException">Thrown if there is a problem with one or more of the fields</exception>
        public Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser User_RetrieveByUserName(string userName, bool includeInactive)
        {
            //Log and start
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_RetrieveByUserName");

            //Make sure the session is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_RetrieveByUserName");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            UserManager userManager = new UserManager();
            try
            {
                User user = userManager.GetUserByLogin(userName, false, includeInactive);

                Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser remoteUser = new Branonor.ElsaLix.Web.Services.v5_0.DataObjects.RemoteUser();
                Branonor.ElsaLix.Web.Services.v5_0.DataObjects.PopulationFunctions.PopulateUser(remoteUser, user, this.IsSystemAdmin);

                //Log and return
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_RetrieveByUserName");
                Logger.Flush();
                return remoteUser;
            }
            catch (Business.ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_RetrieveByUserName", "Unable to locate requested user", "Application");
                Logger.Flush();
                return null;
            }
        }

        /// <summary>
        /// Deletes a user account
        /// </summary>
        /// <param name="userId">The id of the user to delete</param>
        /// <remarks>Only an administrator can delete users</remarks>
        /// <exception cref="SoapServiceLogicException">Thrown if there is a problem with one or more of the fields</exception>
        public void User_Delete(int userId)
        {
            //Log and start
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_Delete");

            //Make sure the session is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_Delete");
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure we are the system admin (need to be admin to delete users)
            if (!this.IsSystemAdmin)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_Delete");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteArtifactType);
            }

            try
            {
                UserManager userManager = new UserManager();
                if (!userManager.DeleteUser(userId, true))
                {
                    throw CreateFault("DeleteUserFailed", "Failed to delete user.");
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_Delete", exception, "Trying to delete specified user #" + userId, "Application");
                throw CreateFault(exception.GetType().ToString(), "Unable to delete user.");
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::User_Delete");
        }
        #endregion

        #region Incident Services

        /// <summary>
        /// Returns a count of all the incidents that fit in the filter settings
        /// </summary>
        /// <param name="remoteFilters">The filters to apply</param>
        /// <returns>Count of all incidents</returns>
        public long Incident_Count(List<Web.Services.v5_0.DataObjects.RemoteFilter> remoteFilters)
        {
            //Log and start
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Count");

            //Make sure the session is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Count");
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Make sure the session is authorized to make this call
            int userId = this.AuthenticatedUserId;
            if (!this.IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Count");
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Make sure we have permissions to view incidents
            if (this.ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Incident, (int)Permission.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Count");
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewIncidents);
            }

            //Get the filter values
            Hashtable filters = DataObjects.PopulationFunctions.PopulateFilters(remoteFilters);

            //Get the total count of incidents
            IncidentManager incidentManager = new IncidentManager();
            long count = incidentManager.Count(projectId, filters, 0, false);

            //Log and return
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::Incident_Count");
            return count;
        }
        #endregion
    }
}
