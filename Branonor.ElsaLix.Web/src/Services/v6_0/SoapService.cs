using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web.Security;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// Implements the SOAP based part of the Web Service interface
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        #region Component Methods

        /// <summary>
        /// Undeletes an existing component record
        /// </summary>
        /// <param name="credentials">The login/session to use</param>
        /// <param name="projectId">The id of the project the component belongs to</param>
        /// <param name="componentId">The id of the component.</param>
        public void Component_Undelete(RemoteCredentials credentials, int projectId, int componentId)
        {
            //Get the logger
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Component_Undelete");
            // The session is checked first, then project membership, then the Administrate
            // permission. Each failure logs the exit and raises its own fault code.
            if (IsAuthenticated(credentials))
            {
                int userId = credentials.UserId;

                //Make sure the user is a member of the project
                if (IsAuthorized(credentials, projectId))
                {
                    //Make sure the user is authorized to update this kind of artifact
                    if (IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.Administrate))
                    {
                        try
                        {
                            ComponentManager componentManager = new ComponentManager();

                            //Retrieve the component, including deleted ones
                            Component component;
                            // Passing true includes deleted records in the lookup. Without it, the
                            // component being undeleted could never be found.
                            component = componentManager.Component_RetrieveById(componentId, true);
                            if (component == null)
                            {
                                // A component that does not exist, even among deleted ones, ends
                                // the call silently with no fault, so a client cannot tell a
                                // missing id from a successful undelete. The exit event is not
                                // logged on this path.
                                return;
                            }
                            else
                            {
                                //Make sure that the component belongs to the same project
                                if (component.ProjectId != projectId)
                                {
                                    // The project check runs only after the lookup. Permission was
                                    // granted for projectId, so this stops a caller from
                                    // undeleting a component that belongs to a project where they
                                    // lack rights.
                                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                                }

                                //Perform the undelete
                                componentManager.Component_Undelete(componentId);
                            }



                            // The exit event is logged only on the success path. Failure paths log
                            // the error instead.
                            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Component_Undelete");
                            Logger.Flush();
                        }
                        catch (FaultException)
                        {
                            //Rethrow
                            throw;
                        }
                        catch (System.Exception exception)
                        {
                            Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Component_Undelete", exception);
                            Logger.Flush();
                            // Faults raised above, such as the project mismatch, are rethrown
                            // unchanged by the earlier catch. Only other exceptions reach this
                            // line and are converted.
                            throw ConvertExceptions(exception);
                        }
                    }
                    else
                    {
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Component_Undelete");
                        Logger.Flush();
                        // Membership alone is not enough to undelete. The caller also needs the
                        // Administrate permission on the project.
                        throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedUpdateComponents);
                    }
                }
                else
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Component_Undelete");
                    Logger.Flush();
                    // The message is formatted with the project id so the client can see which
                    // project membership is missing.
                    throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
                }
            }
            else
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Component_Undelete");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
        }
        #endregion

        #region Project Template Methods

        /// <summary>
        /// Creates a new project template
        /// </summary>
        /// <param name="credentials">The login/session to use</param>
        /// <param name="remoteProjectTemplate">The project template object to insert</param>
        /// <param name="existingProjectTemplateId">The Id of the project template used for cloning</param>
        /// <returns>The newly created project template - with Id property updated</returns>
        /// <remarks>
        /// You cannot pass a value for the ProjectTemplateId when inserting, otherwise an exception will be thrown
        /// </remarks>
        public RemoteProjectTemplate ProjectTemplate_Create(RemoteCredentials credentials, RemoteProjectTemplate remoteProjectTemplate, int? existingProjectTemplateId)
        {
            //Get the logger
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectTemplate_Create");

            //First check that the artifact does not have the id filled, that's not allowed for inserts
            if (remoteProjectTemplate.ProjectTemplateId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectTemplate_Create");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_ProjectTemplateIdNotNull);
            }

            // Project templates are managed only by system administrators, so no per-project check
            // applies here.
            if (IsAuthenticated(credentials))
            {
                int userId = credentials.UserId;

                //Make sure the user is a system admin
                if (credentials.IsSystemAdmin)
                {
                    try
                    {
                        TemplateManager templateManager = new TemplateManager();

                        //Perform the insertion.
                        int projectTemplateId = templateManager.Insert(
                            remoteProjectTemplate.Name,
                            remoteProjectTemplate.Description,
                            remoteProjectTemplate.IsActive,
                            existingProjectTemplateId);
                        // The id assigned by the manager is written back onto the caller's object,
                        // which is then returned. That is how the client learns the new id.
                        remoteProjectTemplate.ProjectTemplateId = projectTemplateId;

                        // The exit event is logged and flushed before returning so the entry has a
                        // matching exit record.
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectTemplate_Create");
                        Logger.Flush();
                        return remoteProjectTemplate;
                    }
                    catch (Exception exception)
                    {
                        Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectTemplate_Create", exception);
                        Logger.Flush();
                        throw ConvertExceptions(exception);
                    }
                }
                else
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectTemplate_Create");
                    Logger.Flush();
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateProjectTemplates);
                }
            }
            else
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectTemplate_Create");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
        }
        /// <summary>
        /// Deletes a project template from the system.
        /// </summary>
        /// <param name="credentials">The login/session to use</param>
        /// <param name="projectTemplateId">The ID of the template to delete</param>
        public void ProjectTemplate_Delete(RemoteCredentials credentials, int projectTemplateId)
        {
            //Get the logger
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_Delete");

            if (IsAuthenticated(credentials))
            {
                int userId = credentials.UserId;

                //Make sure the user is a system admin
                if (credentials.IsSystemAdmin)
                {
                    try
                    {
                        TemplateManager templateManager = new TemplateManager();
                        // The caller's id is passed so the manager can attribute the deletion to
                        // them.
                        templateManager.Delete(userId, projectTemplateId);
                    }
                    catch (Exception exception)
                    {
                        Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_Delete", exception);
                        Logger.Flush();
                        throw ConvertExceptions(exception);
                    }
                }
                else
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_Delete");
                    Logger.Flush();
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteProjects);
                }
            }
            else
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_Delete");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            // This is reached only on success, because every other branch throws.
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_Delete");
            Logger.Flush();
        }
        /// <summary>
        /// Updates an existing project template
        /// </summary>
        /// <param name="credentials">The login/session to use</param>
        /// <param name="remoteProjectTemplate">The project template object to update</param>
        public void ProjectTemplate_Update(RemoteCredentials credentials, RemoteProjectTemplate remoteProjectTemplate)
        {
            //Get the logger
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectTemplate_Update");

            //First check that the artifact has been set, otherwise throw an exception
            if (!remoteProjectTemplate.ProjectTemplateId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectTemplate_Update");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_ProjectTemplateIdMissing);
            }

            if (IsAuthenticated(credentials))
            {
                int userId = credentials.UserId;

                //Make sure the user is a system admin
                if (credentials.IsSystemAdmin)
                {
                    try
                    {
                        TemplateManager templateManager = new TemplateManager();

                        //Retrieve the existing project template
                        ProjectTemplate projectTemplate;
                        projectTemplate = templateManager.RetrieveById(remoteProjectTemplate.ProjectTemplateId.Value);
                        if (projectTemplate == null)
                        {
                            // This fault is raised inside the try. It is not a FaultException
                            // catch target here, so it reaches the general handler below and
                            // passes through ConvertExceptions.
                            throw CreateFault("ArtifactNotFoundException", Resources.Messages.Services_ArtifactNotFound);
                        }

                        //Now copy the field values over from the remote to the local entity
                        UpdateFunctions.UpdateProjectTemplate(projectTemplate, remoteProjectTemplate);

                        //Perform the update.
                        templateManager.Update(projectTemplate);
                    }
                    catch (OptimisticConcurrencyException exception)
                    {
                        //We need to handle this specifically because it is recoverable error
                        Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectTemplate_Update", exception.Message);
                        throw ConvertExceptions(exception);
                    }
                    catch (Exception exception)
                    {
                        Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectTemplate_Update", exception);
                        Logger.Flush();
                        throw ConvertExceptions(exception);
                    }
                }
                else
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectTemplate_Update");
                    Logger.Flush();
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedUpdateProjectTemplates);
                }
            }
            else
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectTemplate_Update");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
        }
        /// <summary>
        /// Retrieves all project templates within the system
        /// </summary>
        /// <param name="credentials">The login/session to use</param>
        /// <returns>List of project templates</returns>
        public List<RemoteProjectTemplate> ProjectTemplate_Retrieve(RemoteCredentials credentials)
        {
            //Get the logger
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectTemplate_Retrieve");

            if (IsAuthenticated(credentials))
            {
                int userId = credentials.UserId;

                //Make sure the user is a system admin
                if (credentials.IsSystemAdmin)
                {
                    try
                    {
                        TemplateManager templateManager = new TemplateManager();
                        // An empty store yields an empty list, not null, because the result is
                        // always built fresh below.
                        List<ProjectTemplate> templatesData = templateManager.Retrieve();

                        //Convert the entity objects into the data objects
                        List<RemoteProjectTemplate> remoteProjectTemplates = new List<RemoteProjectTemplate>();
                        // Each entity is copied into a new data object so that entity types never
                        // cross the service boundary.
                        foreach (ProjectTemplate projectTemplateData in templatesData)
                        {
                            RemoteProjectTemplate remoteProjectTemplate = new RemoteProjectTemplate();
                            PopulationFunctions.PopulateProjectTemplate(remoteProjectTemplate, projectTemplateData);
                            remoteProjectTemplates.Add(remoteProjectTemplate);
                        }

                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectTemplate_Retrieve");
                        Logger.Flush();
                        return remoteProjectTemplates;
                    }
                    catch (Exception exception)
                    {
                        Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectTemplate_Retrieve", exception);
                        Logger.Flush();
                        throw ConvertExceptions(exception);
                    }
                }
                else
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectTemplate_Retrieve");
                    Logger.Flush();
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateProjects);
                }
            }
            else
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectTemplate_Retrieve");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
        }

        /// <summary>
        /// Gets an existing project template
        /// </summary>
        /// <param name="credentials">The login/session to use</param>
        /// <param name="projectTemplateId">The Id of the project template</param>
        /// <returns>The requested project template</returns>
        public RemoteProjectTemplate ProjectTemplate_RetrieveById(RemoteCredentials credentials, int projectTemplateId)
        {
            //Get the logger
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectTemplate_RetrieveById");
            if (IsAuthenticated(credentials))
            {
                int userId = credentials.UserId;

                //Make sure the user is a system admin
                if (credentials.IsSystemAdmin)
                {
                    try
                    {
                        TemplateManager templateManager = new TemplateManager();
                        ProjectTemplate projectTemplateData = templateManager.RetrieveById(projectTemplateId);
                        if (projectTemplateData == null)
                        {
                            // Throwing here routes a missing template to the catch below, which
                            // turns it into a null result instead of a fault.
                            throw new ArtifactNotExistsException("Unable to locate requested project template - " + projectTemplateId);
                        }

                        //Convert the entity object into the data object
                        RemoteProjectTemplate remoteProjectTemplate = new RemoteProjectTemplate();
                        PopulationFunctions.PopulateProjectTemplate(remoteProjectTemplate, projectTemplateData);

                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectTemplate_RetrieveById");
                        Logger.Flush();
                        return remoteProjectTemplate;
                    }
                    catch (ArtifactNotExistsException)
                    {
                        Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectTemplate_RetrieveById", "Unable to locate requested project template");
                        Logger.Flush();
                        // A missing template returns null to the client rather than raising a
                        // fault, unlike the update method, which faults on a missing id.
                        return null;
                    }
                    catch (Exception exception)
                    {
                        Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectTemplate_RetrieveById", exception);
                        Logger.Flush();
                        throw ConvertExceptions(exception);
                    }
                }
                else
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectTemplate_RetrieveById");
                    Logger.Flush();
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateProjects);
                }
            }
            else
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::ProjectTemplate_RetrieveById");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
        }
        #endregion

        #region Project Methods
        /// <summary>
        /// Gets the list of users and their membership in a particular project
        /// </summary>
        /// <param name="credentials">The login/session to use</param>
        /// <param name="projectId">The Id of the project we want to retrieve membership details for</param>
        /// <returns>The requested project user membership</returns>
        public List<RemoteProjectUser> Project_RetrieveUserMembership(RemoteCredentials credentials, int projectId)
        {
            //Get the logger
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_RetrieveUserMembership");
            // Any project member may list the membership, and no Administrate permission is
            // needed.
            if (IsAuthenticated(credentials))
            {
                int userId = credentials.UserId;

                //Make sure the user is a member of the project
                if (IsAuthorized(credentials, projectId))
                {
                    try
                    {
                        ProjectManager projectManager = new ProjectManager();
                        // The true argument is passed to the manager unchanged, and its effect is
                        // decided there.
                        List<ProjectUser> projectUsers = projectManager.RetrieveUserMembershipById(projectId, true);

                        //Convert the entity objects into the data objects
                        List<RemoteProjectUser> remoteProjectUsers = new List<RemoteProjectUser>();
                        foreach (ProjectUser projectUser in projectUsers)
                        {
                            RemoteProjectUser remoteProjectUser = new RemoteProjectUser();
                            PopulationFunctions.PopulateProjectUser(remoteProjectUser, projectUser);
                            remoteProjectUsers.Add(remoteProjectUser);
                        }

                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_RetrieveUserMembership");
                        Logger.Flush();
                        return remoteProjectUsers;
                    }
                    catch (Exception exception)
                    {
                        Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_RetrieveUserMembership", exception);
                        Logger.Flush();
                        throw ConvertExceptions(exception);
                    }
                }
                else
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_RetrieveUserMembership");
                    Logger.Flush();
                    throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
                }
            }
            else
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_RetrieveUserMembership");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
        }

        /// <summary>
        /// Refreshes the cached execution status and progress data within a project
        /// </summary>
        /// <param name="credentials">The login/session to use</param>
        /// <param name="projectId">The id of the project we want to refresh</param>
        /// <param name="releaseId">The id of a specific release (optional)</param>
        /// <param name="runInBackground">Should the cache refreshing be done before the method returns, or run as a background job</param>
        /// <remarks>
        /// This method should be called if the project has had data inserted or updated outside of normal execution
        /// activities, i.e. bulk import/migration to bring cached data up to date.
        /// </remarks>
        public void Project_RefreshProgressExecutionStatusCaches(RemoteCredentials credentials, int projectId, int? releaseId, bool runInBackground)
        {
            //Get the logger
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_RefreshProgressExecutionStatusCaches");
            // Refreshing needs both membership and the Administrate permission on the project.
            if (IsAuthenticated(credentials))
            {
                int userId = credentials.UserId;

                //Make sure the user is a member of the project
                if (IsAuthorized(credentials, projectId))
                {
                    //Make sure the user is a project admin of the project being modified
                    if (IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.Administrate))
                    {
                        try
                        {
                            ProjectManager projectManager = new ProjectManager();
                            // With runInBackground false, the refresh runs before this method
                            // returns. A null releaseId is passed through as is.
                            projectManager.RefreshTestStatusAndTaskProgressCache(projectId, runInBackground, releaseId);
                        }
                        catch (Exception exception)
                        {
                            Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_RefreshProgressExecutionStatusCaches", exception);
                            Logger.Flush();
                            // The original exception is rethrown here without ConvertExceptions,
                            // so the client receives whatever the manager raised.
                            throw;
                        }
                    }
                    else
                    {
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_RefreshProgressExecutionStatusCaches");
                        Logger.Flush();
                        throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyProject);
                    }
                }
                else
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_RefreshProgressExecutionStatusCaches");
                    Logger.Flush();
                    throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
                }
            }
            else
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_RefreshProgressExecutionStatusCaches");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
        }
        /// <summary>
        /// Creates a new project
        /// </summary>
        /// <param name="credentials">The login/session to use</param>
        /// <param name="remoteProject">The project object to insert</param>
        /// <param name="existingProjectId">The Id of the project used for cloning</param>
        /// <returns>The newly created project - with Id property updated</returns>
        /// <remarks>
        /// You cannot pass a value for the ProjectId when inserting, otherwise an exception will be thrown
        /// </remarks>
        public RemoteProject Project_Create(RemoteCredentials credentials, RemoteProject remoteProject, int? existingProjectId)
        {
            //Get the logger
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_Create");

            //First check that the artifact does not have the id filled, that's not allowed for inserts
            if (remoteProject.ProjectId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_Create");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_ProjectIdNotNull);
            }

            // Creating a project needs system administrator rights, not a permission on any
            // project.
            if (IsAuthenticated(credentials))
            {
                int userId = credentials.UserId;

                //Make sure the user is a system admin
                if (credentials.IsSystemAdmin)
                {
                    //Optional fields - assign default if missing
                    string description = "";
                    string homePageUrl = "";

                    // IsNullOrEmpty treats null and "" alike, so both fall back to an empty string
                    // rather than null.
                    if (!String.IsNullOrEmpty(remoteProject.Description))
                    {
                        description = remoteProject.Description;
                    }
                    if (!String.IsNullOrEmpty(remoteProject.Website))
                    {
                        homePageUrl = remoteProject.Website;
                    }
                    // A zero or negative value is treated as not supplied and replaced with 8
                    // hours. The replacement is written back into remoteProject, so the returned
                    // object shows the value actually used.
                    if(remoteProject.WorkingHours < 1)
                    {
                        remoteProject.WorkingHours = 8;
                    }
                    // As with hours, anything below 1 becomes 5 days, and this is also written
                    // back to the returned object.
                    if (remoteProject.WorkingDays < 1)
                    {
                        remoteProject.WorkingDays = 5;
                    }

                    //Perform the insertion.
                    ProjectManager projectManager = new ProjectManager();
                    // When cloning, the name, description, website, active flag, working hours,
                    // working days and non-working hours from the request reach the manager. Group
                    // and template are not passed on this path, even though the returned object
                    // still carries the submitted values.
                    if (existingProjectId.HasValue)
                    {
                        // The literal flags are passed positionally. Their meaning comes from the
                        // CreateFromExisting signature, so keep the order if that signature
                        // changes.
                        int projectId = projectManager.CreateFromExisting(
                            remoteProject.Name,
                            description,
                            homePageUrl,
                            existingProjectId.Value,
                            true,
                            false,
                            remoteProject.Active,
                            remoteProject.WorkingHours,
                            remoteProject.WorkingDays,
                            remoteProject.NonWorkingHours);
                        remoteProject.ProjectId = projectId;
                    }
                    else
                    {
                        // The trailing literals and userId are matched by position to the Insert
                        // signature. Reordering either side silently changes which setting each
                        // value feeds.
                        int projectId = projectManager.Insert(
                            remoteProject.Name,
                            remoteProject.ProjectGroupId,
                            description,
                            homePageUrl,
                            remoteProject.Active,
                            remoteProject.ProjectTemplateId,
                            remoteProject.WorkingHours,
                            remoteProject.WorkingDays,
                            remoteProject.NonWorkingHours,
                            true,
                            true,
                            true,
                            true,
                            false,
                            false,
                            1.0M,
                            480,
                            null,
                            true,
                            true,
                            true,
                            userId);
                        remoteProject.ProjectId = projectId;
                    }

                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_Create");
                    Logger.Flush();
                    return remoteProject;
                }
                else
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_Create");
                    Logger.Flush();
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateProjects);
                }
            }
            else
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_Create");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
        }
        /// <summary>
        /// Updates an existing project
        /// </summary>
        /// <param name="credentials">The login/session to use</param>
        /// <param name="remoteProject">The project object to update</param>
        public void Project_Update(RemoteCredentials credentials, RemoteProject remoteProject)
        {
            //Get the logger
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_Update");

            //First check that the artifact has been set, otherwise throw an exception
            if (!remoteProject.ProjectId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_Update");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_ProjectIdMissing);
            }

            if (IsAuthenticated(credentials))
            {
                int userId = credentials.UserId;

                //Make sure the user is a project admin of the project being saved
                if (IsAuthorized(credentials, remoteProject.ProjectId.Value, Artifact.ArtifactTypeEnum.None, Project.PermissionEnum.Administrate))
                {
                    try
                    {
                        ProjectManager projectManager = new ProjectManager();

                        //Retrieve the existing project
                        Project project;
                        project = projectManager.RetrieveById(remoteProject.ProjectId.Value);
                        if (project == null)
                        {
                            // This fault is raised inside the try, so it flows into the catch
                            // blocks below before reaching the client.
                            throw CreateFault("ArtifactNotFoundException", Resources.Messages.Services_ArtifactNotFound);
                        }

                        //Now copy the field values over from the remote to the local entity
                        UpdateFunctions.UpdateProject(project, remoteProject);

                        //Perform the update.
                        projectManager.Update(project);
                    }
                    catch (OptimisticConcurrencyException exception)
                    {
                        //We need to handle this specifically because it is recoverable error
                        Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_Update", exception.Message);
                        throw ConvertExceptions(exception);
                    }
                    catch (ArtifactNotExistsException exception)
                    {
                        Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_Update", exception);
                        Logger.Flush();
                        throw ConvertExceptions(exception);
                    }
                    catch (Exception exception)
                    {
                        Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_Update", exception);
                        Logger.Flush();
                        throw ConvertExceptions(exception);
                    }
                }
                else
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_Update");
                    Logger.Flush();
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyProject);
                }
            }
            else
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_Update");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
        }
        /// <summary>
        /// Deletes a project from the system.
        /// </summary>
        /// <param name="credentials">The login/session to use</param>
        /// <param name="projectId">The ID of the project to delete</param>
        public void Project_Delete(RemoteCredentials credentials, int projectId)
        {
            //Get the logger
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_Delete");

            // Deleting a project needs system administrator rights, so project admins cannot
            // delete their own projects.
            if (IsAuthenticated(credentials))
            {
                int userId = credentials.UserId;

                //Make sure the user is a system admin
                if (credentials.IsSystemAdmin)
                {
                    //Delete the project
                    ProjectManager projectManager = new ProjectManager();
                    // The delete runs outside any try block, so its exceptions reach the client
                    // without being logged or converted.
                    projectManager.Delete(userId, projectId, null);
                }
                else
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_Delete");
                    Logger.Flush();
                    throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteProjects);
                }
            }
            else
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_Delete");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            // This is reached only after a successful delete, because the other branches throw.
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Project_Delete");
            Logger.Flush();
        }
        #endregion
    }
}
