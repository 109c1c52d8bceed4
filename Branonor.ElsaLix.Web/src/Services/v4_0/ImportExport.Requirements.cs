using System;
using System.Collections.Generic;
using System.ServiceModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Utils;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;


namespace Branonor.ElsaLix.Web.Services.v4_0
{
	/// <summary>
	/// Provides methods for managing the artifacts in the system (basic)
	/// Can be invoked through both a SOAP and REST interface
	/// </summary>
	public partial class ImportExport : ServiceBase, IImportExport
	{
		#region Service Methods

        #region RequirementService

        public RemoteRequirement Requirement_Create2(RemoteRequirement remoteRequirement, int? parentRequirementId)
        {
            const string METHOD_NAME = "Requirement_Create2";

            Logger.LogEnteringEvent(THIS + "::" + METHOD_NAME);

            //Make sure that the requirement ID is unfilled (otherwise we'd be editing, not creating)
            if (remoteRequirement.RequirementId.HasValue)
            {
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_RequirementIdNotNull);
            }

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //First extract the userId and projectId
            int authUserId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int authProjectId = AuthorizedProject;

            //Make sure we have permissions to create requirements
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, (int)Requirement.PermissionEnum.Create) == null)
            {
                //See if they are a RSE or not, throw security exception
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateRequirements);
            }

            //Determine the author
            int authorId = authUserId;
            if (remoteRequirement.AuthorId.HasValue)
            {
                authorId = remoteRequirement.AuthorId.Value;
            }

            //Determine the status
            Requirement.RequirementStatusEnum requirementStatusId = Requirement.RequirementStatusEnum.Requested;
            if (remoteRequirement.StatusId.HasValue)
            {
                requirementStatusId = (Requirement.RequirementStatusEnum)remoteRequirement.StatusId.Value;
            }

            //First retrieve the template used by the project.
            TemplateManager templateManager = new TemplateManager();
            ProjectTemplate template = templateManager.RetrieveForProject(authProjectId);
            int templateId = template.ProjectTemplateId;

            //Populate the requirement. Ensure the project is set
            remoteRequirement.ProjectId = authProjectId;

            //Insert the new artifact and retrieve the Id back.
            RequirementManager requirementManager = new RequirementManager();
            //Pass the effort data as well
            //Convert effort to estimation points based on productivity/hours per point
            decimal? estimatedPoints = requirementManager.GetEstimatePointsFromEffort(authProjectId, remoteRequirement.PlannedEffort);

            //Next convert any hardcoded legacy numeric IDs for importance.
            if (remoteRequirement.ImportanceId.HasValue && remoteRequirement.ImportanceId >= 1 && remoteRequirement.ImportanceId <= 4)
            {
                UpdateFunctions.ConvertLegacyStaticIds(templateId, remoteRequirement);
            }

            //Validate the custom properties before adding the requirement
            ArtifactCustomProperty validationCustomProperty = null;
            Dictionary<string, string> preValidationErrors = UpdateFunctions.UpdateCustomPropertyData(ref validationCustomProperty, remoteRequirement, authProjectId, DataModel.Artifact.ArtifactTypeEnum.Requirement, 0, templateId);
            if (preValidationErrors != null && preValidationErrors.Count > 0)
            {
                throw CreateValidationException(preValidationErrors);
            }

            //See if we're creating a child, if so we need to use the special method.
            ArtifactCustomProperty artifactCustomProperty;
            if (parentRequirementId.HasValue)
            {
                remoteRequirement.RequirementId = requirementManager.InsertChild(authUserId, authProjectId, remoteRequirement.ReleaseId, null, parentRequirementId.Value, requirementStatusId, null, authorId, remoteRequirement.OwnerId, remoteRequirement.ImportanceId, remoteRequirement.Name, remoteRequirement.Description, estimatedPoints, authUserId);
            }
            else
            {
                remoteRequirement.RequirementId = requirementManager.Insert(authUserId, authProjectId, remoteRequirement.ReleaseId, null, null, requirementStatusId, null, authorId, remoteRequirement.OwnerId, remoteRequirement.ImportanceId, remoteRequirement.Name, remoteRequirement.Description, estimatedPoints, authUserId, false, true);
            }

            //Then update any custom properties
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            artifactCustomProperty = null;
            Dictionary<string, string> errors = UpdateFunctions.UpdateCustomPropertyData(
                ref artifactCustomProperty,
                remoteRequirement,
                remoteRequirement.ProjectId.Value,
                DataModel.Artifact.ArtifactTypeEnum.Requirement,
                remoteRequirement.RequirementId.Value,
                templateId
                );
            if (errors != null && errors.Count > 0)
            {
                throw CreateValidationException(errors);
            }
            customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, authUserId);

            //Then send a notification if configured to do so.
            requirementManager.SendCreationNotification(remoteRequirement.RequirementId.Value, artifactCustomProperty);

            //Now let's return the added requirement back to the caller
            return remoteRequirement;
        }

        public void Requirement_Indent(int requirementId)
        {
            const string METHOD_NAME = "Requirement_Indent";

            Logger.LogEnteringEvent(THIS + "::" + METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //First extract the userId and projectId
            int authUserId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int authProjectId = AuthorizedProject;

            //Make sure we have permissions to edit requirements
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, (int)Requirement.PermissionEnum.Edit) == null)
            {
                //See if they are a RSE or not, throw security exception
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyRequirements);
            }

            //Next call the business object, and pass the appropriate parameters
            //Now indent the artifact via the business object, if it fails with an artifact-not-found exception just log a warning
            try
            {
                RequirementManager requirementManager = new RequirementManager();
                if (requirementManager.RetrieveById2(authProjectId, requirementId, false).ProjectId != authProjectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                requirementManager.Indent(authUserId, authProjectId, requirementId);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(THIS + "::" + METHOD_NAME, "Unable to locate requested requirement", "Application");
                Logger.Flush();
            }
        }

        public void Requirement_Outdent(int requirementId)
        {
            const string METHOD_NAME = "Requirement_Outdent";

            Logger.LogEnteringEvent(THIS + "::" + METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //First extract the userId and projectId
            int authUserId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int authProjectId = AuthorizedProject;

            //Make sure we have permissions to edit requirements
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, (int)Requirement.PermissionEnum.Edit) == null)
            {
                //See if they are a RSE or not, throw security exception
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyRequirements);
            }

            //Next call the business object, and pass the appropriate parameters
            try
            {
                RequirementManager requirementManager = new RequirementManager();
                if (requirementManager.RetrieveById2(authProjectId, requirementId, false).ProjectId != authProjectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                requirementManager.Outdent(authUserId, authProjectId, requirementId);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(THIS + "::" + METHOD_NAME, "Unable to locate requested requirement", "Application");
                Logger.Flush();
            }
        }

        public void Requirement_Move(int requirementId, int? destinationRequirementId)
        {
            const string METHOD_NAME = "Requirement_Move";

            Logger.LogEnteringEvent(THIS + "::" + METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //First extract the userId and projectId
            int authUserId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int authProjectId = AuthorizedProject;

            //Make sure we have permissions to edit requirements
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, (int)Requirement.PermissionEnum.Edit) == null)
            {
                //See if they are a RSE or not, throw security exception
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyRequirements);
            }

            //Next call the business object, and pass the appropriate parameters
            try
            {
                RequirementManager requirementManager = new RequirementManager();
                if (requirementManager.RetrieveById2(authProjectId, requirementId, false).ProjectId != authProjectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                if (destinationRequirementId.HasValue)
                {
                    if (requirementManager.RetrieveById2(authProjectId, destinationRequirementId.Value, false).ProjectId != authProjectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }
                }
                requirementManager.Move(authUserId, authProjectId, requirementId, destinationRequirementId);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(THIS + "::" + METHOD_NAME, "Unable to locate requested requirement", "Application");
                Logger.Flush();
            }
        }

        public void Requirement_AddTestCoverage(RemoteRequirementTestCaseMapping remoteReqTestCaseMapping)
        {
            const string METHOD_NAME = "Requirement_AddTestCoverage";

            Logger.LogEnteringEvent(THIS + "::" + METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //First extract the userId and projectId
            int authUserId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int authProjectId = AuthorizedProject;

            //Make sure we have permissions to edit test cases
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)TestCase.PermissionEnum.Edit) == null)
            {
                //See if they are a RSE or not, throw security exception
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
            }

            try
            {
                //Next call the business object, and pass the appropriate parameters
                TestCaseManager testcaseManager = new TestCaseManager();
                List<int> listTestCaseIds = new List<int>();
                listTestCaseIds.Add(remoteReqTestCaseMapping.TestCaseId);

                //Make sure the requirement belongs to the current project
                RequirementManager requirementManager = new RequirementManager();
                if (requirementManager.RetrieveById2(authProjectId, remoteReqTestCaseMapping.RequirementId, false).ProjectId != authProjectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                testcaseManager.AddToRequirement(authProjectId, remoteReqTestCaseMapping.RequirementId, listTestCaseIds);
            }
            catch (EntityConstraintViolationException)
            {
                //If this exception was thrown it's OK, the coverage was already added
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(THIS + "::" + METHOD_NAME, exception);
                Logger.Flush();

                throw;
            }

            Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
            Logger.Flush();
        }

        public void Requirement_RemoveTestCoverage(RemoteRequirementTestCaseMapping remoteReqTestCaseMapping)
        {
            const string METHOD_NAME = "Requirement_RemoveTestCoverage";

            Logger.LogEnteringEvent(THIS + "::" + METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //First extract the userId and projectId
            int authUserId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int authProjectId = AuthorizedProject;

            //Make sure we have permissions to edit test cases
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)TestCase.PermissionEnum.Edit) == null)
            {
                //See if they are a RSE or not, throw security exception
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
            }

            try
            {
                //Next call the business object, and pass the appropriate parameters
                TestCaseManager testcaseManager = new TestCaseManager();
                List<int> listTestCaseIds = new List<int>();
                listTestCaseIds.Add(remoteReqTestCaseMapping.TestCaseId);

                //Make sure the requirement belongs to the current project
                RequirementManager requirementManager = new RequirementManager();
                if (requirementManager.RetrieveById2(authProjectId, remoteReqTestCaseMapping.RequirementId, false).ProjectId != authProjectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                testcaseManager.RemoveFromRequirement(authProjectId, remoteReqTestCaseMapping.RequirementId, listTestCaseIds);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(THIS + "::" + METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }

            Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
            Logger.Flush();
        }

        public List<RemoteRequirementTestCaseMapping> Requirement_RetrieveTestCoverage(int requirementId)
        {
            const string METHOD_NAME = "Requirement_RetrieveTestCoverage";

            Logger.LogEnteringEvent(THIS + "::" + METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //First extract the userId and projectId
            int authUserId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int authProjectId = AuthorizedProject;

            //Make sure we have permissions to view test cases
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)TestCase.PermissionEnum.View) == null)
            {
                //See if they are a RSE or not, throw security exception
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
            }

            try
            {
                //Next call the business object, and pass the appropriate parameters
                TestCaseManager testcaseManager = new TestCaseManager();
                List<RemoteRequirementTestCaseMapping> retMapping = new List<RemoteRequirementTestCaseMapping>();
                foreach (TestCase testcase in testcaseManager.RetrieveCoveredByRequirementId(authProjectId, requirementId))
                {
                    RemoteRequirementTestCaseMapping remoteReqTestCaseMapping = new RemoteRequirementTestCaseMapping();
                    remoteReqTestCaseMapping.RequirementId = requirementId;
                    remoteReqTestCaseMapping.TestCaseId = testcase.TestCaseId;
                    retMapping.Add(remoteReqTestCaseMapping);
                }

                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();

                return retMapping;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(THIS + "::" + METHOD_NAME, exception);
                Logger.Flush();
                throw;
            }
        }

        public List<RemoteRequirement> Requirement_RetrieveForOwner()
        {
            const string METHOD_NAME = "Requirement_RetrieveForOwner";

            Logger.LogEnteringEvent(THIS + "::" + METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //First extract the userId
            int authUserId = AuthenticatedUserId;

            try
            {
                List<RequirementView> requirements = new RequirementManager().RetrieveByOwnerId(authUserId, null, null, false, false);

                //Need to also get the list of custom properties since we're dealing with multiple artifacts
                CustomPropertyManager customManager = new CustomPropertyManager();

                //Populate the API data objects
                List<RemoteRequirement> remoteRequirements = new List<RemoteRequirement>();
                foreach (RequirementView requirement in requirements)
                {
                    RemoteRequirement remoteRequirement = new RemoteRequirement();
                    PopulationFunctions.PopulateRequirement(remoteRequirement, requirement);
                    int projectTemplateId = new TemplateManager().RetrieveForProject(requirement.ProjectId).ProjectTemplateId;
                    List<CustomProperty> customProperties = customManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, DataModel.Artifact.ArtifactTypeEnum.Requirement, false, false, false);
                    PopulationFunctions.PopulateCustomProperties(remoteRequirement, requirement, customProperties);
                    remoteRequirements.Add(remoteRequirement);
                }

                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();

                return remoteRequirements;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(THIS + "::" + METHOD_NAME, exception);

                //Convert to FaultException for throwing to client
                throw ConvertExceptions(exception);
            }
        }

        public RemoteRequirement Requirement_RetrieveById(int requirementId)
        {
            const string METHOD_NAME = "Requirement_RetrieveById";

            Logger.LogEnteringEvent(THIS + "::" + METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //First extract the userId and projectId
            int authUserId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int authProjectId = AuthorizedProject;

            //Make sure we have permissions to view requirements
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)Artifact.ArtifactTypeEnum.Requirement, (int)Requirement.PermissionEnum.View) == null)
            {
                //See if they are a RSE or not, throw security exception
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewRequirements);
            }

            //Next call the business object, and pass the appropriate parameters
            RequirementManager requirementManager = new RequirementManager();
            CustomPropertyManager customManager = new CustomPropertyManager();
            try
            {
                //First lets get important information about our project (the templateId)
                TemplateManager projectTemplateManager = new TemplateManager();
                ProjectTemplate projectTemplate = projectTemplateManager.RetrieveForProject(authProjectId);
                int projectTemplateId = projectTemplate.ProjectTemplateId;

                RequirementView requirement = requirementManager.RetrieveById2(authProjectId, requirementId, false);
                ArtifactCustomProperty artifactCustomProperty = customManager.ArtifactCustomProperty_RetrieveByArtifactId(authProjectId, projectTemplateId, requirementId, DataModel.Artifact.ArtifactTypeEnum.Requirement, true, null);

                //See if we don't have permissions to view this artifact
                //This prevents URL manipulation to get specific artifact
                if (requirement.ProjectId != authProjectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                RemoteRequirement remoteRequirement = new RemoteRequirement();
                PopulationFunctions.PopulateRequirement(remoteRequirement, requirement);
                if (artifactCustomProperty != null)
                {
                    PopulationFunctions.PopulateCustomProperties(remoteRequirement, artifactCustomProperty);
                }
                Logger.LogExitingEvent(THIS + "::" + METHOD_NAME);
                Logger.Flush();

                return remoteRequirement;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent(THIS + "::" + METHOD_NAME, "Unable to locate requested requirement", "Application");
                Logger.Flush();
                return null;
            }
        }
        #endregion
        #endregion

    }
}
