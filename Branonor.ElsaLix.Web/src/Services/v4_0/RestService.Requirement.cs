using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Net;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// Contains the requirement REST methods
    /// </summary>
    public partial class RestService
    {
        #region Requirement

        /// <summary>
        /// Retrieves a list of requirements using a (optional) filter set.
        /// WARNING: Not recommended for use on servers with large artifact counts (>1000)
        /// </summary>
        /// <returns>List of requirements</returns>
        /// <remarks>
        /// Is sorted by the requirement_id property
        /// </remarks>
        public List<RemoteRequirement> Requirement_Retrieve1(string project_id, string starting_row, string number_of_rows, List<RemoteFilter> remoteFilters)
        {
            const string METHOD_NAME = className + "Requirement_Retrieve";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Verify authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                // Both the authentication flag and a resolved user id are required, so a session
                // without a user id is also refused with 401.
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Parse the primitive parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // All ids and paging values are parsed before any database access, so malformed input
            // fails before project membership is queried.
            int startingRow = RestUtils.ConvertToInt32(starting_row, "starting_row");
            int numberOfRows = RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");

            //Make sure that they are authorized access to this project
            ProjectManager ProjectManager = new ProjectManager();
            // Project membership is checked before the artifact permission. A non-member gets the
            // NotAuthorizedForProject message even if a permission check would also fail.
            if (ProjectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                //Verify that the user is authorized to view this artifact type
                if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.View))
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewRequirements, HttpStatusCode.Unauthorized);
                }

                try
                {
                    //Convert the filter sets
                    Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

                    //First retrieve the list of custom property definitions for requirements
                    TemplateManager templateManager = new TemplateManager();
                    // The template id is resolved first because custom property definitions belong
                    // to a project's template, not to the project itself.
                    int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                    //Retrieve the requirements
                    RequirementManager requirementManager = new RequirementManager();
                    // Paging is passed straight through. startingRow and numberOfRows are used
                    // exactly as parsed, with no range check here.
                    List<RequirementView> requirementViews = requirementManager.Retrieve(
                        currentUserId: 0,
                        projectId: projectId,
                        startRow: startingRow,
                        numberOfRows: numberOfRows,
                        filters: filters);


                    //Retrieve the requirement custom property definitions for this template
                    CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                    List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.Requirement);

                    //Convert to data contracts
                    List<RemoteRequirement> remoteRequirements = new List<RemoteRequirement>();
                    // One RemoteRequirement is built per view, so an empty page returns an empty
                    // list, not null.
                    foreach (RequirementView requirementView in requirementViews)
                    {
                        RemoteRequirement remoteRequirement = new RemoteRequirement();
                        PopulationFunctions.PopulateRequirement(remoteRequirement, requirementView);
                        // This overload reads custom values from the view using the shared
                        // definitions, so no per-row custom property query is made.
                        PopulationFunctions.PopulateCustomProperties(remoteRequirement, requirementView, customProperties);
                        remoteRequirements.Add(remoteRequirement);
                    }

                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    return remoteRequirements;
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent(METHOD_NAME, exception);
                    // ConvertExceptions returns the exception to throw, so every failure in this
                    // block leaves as a service fault after being logged.
                    throw ConvertExceptions(exception);
                }
            }
            else
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Branonor.ElsaLix.Web.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
        }

        /// <summary>
        /// Retrieves a list of requirements in a project
        /// </summary>
        /// <returns>List of requirements</returns>
        /// <remarks>
        /// Is sorted by the requirement_id property
        /// </remarks>
        public List<RemoteRequirement> Requirement_Retrieve2(string project_id, string starting_row, string number_of_rows)
        {
            // Passing null filters retrieves without any filter set. The same paging and sorting
            // apply.
            return Requirement_Retrieve1(project_id, starting_row, number_of_rows, null);
        }

        /// <summary>
        /// Retrieves a specific requirement by id
        /// </summary>
        /// <param name="requirement_id">The id of the requirement to be retrieved</param>
        /// <returns>The requirement</returns>
        /// <exception cref="FaultException"></exception>
        /// <exception cref="WebFaultException"></exception>
        public RemoteRequirement Requirement_RetrieveById(string project_id, string requirement_id)
        {
            const string METHOD_NAME = className + "Requirement_RetrieveById";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Verify authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Parse the primitive parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");

            //Make sure that they are authorized access to this project
            ProjectManager ProjectManager = new ProjectManager();
            // Same ordering as the list endpoint: membership first, then View permission on
            // requirements.
            if (ProjectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                //Verify that the user is authorized to view this artifact type
                if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.View))
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewRequirements, HttpStatusCode.Unauthorized);
                }

                RequirementManager requirementManager = new RequirementManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //Get the template id
                TemplateManager templateManager = new TemplateManager();
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                try
                {
                    RequirementView requirementView = requirementManager.RetrieveById2(projectId, requirementId);
                    ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, requirementId, Artifact.ArtifactTypeEnum.Requirement);
                    // Both lookups run before this project check, so a requirement from another
                    // project is still loaded before being rejected with ItemNotBelongToProject.
                    if (requirementView.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }

                    RemoteRequirement remoteRequirement = new RemoteRequirement();
                    PopulationFunctions.PopulateRequirement(remoteRequirement, requirementView);
                    // A requirement with no custom property row is returned with only its standard
                    // fields populated.
                    if (artifactCustomProperty != null)
                    {
                        PopulationFunctions.PopulateCustomProperties(remoteRequirement, artifactCustomProperty);
                    }

                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    return remoteRequirement;
                }
                catch (ArtifactNotExistsException)
                {
                    Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_RequirementNotFound);
                    Logger.Flush();
                    throw new WebFaultException<string>(Resources.Messages.Services_RequirementNotFound, HttpStatusCode.NotFound);
                }
            }
            else
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Branonor.ElsaLix.Web.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

        }

        /// <summary>
        /// Updates an existing specific requirement
        /// </summary>
        /// <param name="remoteRequirement">The requirement object to be updated</param>
        public void Requirement_Update(string project_id, RemoteRequirement remoteRequirement)
        {
            const string METHOD_NAME = className + "Requirement_Update";
            Logger.LogEnteringEvent(METHOD_NAME);

            // This check runs before authentication, so a request without a RequirementId gets the
            // ArgumentMissing fault even from an unauthenticated caller.
            if (!remoteRequirement.RequirementId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_RequirementIdMissing);
            }

            //Verify authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // HasValue was checked just above, so reading Value here cannot throw.
            int userId = AuthenticatedUserId.Value;
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure that they are authorized access to this project
            ProjectManager ProjectManager = new ProjectManager();
            if (ProjectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                //Verify that the user is authorized to modify this artifact type
                if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Edit))
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyRequirements, HttpStatusCode.Unauthorized);
                }

                try
                {
                    //First we need to get the project and template
                    TemplateManager templateManager = new TemplateManager();
                    // The template id is needed both for custom property lookup and by
                    // UpdateRequirementData.
                    int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                    //First need to retrieve the entity as it currently stands in the data-store
                    RequirementManager requirementManager = new RequirementManager();
                    CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                    //Retrieve the requirement and custom properties
                    Requirement requirement = requirementManager.RetrieveById3(projectId, remoteRequirement.RequirementId.Value);
                    ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, remoteRequirement.RequirementId.Value, Artifact.ArtifactTypeEnum.Requirement);

                    // Ownership is checked only after the load. A requirement id from another
                    // project yields the ItemNotBelongToProject fault rather than NotFound. Only a
                    // missing id reaches the ArtifactNotExistsException handler below.
                    if (requirement.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }

                    //Now we need to add/overwrite with any fields contained in this object
                    UpdateFunctions.UpdateRequirementData(templateId, requirement, remoteRequirement);

                    //Populate any custom property information we were sent
                    Dictionary<string, string> validationMessages = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteRequirement, projectId,
                        Artifact.ArtifactTypeEnum.Requirement, (int)remoteRequirement.RequirementId, templateId);
                    // Any validation message aborts the update before the estimate is recalculated
                    // and before anything is written. A null or empty dictionary means the custom
                    // fields passed.
                    if (validationMessages != null && validationMessages.Count > 0)
                    {
                        throw CreateValidationException(validationMessages);

                    }

                    //Now get the story points from the remote data-model
                    //Calculate the Estimate Points from the Effort
                    requirement.EstimatePoints = requirementManager.GetEstimatePointsFromEffort(projectId, remoteRequirement.PlannedEffort);

                    //If we need to send a notification on the changes, create clones
                    Artifact artifactBefore = ArtifactHelper.Clone<Requirement>(requirement);
                    // Both clones are taken before Update and ArtifactCustomProperty_Save run, so
                    // the notification sees the entities as they stood at this point. Moving these
                    // lines below the save would hand the notifier the already-persisted objects.
                    ArtifactCustomProperty artifactCustomPropertyBefore = CustomPropertyHelper.Clone(artifactCustomProperty);

                    //Now need to call the business-logic layer to update the requirement
                    requirementManager.Update(userId, projectId, new List<Requirement>() { requirement });
                    customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

                    //See if we need to generate any notifications, if so save the changes first then write them
                    NotificationManager notificationManager = new NotificationManager();
                    // A notification failure is logged and swallowed here. By this point the
                    // requirement and its custom properties have already been saved, so the
                    // request still succeeds.
                    try
                    {
                        notificationManager.SendNotificationForArtifact(artifactBefore, artifactCustomPropertyBefore);
                    }
                    catch (Exception exception)
                    {
                        // The literal method name is logged here, not METHOD_NAME, so this entry
                        // omits the className prefix that the other log calls carry.
                        Logger.LogErrorEvent("Requirement_Update", exception, "Sending message for Requirement #" + requirement.RequirementId + ".");
                    }
                }
                catch (OptimisticConcurrencyException exception)
                {
                    Logger.LogWarningEvent(METHOD_NAME, exception.Message);
                    // Concurrency conflicts are logged as warnings, not errors, and converted into
                    // a service fault for the caller.
                    throw ConvertExceptions(exception);
                }
                catch (ArtifactNotExistsException)
                {
                    Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_RequirementNotFound);
                    Logger.Flush();
                    throw new WebFaultException<string>(Resources.Messages.Services_RequirementNotFound, HttpStatusCode.NotFound);
                }

            }
            else
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Branonor.ElsaLix.Web.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
        }

        /// <summary>
        /// Retrieves a list of requirements assigned to a user
        /// </summary>
        /// <returns>List of requirements</returns>
        /// <remarks>
        /// Is sorted by the requirement_id property
        /// </remarks>
        public List<RemoteRequirement> Requirement_RetrieveForOwner()
        {
            const string METHOD_NAME = className + "Requirement_RetrieveForOwner";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Verify authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Get the current user id
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            try
            {
                RequirementManager requirementManager = new RequirementManager();
                // This lookup is not limited to one project. It returns every requirement owned by
                // the user, across all projects.
                List<RequirementView> requirementViews = requirementManager.RetrieveByOwnerId(userId);

                //Populate all the custom properties in one shot
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The definitions are fetched for the project template of each row. Each view then
                // supplies its own values to PopulateCustomProperties.

                //Convert to data contracts
                List<RemoteRequirement> remoteRequirements = new List<RemoteRequirement>();
                foreach (RequirementView requirementView in requirementViews)
                {
                    RemoteRequirement remoteRequirement = new RemoteRequirement();
                    PopulationFunctions.PopulateRequirement(remoteRequirement, requirementView);
                    int projectTemplateId = new TemplateManager().RetrieveForProject(requirementView.ProjectId).ProjectTemplateId;
                    List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Requirement, false, false, false);
                    PopulationFunctions.PopulateCustomProperties(remoteRequirement, requirementView, customProperties);
                    remoteRequirements.Add(remoteRequirement);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return remoteRequirements;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Returns the test coverage for a specific requirement
        /// </summary>
        /// <param name="requirement_id">The ID of the requirement to retrieve</param>
        public List<RemoteRequirementTestCaseMapping> Requirement_RetrieveTestCoverage(string project_id, string requirement_id)
        {
            const string METHOD_NAME = className + "Requirement_RetrieveTestCoverage";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Verify authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Parse the primitive parameters
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");

            //Make sure that they are authorized access to this project
            ProjectManager ProjectManager = new ProjectManager();
            if (ProjectManager.RetrieveForUser(userId.Value).Any(p => p.ProjectId == projectId))
            {
                //Verify that the user is authorized to view this artifact type
                //We are using test cases becasue the test cases are the artifacts being returned
                if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, HttpStatusCode.Unauthorized);
                }

                try
                {
                    //Retrieve the covering test cases
                    TestCaseManager testCaseManager = new TestCaseManager();
                    List<TestCase> testCases = testCaseManager.RetrieveCoveredByRequirementId(projectId, requirementId);

                    //Convert to data contracts
                    //We are only concerned about requirement IDs and test case IDs because of these are the only two pieces of information
                    //that will be within the TestCase constructed by the RetrieveCoveredByRequirementId.
                    List<RemoteRequirementTestCaseMapping> mappings = new List<RemoteRequirementTestCaseMapping>();
                    // An uncovered requirement yields an empty list.
                    foreach (TestCase testCase in testCases)
                    {
                        RemoteRequirementTestCaseMapping mapping = new RemoteRequirementTestCaseMapping(); 
                        // The requirement id comes from the request, not from the test case. The
                        // test cases returned by RetrieveCoveredByRequirementId carry only the ids
                        // used here.
                        mapping.RequirementId = requirementId;
                        mapping.TestCaseId = testCase.TestCaseId;
                        mappings.Add(mapping);
                    }

                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    return mappings;
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent(METHOD_NAME, exception);
                    Logger.Flush();
                    // This rethrows the original exception unchanged, keeping its stack. The other
                    // endpoints pass theirs through ConvertExceptions instead.
                    throw;
                }
            }
            else
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Branonor.ElsaLix.Web.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
        }

        /// <summary>
        /// Deletes a specific requirement by id
        /// </summary>
        /// <param name="requirement_id">The id of the requirement to be deleted</param>
        public void Requirement_Delete(string project_id, string requirement_id)
        {
            const string METHOD_NAME = className + "Requirement_Delete";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Verify authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int userId = AuthenticatedUserId.Value;
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");

            //Make sure that they are authorized access to this project
            ProjectManager ProjectManager = new ProjectManager();
            if (ProjectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                //Verify that the user is authorized to delete this artifact type
                if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Delete))
                {
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
                }

                try
                {
                    RequirementManager requirementManager = new RequirementManager();

                    //But we need to make sure that the entity passed in really does belong to the project being specified
                    if (requirementManager.RetrieveById2(projectId, requirementId).ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }

                    // Deletion goes through MarkAsDeleted with the acting user id. Concurrency
                    // conflicts are caught below and converted.
                    requirementManager.MarkAsDeleted(userId, projectId, requirementId);
                }
                catch (OptimisticConcurrencyException exception)
                {
                    Logger.LogWarningEvent(METHOD_NAME, exception.Message);
                    throw ConvertExceptions(exception);
                }
                catch (ArtifactNotExistsException)
                {
                    Logger.LogWarningEvent(METHOD_NAME, Resources.Messages.Services_RequirementNotFound);
                    Logger.Flush();
                    throw new WebFaultException<string>(Resources.Messages.Services_RequirementNotFound, HttpStatusCode.NotFound);
                }
            }
            else
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Branonor.ElsaLix.Web.Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }
        }
        #endregion
    }
}
