using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Net;
using System.Runtime.Serialization.Json;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// This service is only used for Rest based API calls and contains no SOAP operations
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        #region Requirement Operations
        public void Requirement_Indent(string project_id, string requirement_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Indent";
            Logger.LogEnteringEvent(METHOD_NAME);
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //User must be a user (these operations aren't available to customers)
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;
            //Convert the string params to Int32's
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");

            //We need to make sure that the user's license allows them to access this project
            ProjectManager projectManager = new ProjectManager();
            // The user's project list is loaded in full and then filtered in memory. A project the
            // user does not belong to ends in the Unauthorized fault below, before any requirement
            // is touched.
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            ProjectForUserView projectMembership = projects.Where(p => { return p.ProjectId == projectId; }).FirstOrDefault();

            //Make sure the user has access to the project else throw a Not Authorized exception
            if (projectMembership == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                string message = String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId);
                throw new WebFaultException<string>(message, HttpStatusCode.Unauthorized);
            }

            //Make sure that the user is authorized to modify requirements for the project, else throw an exception
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Edit))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyRequirements, HttpStatusCode.Unauthorized);
            }

            try
            {
                RequirementManager requirementManager = new RequirementManager();
                //Make sure target requirement belongs to project
                RequirementView requirement = requirementManager.RetrieveById2(projectId, requirementId, false);
                // RetrieveById2 is given projectId, yet the ProjectId on the result is still
                // compared, so a requirement from another project is refused even if the lookup
                // returns it. When the id is not found at all, ArtifactNotExistsException is
                // thrown instead and the catch below turns it into a 404.
                if (requirement.ProjectId != projectId)
                {
                    // The fault from CreateFault is not an ArtifactNotExistsException, so it
                    // passes through the catch below and reaches the caller unchanged rather than
                    // being reported as "not found".
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Call the indent function wth the IDs converted to Int32s
                requirementManager.Indent(userId, projectId, requirementId);
            }
            catch (ArtifactNotExistsException)
            {
                // A missing requirement is logged as a warning, not an error, and comes back to
                // the client as HTTP 404 with the localized "requirement not found" text.
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_RequirementNotFound);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_RequirementNotFound, HttpStatusCode.NotFound);
            }
        }

        public void Requirement_Outdent(string project_id, string requirement_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Outdent";
            Logger.LogEnteringEvent(METHOD_NAME);
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //User must be a user (these operations aren't available to customers)
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;
            //Convert the string params to Int32's
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");

            //We need to make sure that the user's license allows them to access this project
            ProjectManager projectManager = new ProjectManager();
            // As in Requirement_Indent, project membership is checked before the Edit permission,
            // so non-members get the project-specific message.
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId);
            ProjectForUserView projectMembership = projects.Where(p => { return p.ProjectId == projectId; }).FirstOrDefault();

            //Make sure the user has access to the project else throw a Not Authorized exception
            if (projectMembership == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                string message = String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId);
                throw new WebFaultException<string>(message, HttpStatusCode.Unauthorized);
            }

            //Make sure that the user is authorized to modify requirements for the project, else throw an exception
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Edit))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyRequirements, HttpStatusCode.Unauthorized);
            }

            try
            {
                RequirementManager requirementManager = new RequirementManager();
                //Make sure target requirement belongs to project
                RequirementView requirement = requirementManager.RetrieveById2(projectId, requirementId, false);
                // The same project check as in Requirement_Indent: the requirement must belong to
                // the project in the URL before its position in the hierarchy can be changed.
                if (requirement.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Call the outdent function wth the IDs converted to Int32s
                requirementManager.Outdent(userId, projectId, requirementId);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_RequirementNotFound);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_RequirementNotFound, HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Retrieves the list of comments for a particular requirement
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="requirement_id">The id of the requirement</param>
        /// <returns>List of comments</returns>
        public List<RemoteComment> Requirement_RetrieveComments(string project_id, string requirement_id)
        {
            // This method runs no sign-in or permission check of its own, so any access control
            // depends entirely on commentRetrieve.
            List<RemoteComment> comments = new List<RemoteComment>();

            //Convert the string params to Int32's
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");
            // Zero or negative requirement ids skip the lookup entirely, and the caller gets an
            // empty list instead of a fault. The project id is not range checked here.
            if (requirementId > 0)
            {
                comments = commentRetrieve(projectId, requirementId, Artifact.ArtifactTypeEnum.Requirement);
            }
            
            return comments;
        }

        /// <summary>
        /// Adds a new comment for a particular requirement
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="requirement_id">The id of the requirement</param>
        /// <param name="remoteComment">The new comment data to be added</param>
        /// <returns>The newly created comment</returns>
        /// <remarks>Should throw a FaultException with NotAuthorized if the user doesn't have permission to view/add comments</remarks>
        public RemoteComment Requirement_CreateComment(string project_id, string requirement_id, RemoteComment remoteComment)
        {
            //Convert the string params to Int32's
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");

            // The comment is saved before any notification is attempted. A notification failure
            // below therefore never undoes the saved comment or changes what is returned.
            RemoteComment retVal = createComment(projectId, remoteComment, Artifact.ArtifactTypeEnum.Requirement);

            //Only try to send a notification if we had a valid comment text
            int requirementIdOut = -1;
            try
            {
                // The requirement is looked up by remoteComment.ArtifactId, not by the
                // requirement_id in the URL, so the notification goes to whichever artifact the
                // comment body names. Passing null as the project id means the lookup is not
                // limited to one project.
                RequirementView requirement = new RequirementManager().RetrieveById2(null, remoteComment.ArtifactId, true);
                // RequirementId is read before the null test on the next line. If the lookup
                // returns null, the NullReferenceException goes to the catch below, not to the
                // null branch.
                requirementIdOut = requirement.RequirementId;
                // requirementIdOut starts at -1, so the log message shows -1 when the lookup
                // failed before an id was known.
                if (requirement != null)
                {
                    //Send out any required notifications
                    NotificationManager notificationManager = new NotificationManager();
                    // The comment text is passed as the notification body. The null argument is
                    // passed through as is.
                    notificationManager.SendNotificationForArtifact(requirement, null, remoteComment.Text);
                }
            }
            catch (Exception exception)
            {
                // Any failure while sending the notification is only logged. The comment has
                // already been created, so the call still returns it.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_CreateComment()", exception, "Sending message for Requirement #" + requirementIdOut + ".");
            }

            return retVal;
        }
        #endregion

        #region Requirement Field Support
        /// <summary>
        /// Returns all of the requirement statuses for the product
        /// </summary>
        /// <param name="project_template_id">The id of the template</param>
        /// <returns>The list of requirement statuses in order of name</returns>
        /// <remarks>Uses the RequirementStatus business object</remarks>
        public List<RemoteRequirementStatus> Requirement_RetrieveStatuses(string project_template_id)
        {
            //Authenticate the user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveStatuses");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //User must be a user (these operations aren't available to customers)
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveStatuses");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;
            //Convert the string params to Int32's
            int projectTemplateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");

            TemplateManager templateManager = new TemplateManager();
            // Statuses are requested without the template id, but the caller still has to be
            // allowed to view the template named in the URL.
            if (!templateManager.IsAuthorizedToViewTemplate(userId, projectTemplateId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveStatuses");
                Logger.Flush();
                string message = String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId);
                throw new WebFaultException<string>(message, HttpStatusCode.Unauthorized);
            }

            //Call the function
            RequirementManager requirementManager = new RequirementManager();
            try
            {
                // The template id is not passed to RetrieveStatuses, so every template gets the
                // same list of statuses.
                List<RequirementStatus> statuses = requirementManager.RetrieveStatuses();
                List<RemoteRequirementStatus> remoteResults = new List<RemoteRequirementStatus>();
                foreach (RequirementStatus status in statuses)
                {
                    RemoteRequirementStatus remoteStatus = new RemoteRequirementStatus();
                    PopulationFunctions.PopulateRequirementStatus(remoteStatus, status);
                    remoteResults.Add(remoteStatus);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveStatuses");
                Logger.Flush();
                return remoteResults;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveStatuses", exception);
                // ConvertExceptions turns any failure during retrieval or mapping into a service
                // fault. The Unauthorized faults thrown above sit outside this try, so they reach
                // the caller unconverted.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Returns all of the requirement importances for the template
        /// </summary>
        /// <param name="project_template_id">The id of the template</param>
        /// <returns>The list of requirement importance</returns>
        /// <remarks>Uses the Importance business object</remarks>
        public List<RemoteRequirementImportance> Requirement_RetrieveImportances(string project_template_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveImportances";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Authenticate the user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //User must be a user (these operations aren't available to customers)
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;
            //Convert the string params to Int32's
            int projectTemplateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");

            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(userId, projectTemplateId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                string message = String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId);
                throw new WebFaultException<string>(message, HttpStatusCode.Unauthorized);
            }

            //Call the function
            RequirementManager requirementManager = new RequirementManager();
            try
            {
                // The boolean argument is passed to the manager as is; its effect on which
                // importances come back is decided there.
                List<Importance> importances = requirementManager.RequirementImportance_Retrieve(projectTemplateId, true);
                List<RemoteRequirementImportance> remoteResults = new List<RemoteRequirementImportance>();
                foreach (Importance importance in importances)
                {
                    RemoteRequirementImportance remoteImportance = new RemoteRequirementImportance();
                    PopulationFunctions.PopulateRequirementImportance(remoteImportance, importance);
                    remoteResults.Add(remoteImportance);
                }
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteResults;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Returns all of the requirement types associated with a template
        /// </summary>
        /// <param name="project_template_id">The id of the template</param>
        /// <returns>The list of requirement types</returns>
        /// <remarks>Uses the RequirementType business object</remarks>
        /// <remarks>Will return a Not Authorized fault if the user doesn't have permission to view the template</remarks>
        public List<RemoteRequirementType> Requirement_RetrieveTypes(string project_template_id)
        {
            //Authenticate the user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveTypes");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //User must be a user (these operations aren't available to customers)
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveTypes");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;
            //Convert the string params to Int32's
            int projectTemplateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");

            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(userId, projectTemplateId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveTypes");
                Logger.Flush();
                string message = String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId);
                throw new WebFaultException<string>(message, HttpStatusCode.Unauthorized);
            }

            //Call the function
            RequirementManager requirementManager = new RequirementManager();
            RequirementWorkflowManager requirementWorkflowManager = new RequirementWorkflowManager();
            try
            {
                // The two flags are passed to the manager as they stand; they decide which types
                // are included.
                List<RequirementType> statuses = requirementManager.RequirementType_Retrieve(projectTemplateId, false, true);
                List<RemoteRequirementType> remoteResults = new List<RemoteRequirementType>();
                foreach (RequirementType status in statuses)
                {
                    RemoteRequirementType remoteType = new RemoteRequirementType();
                    PopulationFunctions.PopulateRequirementType(remoteType, status);
                    remoteResults.Add(remoteType);

                    //Also need to retrieve the workflow that's associated with this type, if there is one
                    remoteType.WorkflowId = requirementWorkflowManager.Workflow_GetForRequirementType(status.RequirementTypeId);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveTypes");
                Logger.Flush();
                return remoteResults;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveTypes", exception);
                throw ConvertExceptions(exception);
            }
        }
        #endregion

        #region Workflow Methods
        /// <summary>
        /// Returns the workflow transitions that a user can select next in a requirement (used by custom widgets and the requirement editing pages)
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="requirement_type_id">The id of the requirement type</param>
        /// <param name="requirement_status_id">The id of the current requirement status</param>
        /// <param name="is_creator">Is the requirement creator</param>
        /// <param name="is_owner">Is the requirement owner</param>
        /// <returns>A list of available transitions</returns>
        /// <remarks>
        /// Returns a Not Authorized fault if the user doesn't belong to the project or can't view requirements
        /// </remarks>
        public List<RemoteWorkflowTransition> Requirement_RetrieveWorkflowTransitions(string project_id, string requirement_type_id, string requirement_status_id, string is_creator, string is_owner)
        {
            //Authenticate the user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //User must be a user (these operations aren't available to customers)
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //Convert the string params to Int32's
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int requirementTypeId = RestUtils.ConvertToInt32(requirement_type_id, "requirement_type_id");
            int requirementStatusId = RestUtils.ConvertToInt32(requirement_status_id, "requirement_status_id");
            // is_creator and is_owner come from the caller and are not checked against the
            // requirement. They only change which transitions are offered, not who may apply them.
            bool isCreator = RestUtils.ConvertToBoolean(is_creator, "is_creator");
            bool isOwner = RestUtils.ConvertToBoolean(is_owner, "is_owner");

            //We need to make sure that the user's license allows them to access this project
            ProjectManager projectManager = new ProjectManager();
            // Membership is confirmed first, because RetrieveUserMembershipById below relies on
            // the user belonging to the project.
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            ProjectForUserView projectMembership = projects.Where(p => { return p.ProjectId == projectId; }).FirstOrDefault();

            //Make sure the user has access to the project else throw a Not Authorized exception
            if (projectMembership == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveWorkflowTransitions");
                Logger.Flush();
                string message = String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId);
                throw new WebFaultException<string>(message, HttpStatusCode.Unauthorized);
            }

            //Make sure that the user is authorized to view requirements for the project, else throw an exception
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveWorkflowTransitions");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewRequirements, HttpStatusCode.Unauthorized);
            }

            //Instantiate the results
            List<RemoteWorkflowTransition> remoteResults = new List<RemoteWorkflowTransition>();
            // Despite its name, projectUserId holds the user's project role id. The transition
            // filter works on roles, not on individual users. The membership confirmed above means
            // this lookup should find a row.
            int projectUserId = projectManager.RetrieveUserMembershipById(projectId, userId.Value).ProjectRoleId;

            //Call the function
            RequirementWorkflowManager requirementWorkflowManager = new RequirementWorkflowManager();
            // The workflow comes from the requirement type alone. The type is not checked to
            // belong to the project in the URL.
            int workflowId = requirementWorkflowManager.Workflow_GetForRequirementType(requirementTypeId);
            // Only transitions out of the given current status are returned, further filtered by
            // the role and the creator and owner flags.
            List<RequirementWorkflowTransition> workflowTransitions = requirementWorkflowManager.WorkflowTransition_RetrieveByInputStatus(workflowId, requirementStatusId, projectUserId, isCreator, isOwner);
            foreach (RequirementWorkflowTransition workflowTransition in workflowTransitions)
            {
                RemoteWorkflowTransition remoteWorkflowTransition = new RemoteWorkflowTransition();
                PopulationFunctions.PopulateWorkflowTransition(remoteWorkflowTransition, workflowTransition);
                remoteResults.Add(remoteWorkflowTransition);
            }
            // Unlike the field lookup methods, this method has no try/catch, so manager errors are
            // not passed through ConvertExceptions.
            return remoteResults;
        }

        /// <summary>
        /// Returns the workflow field configurations for a particular requirement type and status (used by custom widgets and the requirement editing pages)
        /// </summary>
        /// <param name="project_template_id">The id of the template</param>
        /// <param name="requirement_type_id">The id of the requirement type</param>
        /// <param name="requirement_status_id">The id of the requirement status</param>
        /// <returns>A list of field configurations</returns>
        /// <remarks>
        /// Returns a Not Authorized fault if the user can't view the template
        /// </remarks>
        public List<RemoteWorkflowField> Requirement_RetrieveWorkflowFields(string project_template_id, string requirement_type_id, string requirement_status_id)
        {
            //Authenticate the user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveWorkflowFields");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //User must be a user (these operations aren't available to customers)
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveWorkflowFields");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //Convert the string params to Int32's
            int projectTemplateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");
            int requirementTypeId = RestUtils.ConvertToInt32(requirement_type_id, "requirement_type_id");
            int requirementStatusId = RestUtils.ConvertToInt32(requirement_status_id, "requirement_status_id");

            TemplateManager templateManager = new TemplateManager();
            // Only view rights on the template are checked. The requirement type id is not checked
            // against this template before its workflow is used.
            if (!templateManager.IsAuthorizedToViewTemplate(userId.Value, projectTemplateId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveWorkflowFields");
                Logger.Flush();
                string message = String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId);
                throw new WebFaultException<string>(message, HttpStatusCode.Unauthorized);
            }

            //Instantiate the lists that will be returned
            List<RemoteWorkflowField> remoteResults = new List<RemoteWorkflowField>();

            //Call the function
            RequirementWorkflowManager requirementWorkflowManager = new RequirementWorkflowManager();
            // The workflow is resolved from the type rather than the template, so the template id
            // serves only for the permission check above.
            int workflowId = requirementWorkflowManager.Workflow_GetForRequirementType(requirementTypeId);

            //Retrieve the states we need
            List<RequirementWorkflowField> workflowFields = requirementWorkflowManager.Workflow_RetrieveFieldStates(workflowId, requirementStatusId);

            foreach (RequirementWorkflowField workflowField in workflowFields)
            {
                RemoteWorkflowField remoteWorkflowField = new RemoteWorkflowField();
                PopulationFunctions.PopulateWorkflowField(remoteWorkflowField, workflowField);
                remoteResults.Add(remoteWorkflowField);
            }
            return remoteResults;
        }

        /// <summary>
        /// Returns the workflow custom property configurations for a particular requirement type and status (used by custom widgets and the requirement editing pages)
        /// </summary>
        /// <param name="project_template_id">The id of the template</param>
        /// <param name="requirement_type_id">The id of the requirement type</param>
        /// <param name="requirement_status_id">The id of the requirement status</param>
        /// <returns>A list of custom property configurations</returns>
        /// <remarks>
        /// Returns a Not Authorized fault if the user can't view the template
        /// </remarks>
        public List<RemoteWorkflowCustomProperty> Requirement_RetrieveWorkflowCustomProperties(string project_template_id, string requirement_type_id, string requirement_status_id)
        {
            //Authenticate the user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveWorkflowCustomProperties");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //User must be a user (these operations aren't available to customers)
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveWorkflowCustomProperties");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            //Convert the string params to Int32's
            int projectTemplateId = RestUtils.ConvertToInt32(project_template_id, "project_template_id");
            int requirementTypeId = RestUtils.ConvertToInt32(requirement_type_id, "requirement_type_id");
            int requirementStatusId = RestUtils.ConvertToInt32(requirement_status_id, "requirement_status_id");

            TemplateManager templateManager = new TemplateManager();
            if (!templateManager.IsAuthorizedToViewTemplate(userId.Value, projectTemplateId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveWorkflowCustomProperties");
                Logger.Flush();
                string message = String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProjectTemplate, projectTemplateId);
                throw new WebFaultException<string>(message, HttpStatusCode.Unauthorized);
            }

            //Instantiate the lists that will be returned
            List<RemoteWorkflowCustomProperty> remoteResults = new List<RemoteWorkflowCustomProperty>();

            //Call the function
            RequirementWorkflowManager requirementWorkflowManager = new RequirementWorkflowManager();
            // As in Requirement_RetrieveWorkflowFields, the workflow comes from the requirement
            // type, and the template id is used only for authorization.
            int workflowId = requirementWorkflowManager.Workflow_GetForRequirementType(requirementTypeId);

            //Get the states we're interested in
            List<RequirementWorkflowCustomProperty> workflowCustomProperties = requirementWorkflowManager.Workflow_RetrieveCustomPropertyStates(workflowId, requirementStatusId);
            foreach (RequirementWorkflowCustomProperty workflowCustomProperty in workflowCustomProperties)
            {
                RemoteWorkflowCustomProperty remoteWorkflowCustomProperty = new RemoteWorkflowCustomProperty();
                PopulationFunctions.PopulateWorkflowCustomProperty(remoteWorkflowCustomProperty, workflowCustomProperty);
                remoteResults.Add(remoteWorkflowCustomProperty);
            }
            return remoteResults;
        }
        #endregion
    }
}
