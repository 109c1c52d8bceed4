using System;
using System.Collections.Generic;
using System.Linq;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Business;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// Implements the IRestService interface and contains all web methods 
    /// related to the 'rest' web service.
    /// </summary>
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Returns one requirement with its custom properties and steps. The caller must be signed
        /// in, be a member of the project and hold View permission on requirements.
        /// </summary>
        public Branonor.ElsaLix.Web.Services.v6_0.DataObjects.RemoteRequirement Requirement_RetrieveById(string project_id, string requirement_id)
        {
            //Log the fact that we're starting the web method
            Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveById");

            //Make sure we're authenticated first
            if (!this.IsAuthenticated)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveById");
                Common.Logger.Flush();
                // A bare 401 with no body. The exit event is logged and flushed first because
                // throwing skips the exit logging at the end of the method.
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid authenticated id, shouldn't be needed due to Authentication
            int? authUserId = this.AuthenticatedUserId;
            if (!authUserId.HasValue)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveById");
                Common.Logger.Flush();
                // Same response as an unauthenticated call, so clients cannot tell the two cases
                // apart.
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Convert the string project id to integer
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Convert the string requirement id to integer
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");

            //Make sure that we're still authorized under that project ID
            Business.ProjectManager projectManager = new Business.ProjectManager();
            // Membership is checked before the per-artifact permission. A caller outside the
            // project gets a message naming the project and never reaches the permission check.
            if (!projectManager.RetrieveForUser(authUserId.Value).Any(p => p.ProjectId == projectId))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveById");
                Common.Logger.Flush();
                // Unlike the bare 401 faults above, this one carries a message body formatted with
                // the requested project ID.
                throw new System.ServiceModel.Web.WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure that we're authorized to view requirements under that project ID
            if (!this.IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.Requirement, DataModel.Project.PermissionEnum.View))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveById");
                Common.Logger.Flush();
                // A member without View permission still gets 401, with a message specific to
                // requirements.
                throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewRequirements, System.Net.HttpStatusCode.Unauthorized);
            }

            //Instantiate the business objects we'll need
            Business.RequirementManager requirementManager = new Business.RequirementManager();
            Business.CustomPropertyManager customPropManager = new Business.CustomPropertyManager();
            Business.TemplateManager templateManager = new Business.TemplateManager();

            // Only a missing artifact is turned into 404 here. Any other exception, including the
            // ItemNotBelongToProject fault, propagates unchanged.
            try
            {
                //First get the template info for the project
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //retrieve the requirement we want
                DataModel.RequirementView requirement = requirementManager.RetrieveById2(projectId, requirementId);
                // This is loaded before the ownership check below, but nothing is returned to the
                // caller unless the requirement's project matches the one in the URL.
                DataModel.ArtifactCustomProperty ArtifactCustomProperty = customPropManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, requirementId, DataModel.Artifact.ArtifactTypeEnum.Requirement, true);

                //Make sure that the returned item actually corresponds to the passed in project
                if (requirement.ProjectId != projectId)
                {
                    //Must be trying something sneaky, don't allow
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Populate the remote requirement
                Branonor.ElsaLix.Web.Services.v6_0.DataObjects.RemoteRequirement remoteRequirement = new DataObjects.RemoteRequirement();
                DataObjects.PopulationFunctions.PopulateRequirement(remoteRequirement, requirement);
                // A requirement with no custom property record is returned with only its standard
                // fields populated.
                if (ArtifactCustomProperty != null)
                {
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteRequirement, ArtifactCustomProperty);
                }

                //Now get the requirement steps
                List<DataModel.RequirementStep> steps = requirementManager.RetrieveSteps(requirementId);
                // Steps is only assigned when at least one step exists. A requirement without
                // steps keeps whatever the new object starts with.
                if (steps.Count > 0)
                {
                    remoteRequirement.Steps = new List<DataObjects.RemoteRequirementStep>();
                    foreach (DataModel.RequirementStep step in steps)
                    {
                        DataObjects.RemoteRequirementStep remoteRequirementStep = new DataObjects.RemoteRequirementStep();
                        DataObjects.PopulationFunctions.PopulateRequirementStep(remoteRequirementStep, step);
                        remoteRequirement.Steps.Add(remoteRequirementStep);
                    }
                }

                //Log the fact that we're exiting the web method
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveById");
                Common.Logger.Flush();
                return remoteRequirement;
            }
            catch (Business.ArtifactNotExistsException)
            {
                // A missing requirement is reported as 404 with a fixed message, so the requested
                // ID is not echoed back.
                Common.Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveById", Resources.Messages.Services_RequirementNotFound);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_RequirementNotFound, System.Net.HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Applies the incoming requirement over the stored one and saves it along with its custom
        /// properties. The requirement ID comes from the body, not the URL, so it must be present.
        /// The caller needs AddEdit permission on requirements.
        /// </summary>
        public void Requirement_Update(string project_id, Branonor.ElsaLix.Web.Services.v6_0.DataObjects.RemoteRequirement remoteRequirement)
        {
            //Log the fact that we're starting the web method
            Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Update");

            // This check runs before authentication. A body without a requirement ID therefore
            // gets an ArgumentMissing fault even from a caller who is not signed in.
            if (!remoteRequirement.RequirementId.HasValue)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Update");
                Common.Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_RequirementIdMissing);
            }

            //Make sure we're authenticated first
            if (!this.IsAuthenticated)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Update");
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid authenticated id, shouldn't be needed due to Authentication
            if (!this.AuthenticatedUserId.HasValue)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Update");
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            // The ID is read once after the null check and reused for the membership check and
            // both saves.
            int userId = this.AuthenticatedUserId.Value;

            //Convert the string project id to integer
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure that we're still authorized under that project ID
            Business.ProjectManager projectManager = new Business.ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Update");
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure that we're authorized to edit requirements under that project ID
            if (!this.IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.Requirement, DataModel.Project.PermissionEnum.AddEdit))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Update");
                Common.Logger.Flush();
                // This is the same AddEdit permission that Requirement_Move requires.
                throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyRequirements, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                //First get the template info for the project
                Business.TemplateManager templateManager = new Business.TemplateManager();
                // The template ID is needed to look up the custom property definitions that apply
                // to this project.
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Instantiate the business objects we'll need
                Business.RequirementManager requirementManager = new Business.RequirementManager();
                Business.CustomPropertyManager customPropManager = new Business.CustomPropertyManager();
                DataModel.Requirement requirement = requirementManager.RetrieveById3(projectId, remoteRequirement.RequirementId.Value);
                // This is fetched before the project ownership check below. If the requirement
                // belongs to another project, the fault is still raised before anything is
                // changed.
                DataModel.ArtifactCustomProperty ArtifactCustomProperty = customPropManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, templateId, remoteRequirement.RequirementId.Value, DataModel.Artifact.ArtifactTypeEnum.Requirement, true);

                //Make sure that the returned item actually corresponds to the passed in project
                if (requirement.ProjectId != projectId)
                {
                    //Must be trying something sneaky, don't allow
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Populate the existing artifact object with data from the new object
                DataObjects.UpdateFunctions.UpdateRequirementData(requirement, remoteRequirement);
                // The requirement entity already holds the new values in memory, but nothing has
                // been saved yet. Throwing here leaves the stored requirement and its custom
                // properties untouched.
                Dictionary<string, string> customPropertyErrors = DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref ArtifactCustomProperty, remoteRequirement, remoteRequirement.ProjectId, DataModel.Artifact.ArtifactTypeEnum.Requirement, remoteRequirement.RequirementId.Value, templateId);
                // A null or empty dictionary means every custom property value was accepted. All
                // errors are reported together in one validation fault, not one at a time.
                if (customPropertyErrors != null && customPropertyErrors.Count > 0)
                {
                    throw CreateValidationException(customPropertyErrors);
                }

                //Now we need to make a clone of the requirement and the custom prop to compare the notifications
                DataModel.Artifact requirementOld = DataModel.ArtifactHelper.Clone(requirement);
                // Both clones are made before the save calls. The notification therefore works
                // from copies that the saves cannot alter.
                DataModel.ArtifactCustomProperty customPropOld = DataModel.CustomPropertyHelper.Clone(ArtifactCustomProperty);

                //Save changes
                requirementManager.Update(userId, projectId, new List<DataModel.Requirement>() { requirement });
                customPropManager.ArtifactCustomProperty_Save(ArtifactCustomProperty, userId);

                //Now send assignment notifications if they are being notified
                try
                {
                    // Sending is wrapped separately because the requirement is already saved at
                    // this point. A failed notification is only logged, and the update still
                    // succeeds for the caller.
                    Business.NotificationManager notificationManager = new Business.NotificationManager();
                    notificationManager.SendNotificationForArtifact(requirementOld, customPropOld);
                }
                catch (Exception exception)
                {
                    Common.Logger.LogErrorEvent("Requirement_Update", exception, "Sending message for Requirement #" + requirement.RequirementId + ".");
                }
            }
            catch (System.Data.OptimisticConcurrencyException exception)
            {
                //We throw an optimistic concurrency exception if the item was changed or deleted
                Common.Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Update", exception.Message);
                // Concurrency failures are returned as 409 Conflict, so clients can tell a stale
                // or vanished record apart from a missing one.
                throw new System.ServiceModel.Web.WebFaultException<string>(exception.Message, System.Net.HttpStatusCode.Conflict);
            }
            catch (Business.ArtifactNotExistsException)
            {
                Common.Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Update", Resources.Messages.Services_RequirementNotFound);
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_RequirementNotFound, System.Net.HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Lists the requirements owned by the signed-in user. No project ID is taken, so the
        /// project membership and permission checks made by the other endpoints are not made here.
        /// </summary>
        public List<Branonor.ElsaLix.Web.Services.v6_0.DataObjects.RemoteRequirement> Requirement_RetrieveForOwner()
        {
            //Log the fact that we're starting the web method
            Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveForOwner");

            //Make sure we're authenticated first
            if (!this.IsAuthenticated)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveForOwner");
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid authenticated id, shouldn't be needed due to Authentication
            int? authUserId = this.AuthenticatedUserId;
            if (!authUserId.HasValue)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveForOwner");
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                //We need to retrieve the requirements for the user (into their default project)
                Business.RequirementManager requirementManager = new Business.RequirementManager();
                // The nullable ID is passed as is. Results are not filtered by project, so they
                // may span every project the requirements belong to.
                List<DataModel.RequirementView> requirementViews = requirementManager.RetrieveByOwnerId(authUserId);

                //We also need to get the list of custom properties
                Business.CustomPropertyManager customPropManager = new Business.CustomPropertyManager();

                //Now convert to remote format
                List<Branonor.ElsaLix.Web.Services.v6_0.DataObjects.RemoteRequirement> remoteRequirements = new List<DataObjects.RemoteRequirement>();
                foreach (DataModel.RequirementView requirementView in requirementViews)
                {
                    //Populate the remote requirement
                    Branonor.ElsaLix.Web.Services.v6_0.DataObjects.RemoteRequirement remoteRequirement = new DataObjects.RemoteRequirement();
                    DataObjects.PopulationFunctions.PopulateRequirement(remoteRequirement, requirementView);
                    // This overload takes the definitions list, unlike the single-item endpoint,
                    // which loads a stored custom property record.
                    int templateId = new Business.TemplateManager().RetrieveForProject(requirementView.ProjectId).ProjectTemplateId;
                    List<DataModel.CustomProperty> customProperties = customPropManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, DataModel.Artifact.ArtifactTypeEnum.Requirement, false, false, false);
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteRequirement, requirementView, customProperties);
                    remoteRequirements.Add(remoteRequirement);
                }

                //Log the fact that we're exiting the web method
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveForOwner");
                Common.Logger.Flush();
                return remoteRequirements;
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveForOwner", exception);
                // Every failure, including a not-found error, goes through ConvertExceptions.
                // Fault codes here therefore come from that mapping, not from explicit catches.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Lists the test cases that cover a requirement. Access is gated on View permission for
        /// test cases, not requirements, because the result is a list of test case IDs.
        /// </summary>
        public List<Branonor.ElsaLix.Web.Services.v6_0.DataObjects.RemoteRequirementTestCaseMapping> Requirement_RetrieveTestCoverage(string project_id, string requirement_id)
        {
            //Log the fact that we're starting the web method
            Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveTestCoverage");

            //Make sure we're authenticated first
            if (!this.IsAuthenticated)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveTestCoverage");
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid authenticated id, shouldn't be needed due to Authentication
            int? authUserId = this.AuthenticatedUserId;
            if (!authUserId.HasValue)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveTestCoverage");
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Convert the string project id to integer
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Convert the string requirement id to integer
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");

            //Make sure that we're still authorized under that project ID
            Business.ProjectManager projectManager = new Business.ProjectManager();
            if (!projectManager.RetrieveForUser(authUserId.Value).Any(p => p.ProjectId == projectId))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveTestCoverage");
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure that we're authorized to view test cases under that project ID
            if (!this.IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.TestCase, DataModel.Project.PermissionEnum.View))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveTestCoverage");
                Common.Logger.Flush();
                // A user who can view requirements but not test cases is refused here.
                throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestCases, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                //Retrieve the list of covering test cases
                Business.TestCaseManager testCaseManager = new Business.TestCaseManager();
                // The requirement is not fetched first, so there is no check that it belongs to
                // the project beyond what the manager applies. An unknown ID may simply give an
                // empty list.
                List<Branonor.ElsaLix.DataModel.TestCase> testCases = testCaseManager.RetrieveCoveredByRequirementId(projectId, requirementId);

                //Now convert to remote format
                List<Branonor.ElsaLix.Web.Services.v6_0.DataObjects.RemoteRequirementTestCaseMapping> remoteMappings = new List<DataObjects.RemoteRequirementTestCaseMapping>();
                foreach (DataModel.TestCase testCase in testCases)
                {
                    DataObjects.RemoteRequirementTestCaseMapping remoteMapping = new DataObjects.RemoteRequirementTestCaseMapping();
                    // The requirement ID comes from the request rather than from the test case, so
                    // every mapping in the result carries the same requirement ID.
                    remoteMapping.RequirementId = requirementId;
                    remoteMapping.TestCaseId = testCase.TestCaseId;
                    remoteMappings.Add(remoteMapping);
                }

                //Log the fact that we're exiting the web method
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveTestCoverage");
                Common.Logger.Flush();
                return remoteMappings;
            }
            catch (Exception exception)
            {
                Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_RetrieveTestCoverage", exception);
                Common.Logger.Flush();
                // A bare throw keeps the original stack trace. The exception reaches the host
                // untranslated after being logged.
                throw;
            }
        }

        /// <summary>
        /// Marks a requirement as deleted. The caller needs Delete permission on requirements.
        /// </summary>
        public void Requirement_Delete(string project_id, string requirement_id)
        {
            //Log the fact that we're starting the web method
            Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Delete");

            //Make sure we're authenticated first
            if (!this.IsAuthenticated)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Delete");
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid authenticated id, shouldn't be needed due to Authentication
            if (!this.AuthenticatedUserId.HasValue)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Delete");
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            // Captured once so the same user ID is used for the membership check and the deletion.
            int userId = this.AuthenticatedUserId.Value;

            //Convert the string project id to integer
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Convert the string requirement id to integer
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");

            //Make sure that we're still authorized under that project ID
            Business.ProjectManager projectManager = new Business.ProjectManager();
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Delete");
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure that we're authorized to delete requirements under that project ID
            if (!this.IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.Requirement, DataModel.Project.PermissionEnum.Delete))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Delete");
                Common.Logger.Flush();
                // The message is a generic one for artifact types, not specific to requirements.
                throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteArtifactType, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                //Instantiate the business objects we'll need
                Business.RequirementManager requirementManager = new Business.RequirementManager();

                //Make sure that the requirement belongs in the project
                DataModel.RequirementView requirement = requirementManager.RetrieveById2(projectId, requirementId);
                // The lookup also serves as an existence check. An unknown ID raises
                // ArtifactNotExistsException, which is answered below with 404.
                if (requirement.ProjectId != projectId)
                {
                    //Must be trying something sneaky, don't allow
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Finally mark it as deleted
                requirementManager.MarkAsDeleted(userId, projectId, requirementId);
            }
            catch (System.Data.OptimisticConcurrencyException exception)
            {
                //We throw an optimistic concurrency exception if the item was changed or deleted
                Common.Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Delete", exception.Message);
                // Here a concurrency failure goes through ConvertExceptions, so its status code
                // comes from that mapping, not from a fixed 409.
                throw ConvertExceptions(exception);
            }
            catch (Business.ArtifactNotExistsException)
            {
                Common.Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Delete", Resources.Messages.Services_RequirementNotFound);
                Common.Logger.Flush();
                // Deleting an ID that does not exist gives 404, not a silent success.
                throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_RequirementNotFound, System.Net.HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Moves a requirement within its project. The destination is optional. A null destination
        /// is passed to the manager unchanged, and the manager decides what it means.
        /// </summary>
        public void Requirement_Move(string project_id, string requirement_id, string destination_requirement_id)
        {
            //Log the fact that we're starting the web method
            Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Move");

            //Make sure we're authenticated first
            if (!this.IsAuthenticated)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Move");
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure we have a valid authenticated id, shouldn't be needed due to Authentication
            if (!this.AuthenticatedUserId.HasValue)
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Move");
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            // Captured once so the same user ID is used for the membership check and the move.
            int userId = this.AuthenticatedUserId.Value;

            //Convert the string project id to integer
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Convert the string requirement id to integer
            int requirementId = RestUtils.ConvertToInt32(requirement_id, "requirement_id");

            //Convert the destination string requirement id to integer
            int? destinationRequirementId = RestUtils.ConvertToInt32Nullable(destination_requirement_id, "destination_requirement_id");

            //Make sure that we're still authorized under that project ID
            Business.ProjectManager projectManager = new Business.ProjectManager();
            // Project membership is checked before either requirement is loaded, so non-members
            // learn nothing about which IDs exist.
            if (!projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Move");
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure that we're authorized to edit requirements under that project ID
            if (!this.IsAuthorized(projectId, DataModel.Artifact.ArtifactTypeEnum.Requirement, DataModel.Project.PermissionEnum.AddEdit))
            {
                Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Move");
                Common.Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyRequirements, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                //Instantiate the business objects we'll need
                Business.RequirementManager requirementManager = new Business.RequirementManager();

                //Make sure that the requirement exists, belongs to project and is allowed to be moved
                DataModel.RequirementView requirement = requirementManager.RetrieveById2(projectId, requirementId);
                // The requirement being moved must belong to the project in the URL. A requirement
                // from another project cannot be pulled in through this call.
                if (requirement.ProjectId != projectId)
                {
                    //Must be trying something sneaky, don't allow
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //If we have a destination requirement, verify that
                if (destinationRequirementId.HasValue)
                {
                    // The destination is checked against the same project. An unknown destination
                    // ID raises ArtifactNotExistsException and is reported with the same
                    // requirement-not-found message as the source.
                    DataModel.RequirementView destinationRequirement = requirementManager.RetrieveById2(projectId, destinationRequirementId.Value);
                    // This check stops a move from placing the requirement under an item from
                    // another project.
                    if (destinationRequirement.ProjectId != projectId)
                    {
                        //Must be trying something sneaky, don't allow
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }
                }

                //Finally move it within the project
                requirementManager.Move(userId, projectId, requirementId, destinationRequirementId);
            }
            catch (Business.ArtifactNotExistsException)
            {
                Common.Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Requirement_Move", Resources.Messages.Services_RequirementNotFound);
                Common.Logger.Flush();
                // Both a missing source and a missing destination end here, so the response does
                // not say which of the two was not found.
                throw new System.ServiceModel.Web.WebFaultException<string>(Resources.Messages.Services_RequirementNotFound, System.Net.HttpStatusCode.NotFound);
            }
        }
    }
}
