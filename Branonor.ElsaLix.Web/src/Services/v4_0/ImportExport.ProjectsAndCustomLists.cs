using System;
using System.Collections.Generic;
using System.Linq;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    using Resources;

    /// <summary>
    /// Implements the Import/Export API functions
    /// </summary>
    public partial class ImportExport : ServiceBase, IImportExport
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.Services.v4_0.ImportExport::";

        /// <summary>
        /// Creates a new project from remote side
        /// </summary>
        /// <param name="remoteProject">The populated RemoteProject</param>
        /// <param name="existingProjectId">The id of the project to copy as template</param>
        /// <returns>The populated RemoteProject with a primary key</returns>
        /// <exception cref="SpiraRemoteProcedureException">Thrown if the object or current user do not have access to save records</exception>
        public RemoteProject Project_Create(RemoteProject remoteProject, int? existingProjectId)
        {
            const string METHOD_NAME = CLASS_NAME + "Project_Create";

            Logger.LogEnteringEvent(METHOD_NAME);

            // We shouldn't have the artifactId populated
            if (remoteProject.ProjectId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Messages.Services_ProjectIdNotNull);
            }

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Only the program administrator can create a new project
            if (!IsSystemAdmin)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedCreateProjects);
            }

            //Now we can validate the values (i.e. turn NULLs back into empty strings).
            string description = "";
            string website = "";
            if (!String.IsNullOrEmpty(remoteProject.Description))
            {
                description = remoteProject.Description;
            }
            if (!String.IsNullOrEmpty(remoteProject.Website))
            {
                website = remoteProject.Website;
            }

            ProjectManager projectManager = new ProjectManager();
            if (existingProjectId.HasValue)
            {
                //We need to copy the existing project as a template
                int projectId = projectManager.CreateFromExisting(remoteProject.Name, description, website, existingProjectId.Value, true, false, remoteProject.Active);
                remoteProject.ProjectId = projectId;
            }
            else
            {
                //We are starting with a fresh project
                int projectId = projectManager.Insert(remoteProject.Name, null, description, website, remoteProject.Active, null, userId);
                remoteProject.ProjectId = projectId;
            }


            //Now connect the calling session to the new project so can return the session-level settings, etc.
            Connection_ConnectToProject(remoteProject.ProjectId.Value);

            Logger.LogExitingEvent(METHOD_NAME);
            //Flush the logger
            Logger.Flush();

            //Return the new remote project
            return remoteProject;
        }

        /// <summary>
        /// Deletes a project and all associated artifacts in the system
        /// </summary>
        /// <param name="projectId">The ID of the project to delete</param>
        /// <exception cref="SpiraRemoteProcedureException">Thrown if user is not authorized or there is a database error</exception>
        /// <remarks>
        /// Be very careful using this function since it is destructive to the target project!
        /// </remarks>
        public void Project_Delete(int projectId)
        {
            const string METHOD_NAME = CLASS_NAME + "Project_Delete";

            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Only the program administrator can create or delete a new project
            if (!IsSystemAdmin)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedDeleteProjects);
            }

            //Do the actual deletion of the project
            ProjectManager projectManager = new ProjectManager();
            projectManager.Delete(userId, projectId);

            Logger.LogExitingEvent(METHOD_NAME);
            //Flush the logger
            Logger.Flush();
        }

        /// <summary>
        /// Retrieves the list of projects for the user.
        /// </summary>
        /// <returns>A data table of project information</returns>
        public List<RemoteProject> Project_Retrieve()
        {
            const string METHOD_NAME = CLASS_NAME + "Project_Retrieve";

            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Now get the list of projects the user has access to
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> matchingProjects = projectManager.RetrieveForUser(userId);

            //Convert to a remote project for transport
            List<RemoteProject> remoteProjects = new List<RemoteProject>();
            foreach (ProjectForUserView project in matchingProjects)
            {
                RemoteProject remoteProject = new RemoteProject();
                PopulationFunctions.PopulateProject(remoteProject, project.ConvertTo<ProjectForUserView, Project>());
                remoteProjects.Add(remoteProject);
            }

            Logger.LogExitingEvent(METHOD_NAME);
            //Flush the logger
            Logger.Flush();

            //Return the array
            return remoteProjects;
        }

        /// <summary>
        /// Retrieves the list of project roles, i.e. what a project's users can do
        /// </summary>
        /// <returns>List of project roles</returns>
        public List<RemoteProjectRole> ProjectRole_Retrieve()
        {
            const string METHOD_NAME = CLASS_NAME + "ProjectRole_Retrieve";

            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Get the project roles from the business layer
            ProjectManager projectManager = new ProjectManager();
            List<ProjectRole> projectRoles = projectManager.RetrieveProjectRoles(false, true);

            //Serialize as a remote object for transport
            List<RemoteProjectRole> remoteProjectRoles = new List<RemoteProjectRole>();
            foreach (ProjectRole projectRole in projectRoles)
            {
                RemoteProjectRole remoteProjectRole = new RemoteProjectRole();
                PopulationFunctions.PopulateProjectRole(remoteProjectRole, projectRole);
                remoteProjectRoles.Add(remoteProjectRole);
            }

            Logger.LogExitingEvent(METHOD_NAME);
            //Flush the logger
            Logger.Flush();

            //Return the array
            return remoteProjectRoles;
        }

        /// <summary>
        /// Retrieves the details of a single project
        /// </summary>
        /// <param name="projectId">The project ID</param>
        /// <returns>The project if found, NULL otherwise</returns>
        public RemoteProject Project_RetrieveById(int projectId)
        {
            const string METHOD_NAME = CLASS_NAME + "Project_RetrieveById";

            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Lets try to get the project by id
            ProjectManager projectManager = new ProjectManager();

            //Make sure the user is a member of the project, unless a system administrator
            if (!IsSystemAdmin && !projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }

            try
            {
                Project project = projectManager.RetrieveById(projectId);

                //Serialize as a remote object for transport
                RemoteProject remoteProject = new RemoteProject();
                PopulationFunctions.PopulateProject(remoteProject, project);

                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();

                //Return the project object
                return remoteProject;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, "Unable to locate requested project");
                //Flush the logger
                Logger.Flush();
                return null;
            }
        }

        /// <summary>
        /// Retrieves a particular custom-list for the project
        /// </summary>
        /// <param name="customListId">Id of the custom property list</param>
        /// <returns>The remote custom list</returns>
        /// <exception cref="SpiraRemoteProcedureException">Thrown if one of the ids is invalid</exception>
        public RemoteCustomList CustomProperty_RetrieveCustomListById(int customListId)
        {
            const string METHOD_NAME = CLASS_NAME + "CustomProperty_RetrieveCustomListById";

            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            try
            {
                //Call the business function
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                CustomPropertyList customPropertyList = customPropertyManager.CustomPropertyList_RetrieveById(customListId, true, false, false);
                if (customPropertyList == null)
                {
                    throw new Exception(Messages.Services_CustomListDoesNotExist);
                }

                //Make sure that the custom list belongs to the project
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;
                if (customPropertyList.ProjectTemplateId != projectTemplateId)
                {
                    throw new Exception(Messages.Services_CustomListNotBelongToProject);
                }

                //Serialize as a remote object for transport
                RemoteCustomList remoteCustomList = new RemoteCustomList(projectId, customPropertyList);

                //Now populate the custom list values
                remoteCustomList.Values = new List<RemoteCustomListValue>();
                foreach (CustomPropertyValue customPropertyValue in customPropertyList.Values)
                {
                    RemoteCustomListValue remoteCustomValue = new RemoteCustomListValue(customPropertyValue);
                    remoteCustomList.Values.Add(remoteCustomValue);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();

                //Return to caller
                return remoteCustomList;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves all of the custom lists in the active project
        /// </summary>
        /// <returns>Array of remote custom lists</returns>
        /// <exception cref="SpiraRemoteProcedureException">Thrown if one of the ids is invalid</exception>
        public List<RemoteCustomList> CustomProperty_RetrieveCustomLists()
        {
            const string METHOD_NAME = CLASS_NAME + "CustomProperty_RetrieveCustomLists";

            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            try
            {
                //Call the business function
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                List<CustomPropertyList> customLists = new CustomPropertyManager().CustomPropertyList_RetrieveForProjectTemplate(projectTemplateId, false, false);

                //Serialize as remote objects for transport
                List<RemoteCustomList> remoteCustomLists = new List<RemoteCustomList>();
                foreach (CustomPropertyList customPropertyList in customLists)
                {
                    RemoteCustomList remoteCustomList = new RemoteCustomList(projectId, customPropertyList);
                    remoteCustomLists.Add(remoteCustomList);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();

                //Return the array
                return remoteCustomLists;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Updates a remote custom list, i.e. a set of user-defined values for a custom property.
        /// This will update the underlying user-defined values associated. However note that it
        /// will NOT remove existing user-defined values. Those need to be explicitly deleted.
        /// </summary>
        /// <param name="remoteCustomList">The remote-custom list to modify</param>
        /// <exception cref="SpiraRemoteProcedureException">Thrown if one of the ids is invalid</exception>
        public void CustomProperty_UpdateCustomList(RemoteCustomList remoteCustomList)
        {
            const string METHOD_NAME = CLASS_NAME + "CustomProperty_UpdateCustomList";

            Logger.LogEnteringEvent(METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            if (!IsProjectOwner)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedUpdateCustomProperties);
            }

            try
            {
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Make sure that the custom list belongs to the project
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;
                CustomPropertyList customPropertyList = customPropertyManager.CustomPropertyList_RetrieveById(remoteCustomList.CustomPropertyListId.Value, true, false, false);
                if (customPropertyList.ProjectTemplateId != projectTemplateId)
                {
                    throw new Exception(Messages.Services_CustomListNotBelongToProject);
                }

                //Start tracking
                customPropertyList.StartTracking();

                //Populate the modified properties
                customPropertyList.Name = remoteCustomList.Name;
                customPropertyList.IsActive = remoteCustomList.Active;

                //Now loop through any and update the user-defined values
                if (remoteCustomList.Values != null)
                {
                    foreach (RemoteCustomListValue remoteCustomListValue in remoteCustomList.Values)
                    {
                        if (remoteCustomListValue.CustomPropertyValueId.HasValue)
                        {
                            CustomPropertyValue customPropertyValue = customPropertyList.Values.FirstOrDefault(cv => cv.CustomPropertyValueId == remoteCustomListValue.CustomPropertyValueId);
                            if (customPropertyValue != null)
                            {
                                //Start tracking
                                customPropertyValue.StartTracking();

                                customPropertyValue.Name = remoteCustomListValue.Name;
                            }
                        }
                    }
                }

                //Save all changes
                customPropertyManager.CustomPropertyList_Update(customPropertyList);

                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                //Flush the logger
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Adds a new custom list to the project, and optionally its values
        /// </summary>
        /// <param name="remoteCustomList">The remote custom list to create</param>
        /// <exception cref="SpiraRemoteProcedureException">Thrown if one of the ids is invalid</exception>
        public RemoteCustomList CustomProperty_AddCustomList(RemoteCustomList remoteCustomList)
        {
            const string METHOD_NAME = CLASS_NAME + "CustomProperty_AddCustomList";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure the primary key is not filled in since this is an insert
            if (remoteCustomList.CustomPropertyListId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Messages.Services_CustomListIdNotNull);
            }

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            if (!IsProjectOwner)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedAddCustomLists);
            }

            try
            {
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Get the template used by the project
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Now create the custom list
                remoteCustomList.CustomPropertyListId = customPropertyManager.CustomPropertyList_Add(projectTemplateId, remoteCustomList.Name, remoteCustomList.Active, true).CustomPropertyListId;

                //Now loop through any user-defined values that were passed in and add
                if (remoteCustomList.Values != null)
                {
                    foreach (RemoteCustomListValue remoteCustomListValue in remoteCustomList.Values)
                    {
                        CustomPropertyValue customListValue = customPropertyManager.CustomPropertyList_AddValue(remoteCustomList.CustomPropertyListId.Value, remoteCustomListValue.Name, true, false);
                        remoteCustomListValue.CustomPropertyValueId = customListValue.CustomPropertyValueId;
                    }
                }

                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();

                //Return to caller
                return remoteCustomList;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                //Flush the logger
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Adds a new user-defines value to the project's custom list
        /// </summary>
        /// <param name="remoteCustomListValue">The remote custom list value to create</param>
        /// <exception cref="SpiraRemoteProcedureException">Thrown if one of the ids is invalid</exception>
        public RemoteCustomListValue CustomProperty_AddCustomListValue(RemoteCustomListValue remoteCustomListValue)
        {
            const string METHOD_NAME = CLASS_NAME + "CustomProperty_AddCustomListValue";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure the primary key is not filled in since this is an insert
            if (remoteCustomListValue.CustomPropertyValueId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Messages.Services_CustomPropertyValueIdNotNull);
            }

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            if (!IsProjectOwner)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedAddCustomListValues);
            }

            try
            {
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Make sure that the custom list belongs to the project
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;
                CustomPropertyList customPropertyList = customPropertyManager.CustomPropertyList_RetrieveById(remoteCustomListValue.CustomPropertyListId, true, false, false);
                if (customPropertyList == null)
                {
                    throw new Exception(Messages.Services_CustomListDoesNotExist);
                }
                if (customPropertyList.ProjectTemplateId != projectTemplateId)
                {
                    throw new Exception(Messages.Services_CustomListNotBelongToProject);
                }
                
                //Now create the custom list value
                CustomPropertyValue customListValue = customPropertyManager.CustomPropertyList_AddValue(remoteCustomListValue.CustomPropertyListId, remoteCustomListValue.Name, true, false);
                remoteCustomListValue.CustomPropertyValueId = customListValue.CustomPropertyValueId;                

                Logger.LogExitingEvent(METHOD_NAME);
                //Flush the logger
                Logger.Flush();

                //Return to caller
                return remoteCustomListValue;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                //Flush the logger
                Logger.Flush();
                throw;
            }
        }
    }
}
