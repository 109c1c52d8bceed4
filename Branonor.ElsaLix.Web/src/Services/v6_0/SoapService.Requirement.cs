using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;


namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// The SoapService class holds all the protocol specific service methods
    /// </summary>
    public partial class SoapService
    {
        /// <summary>
        /// Indents a requirement to be a child of the item above it
        /// </summary>
        /// <param name="credentials">The login credentials of the user</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="requirementId">The id of the requirement to indent</param>
        /// <remarks>
        /// Can be used with standard and progressive release projects
        /// </remarks>
        /// <exception cref="FaultException(String)">Occurs when invalid API Key or login/password used, or where the user doesn't have access to the requirement specified</exception>
        public void Requirement_Indent(RemoteCredentials credentials, int projectId, int requirementId)
        {
            //Log entrance
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Indent");

            //Authenticate the sent hash code
            if (!IsAuthenticated(credentials))
            {
                //Log error and exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Indent");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Identify the user
            int userId = credentials.UserId;

            //Verify that the user has authorization to view the current project
            if (!IsAuthorized(credentials, projectId))
            {
                //Log error and exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Indent");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure can edit requirements
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Edit))
            {
                //Log error and exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Indent");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyRequirements);
            }

            // The checks above run before any business object is created. An unauthenticated or
            // unauthorised call therefore never touches the requirement data.
            try
            {
                RequirementManager requirementManager = new RequirementManager();

                //Check to see if the artifact actually exists
                RequirementView requirementView = requirementManager.RetrieveById2(projectId, requirementId);
                // RetrieveById2 is given projectId, but the returned view's own ProjectId is
                // compared again. This rejects a requirement id that exists in another project, so
                // a caller with rights in one project cannot edit items elsewhere by id.
                if (requirementView.ProjectId != projectId)
                {
                    // This fault is thrown inside the try. Only ArtifactNotExistsException is
                    // caught below, so it reaches the client unchanged.
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Call the BL to indent the item
                requirementManager.Indent(userId, projectId, requirementId);
            }
            catch (ArtifactNotExistsException)
            {
                //Log warning.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Indent", "Unable to locate requested requirement");
                // A missing requirement is not reported to the caller. The method logs a warning
                // and returns normally, so the client cannot tell a missing id from a successful
                // indent.
                Logger.Flush();
            }
        }

        /// <summary>
        /// Outdents a requirement to be a child of the parent of the item above it
        /// </summary>
        /// <param name="credentials">The login credentials of the user</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="requirementId">The id of the requirement to outdent</param>
        /// <remarks>
        /// Can be used with standard and progressive release projects
        /// </remarks>
        /// <exception cref="FaultException(String)">Occurs when invalid API Key or login/password used, or where the user doesn't have access to the requirement specified</exception>
        public void Requirement_Outdent(RemoteCredentials credentials, int projectId, int requirementId)
        {
            //Log entrance
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Outdent");

            //Authenticate the sent hash code
            if (!IsAuthenticated(credentials))
            {
                //Log error and exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Outdent");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Identify the user
            int userId = credentials.UserId;

            //Verify that the user has authorization to view the current project
            if (!IsAuthorized(credentials, projectId))
            {
                //Log error and exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Outdent");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure can edit requirements
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Edit))
            {
                //Log error and exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Outdent");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyRequirements);
            }

            try
            {
                RequirementManager requirementManager = new RequirementManager();

                //Check to see if the artifact actually exists
                RequirementView requirementView = requirementManager.RetrieveById2(projectId, requirementId);
                if (requirementView.ProjectId != projectId)
                {
                    // Same project ownership rule as for indent: the view's ProjectId must equal
                    // projectId before the hierarchy is changed.
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Call the BL to outdent the item
                requirementManager.Outdent(userId, projectId, requirementId);
            }
            catch (ArtifactNotExistsException)
            {
                //Log warning
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Outdent", "Unable to locate requested requirement");
                // As with indent, a missing requirement ends the call silently apart from the
                // logged warning.
                Logger.Flush();
            }
        }

        /// <summary>
        /// Moves a requirement to be in the same position as requirement already there
        /// </summary>
        /// <param name="credentials">The login credentials of the user</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="requirementId">The id of the requirement to move</param>
        /// <param name="destinationRequirementId">The id of the requirement whose position it takes</param>
        /// <remarks>
        /// Can be used with standard and progressive release projects
        /// </remarks>
        /// <exception cref="FaultException(String)">Occurs when invalid API Key or login/password used, or where the user doesn't have access to the requirement specified</exception>
        public void Requirement_Move(RemoteCredentials credentials, int projectId, int requirementId, int? destinationRequirementId)
        {
            //Log entrance
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Move");

            //Authenticate the sent hash code
            if (!IsAuthenticated(credentials))
            {
                //Log error and exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Move");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Identify the user
            int userId = credentials.UserId;

            //Verify that the user has authorization to view the current project
            if (!IsAuthorized(credentials, projectId))
            {
                //Log error and exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Move");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure can edit requirements
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Edit))
            {
                //Log error and exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Move");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyRequirements);
            }

            try
            {
                RequirementManager requirementManager = new RequirementManager();

                //Check to see if the artifact actually exists
                RequirementView requirementView = requirementManager.RetrieveById2(projectId, requirementId);
                // The source requirement is validated first. An invalid source fails the call
                // before the destination id is looked up.
                if (requirementView.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Retrieve the destination requirement
                if (destinationRequirementId.HasValue)
                {
                    // This reuses requirementView, so the source view is no longer held after this
                    // point. Only the destination's project is checked from here on.
                    requirementView = requirementManager.RetrieveById2(projectId, destinationRequirementId.Value);
                    // The destination must belong to the same project as the source. Otherwise a
                    // move could place a requirement in another project's hierarchy.
                    if (requirementView.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }
                }

                //Call the BL to move the item
                requirementManager.Move(userId, projectId, requirementId, destinationRequirementId);
            }
            catch (ArtifactNotExistsException)
            {
                //Log warning
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Move", "Unable to locate requested requirement");
                // A missing source or destination requirement is swallowed here. The move simply
                // does not happen and the client receives no fault.
                Logger.Flush();
            }
        }

        #region Requirement-Test/Step Coverage

        /// <summary>
        /// Adds a coverage object to the system
        /// </summary>
        /// <param name="credentials">The login credentials of the user</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteReqTestCaseMapping">The mapping object</param>
        public void Requirement_AddTestCoverage(
            RemoteCredentials credentials,
            int projectId,
            RemoteRequirementTestCaseMapping remoteReqTestCaseMapping)
        {
            //Log entrance
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_AddTestCoverage");

            //Authenticate the sent hash code
            if (!IsAuthenticated(credentials))
            {
                //Log error and exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_AddTestCoverage");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Identify the user
            int userId = credentials.UserId;

            //Verify that the user has authorization to view the current project
            if (!IsAuthorized(credentials, projectId))
            {
                //Log error and exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_AddTestCoverage");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure user has the rights to modify test cases
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Edit))
            {
                //Log error and exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_AddTestCoverage");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
            }

            try
            {
                //Make sure the requirement belongs to the specified project
                RequirementManager requirementManager = new RequirementManager();
                // Only the requirement side of the mapping is checked against the project here.
                // The test case id is passed on as given.
                RequirementView requirementView = requirementManager.RetrieveById2(projectId, remoteReqTestCaseMapping.RequirementId);
                if (requirementView.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Now call the business layer to add the coverage
                TestCaseManager testCaseManager = new TestCaseManager();
                // The business method takes a list of test case ids, so the single id from the
                // mapping is wrapped in a one-item list.
                List<int> testCaseIds = new List<int>();
                testCaseIds.Add(remoteReqTestCaseMapping.TestCaseId);

                // Coverage is added through TestCaseManager, which is why the permission checked
                // above is Edit on test cases rather than on requirements.
                testCaseManager.AddToRequirement(
                   projectId,
                    remoteReqTestCaseMapping.RequirementId,
                    testCaseIds
            );
            }
            catch (EntityConstraintViolationException)
            {
                //Don't return information on failed constraints - treat as success
            }
            catch (Exception exception)
            {
                //Log and then rethrow
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_AddTestCoverage", exception);
                Logger.Flush();
                // A bare throw keeps the original stack trace. The exception is not converted, so
                // business exceptions reach the WCF layer as they are.
                throw;
            }

            //Log exit
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_AddTestCoverage");
            // The exit event is only logged on the success path, including a swallowed constraint
            // violation.
            Logger.Flush();
        }

        /// <summary>
        /// Deletes a requirement/test coverage object
        /// </summary>
        /// <param name="credentials">The login credentials of the user</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteReqTestCaseMapping">The mapping object</param>
        public void Requirement_RemoveTestCoverage(
            RemoteCredentials credentials,
            int projectId,
            RemoteRequirementTestCaseMapping remoteReqTestCaseMapping)
        {
            //Log entrance
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RemoveTestCoverage");

            //Authenticate the sent hash code
            if (!IsAuthenticated(credentials))
            {
                //Log error and exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RemoveTestCoverage");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Identify the user
            int userId = credentials.UserId;

            //Verify that the user has authorization to view the current project
            if (!IsAuthorized(credentials, projectId))
            {
                //Log error and exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RemoveTestCoverage");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure user has the rights to modify test cases
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Edit))
            {
                //Log error and exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RemoveTestCoverage");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
            }

            // Removal needs the same rights as adding: Edit on test cases, plus the requirement
            // must belong to the project.
            try
            {
                //Make sure the requirement belongs to the specified project
                RequirementManager requirementManager = new RequirementManager();
                RequirementView requirementView = requirementManager.RetrieveById2(projectId, remoteReqTestCaseMapping.RequirementId);
                if (requirementView.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Now call the business layer to remove the coverage
                TestCaseManager testCaseManager = new TestCaseManager();
                List<int> testCaseIds = new List<int>();
                testCaseIds.Add(remoteReqTestCaseMapping.TestCaseId);

                // The single test case id is wrapped in a list for the business call. Unlike
                // adding, constraint violations here are not swallowed; they fall into the catch
                // below.
                testCaseManager.RemoveFromRequirement(
                    projectId,
                    remoteReqTestCaseMapping.RequirementId,
                    testCaseIds
                );
            }
            catch (Exception exception)
            {
                //Log and then rethrow
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RemoveTestCoverage", exception);
                Logger.Flush();
                // Rethrown as is, with the stack trace preserved, after the error is logged.
                throw;
            }

            //Log exit
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RemoveTestCoverage");
            Logger.Flush();
        }

        /// <summary>
        /// Retrieves a list of test case coverage objects for specific requirement
        /// </summary>
        /// <param name="credentials">The login credentials of the user</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="requirementId">The requirement to retrieve coverage for</param>
        public List<RemoteRequirementTestCaseMapping> Requirement_RetrieveTestCoverage(
            RemoteCredentials credentials,
                int projectId,
                int requirementId
            )
        {
            //Log entrance
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveTestCoverage");

            //Authenticate the sent hash code
            if (!IsAuthenticated(credentials))
            {
                //Log error and exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveTestCoverage");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Identify the user
            int userId = credentials.UserId;

            //Verify that the user has authorization to view the current project
            if (!IsAuthorized(credentials, projectId))
            {
                //Log error and exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveTestCoverage");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure user has the rights to view test cases
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.BrowseView))
            {
                //Log error and exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveTestCoverage");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
            }

            try
            {
                //Get the info from the BL layer
                TestCaseManager testCaseManager = new TestCaseManager();

                //Populate the output object
                List<RemoteRequirementTestCaseMapping> reqTestCaseMappings = new List<RemoteRequirementTestCaseMapping>();
                // The requirement id is passed straight to the business layer together with
                // projectId. No requirement is fetched in this method, so no
                // ArtifactNotExistsException handling is needed here.
                List<TestCase> coveredBy = testCaseManager.RetrieveCoveredByRequirementId(projectId, requirementId);
                foreach (TestCase coveredTestCase in coveredBy)
                {
                    // Each covering test case becomes one mapping that carries the requested
                    // requirement id. A requirement with no coverage yields an empty list, never
                    // null.
                    RemoteRequirementTestCaseMapping remoteReqTestCaseMapping = new RemoteRequirementTestCaseMapping();
                    remoteReqTestCaseMapping.RequirementId = requirementId;
                    remoteReqTestCaseMapping.TestCaseId = coveredTestCase.TestCaseId;
                    reqTestCaseMappings.Add(remoteReqTestCaseMapping);
                }

                //Log exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveTestCoverage");
                Logger.Flush();
                // The exit event is logged inside the try because the method returns from here.
                // The catch path only logs an error.
                return reqTestCaseMappings;
            }
            catch (Exception exception)
            {
                //Log and then rethrow
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveTestCoverage", exception);
                Logger.Flush();
                throw;
            }
        }
        #endregion Requirement-Test/Step Coverage

        /// <summary>
        /// Retrieves a list of requirements for the current user across all projects
        /// </summary>
        /// <param name="credentials">The login credentials of the user</param>
        public List<RemoteRequirement> Requirement_RetrieveForOwner(RemoteCredentials credentials)
        {
            //Log entrance
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveForOwner");

            //Authenticate the sent credentials
            if (!IsAuthenticated(credentials))
            {
                //Log error and exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveForOwner");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Identify the user
            int userId = credentials.UserId;

            try
            {
                //Get the info from the BL layer
                RequirementManager requirementManager = new RequirementManager();
                // Requirements are selected only by owner across all projects. No project id is
                // supplied, which is why no project-level authorisation check is made before this
                // call.
                List<RequirementView> requirements = requirementManager.RetrieveByOwnerId(userId);

                //Retrieve the list of custom properties for the relevant project artifact type
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // Definitions are fetched per project template, for the template of each
                // requirement's project, since the returned requirements may come from several projects.

                //Populate the output object
                List<RemoteRequirement> remoteRequirements = new List<RemoteRequirement>();
                foreach (RequirementView requirementView in requirements)
                {
                    RemoteRequirement remoteRequirement = new RemoteRequirement();
                    PopulationFunctions.PopulateRequirement(remoteRequirement, requirementView);
                    // The definitions of the requirement's project template are used. Each
                    // view is cast to Artifact so its custom property values can be read against
                    // those definitions.
                    int templateId = new TemplateManager().RetrieveForProject(requirementView.ProjectId).ProjectTemplateId;
                    List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.Requirement, false, false, false);
                    PopulationFunctions.PopulateCustomProperties(remoteRequirement, requirementView, customProperties);

                    remoteRequirements.Add(remoteRequirement);
                }

                //Log exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveForOwner");
                Logger.Flush();
                return remoteRequirements;
            }
            catch (Exception exception)
            {
                //Log and then rethrow
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveForOwner", exception);
                // Unlike the coverage methods, the exception is converted before it leaves the
                // service rather than rethrown as is.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a requirement using its id.
        /// </summary>
        /// <param name="credentials">The login credentials of the user</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="requirementId">The requirement's id</param>
        /// <returns>The requirement if it exists, null otherwise.</returns>
        /// <remarks>
        /// If the requirement does not exist, a null value is returned. An exception will be raised
        /// if the user does not have access to the artifact.
        /// </remarks>
        public RemoteRequirement Requirement_RetrieveById(RemoteCredentials credentials, int projectId, int requirementId)
        {
            //Log entrance
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveById");

            //Authenticate the sent hash code
            if (!IsAuthenticated(credentials))
            {
                //Log error and exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveById");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Identify the user
            int userId = credentials.UserId;

            //Verify that the user has authorization to view the current project
            if (!IsAuthorized(credentials, projectId))
            {
                //Log error and exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveById");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure that the user has the needed permissions
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.BrowseView))
            {
                //Log error and exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveById");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewRequirements);
            }

            try
            {
                //Get the info from the BL layer
                RequirementManager requirementManager = new RequirementManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();

                //We need to use the project-template associated with the project since the artifact may be from a different one
                TemplateManager templateManager = new TemplateManager();
                // The template comes from the requested project, not from the requirement. The
                // custom property row below is therefore read using projectId's template.
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                RequirementView requirementView = requirementManager.RetrieveById2(projectId, requirementId);
                // The custom property row is read before the ownership check. The check still runs
                // before any data is put into the returned object.
                ArtifactCustomProperty artifactCustomPropertyRow = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, requirementId, Artifact.ArtifactTypeEnum.Requirement);

                // A requirement from another project is refused with a fault rather than returned.
                // This fault is not an ArtifactNotExistsException, so it propagates to the client
                // instead of producing null.
                if (requirementView.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }
                RemoteRequirement returnRequirement = new RemoteRequirement();

                //Populate the output object
                PopulationFunctions.PopulateRequirement(returnRequirement, requirementView);
                // A requirement may have no custom property row. In that case the custom property
                // fields stay at their defaults.
                if (artifactCustomPropertyRow != null)
                {
                    PopulationFunctions.PopulateCustomProperties(returnRequirement, artifactCustomPropertyRow);
                }


                //Now lets add in the steps
                List<RequirementStep> steps = requirementManager.RetrieveSteps(requirementId);
                // Steps is only assigned when at least one step exists. A requirement with no
                // steps returns with Steps left unset, not as an empty list.
                if (steps.Count > 0)
                {
                    returnRequirement.Steps = new List<DataObjects.RemoteRequirementStep>();
                    foreach (RequirementStep step in steps)
                    {
                        RemoteRequirementStep remoteStep = new RemoteRequirementStep();
                        PopulationFunctions.PopulateRequirementStep(remoteStep, step);
                        returnRequirement.Steps.Add(remoteStep);
                    }
                }

                //Log exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveById");
                Logger.Flush();
                return returnRequirement;
            }
            catch (ArtifactNotExistsException)
            {
                //Log warning
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_RetrieveById", "Unable to locate requested requirement");
                Logger.Flush();

                // A missing requirement returns null instead of a fault, as documented above.
                // Other exceptions are not caught here and reach the caller directly.
                return null;
            }
        }

        /// <summary>
        /// Retrieves a filtered list of requirements
        /// </summary>
        /// <param name="credentials">The login credentials of the user</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteFilters">The list of filters to restrict items returned</param>
        /// <param name="startingRow">The starting row in the dataset</param>
        /// <param name="numberOfRows">The number of rows returned</param>
        /// <returns>The list of requirements</returns>
        public List<RemoteRequirement> Requirement_Retrieve(RemoteCredentials credentials, int projectId, List<RemoteFilter> remoteFilters, int startingRow, int numberOfRows)
        {
            //Log entrance
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Retrieve");

            //Authenticate the sent hash code
            if (!IsAuthenticated(credentials))
            {
                //Log error and exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Retrieve");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Identify the user
            int userId = credentials.UserId;

            //Verify that the user has authorization to view the current project
            if (!IsAuthorized(credentials, projectId))
            {
                //Log error and exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Retrieve");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure that the user has the needed permissions
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.BrowseView))
            {
                //Log error and exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Retrieve");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewRequirements);
            }

            try
            {
                //We need to use the project-template associated with the project since the artifact may be from a different one
                TemplateManager templateManager = new TemplateManager();
                // The template of the requested project decides which custom property definitions
                // are used for every requirement in the page.
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //Get the info from the BL layer
                Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);
                RequirementManager requirementManager = new RequirementManager();
                // startingRow and numberOfRows are passed through unchanged, so paging depends
                // entirely on the business layer's interpretation of them.
                List<RequirementView> requirements = requirementManager.Retrieve(0, projectId, startingRow, numberOfRows, filters);

                //Retrieve the list of custom properties for the relevant project artifact type
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The definitions are loaded once per call and reused for every row, rather than
                // being looked up for each requirement.
                List<CustomProperty> customPropertyDefinitions = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Requirement);

                //Populate the output object
                List<RemoteRequirement> remoteRequirements = new List<RemoteRequirement>();
                foreach (RequirementView requirementView in requirements)
                {
                    RemoteRequirement remoteRequirement = new RemoteRequirement();
                    PopulationFunctions.PopulateRequirement(remoteRequirement, requirementView);
                    // Custom property values are read from the view cast to Artifact against the
                    // template's definitions. This differs from the single-item retrieval, which
                    // reads a separate custom property row.
                    PopulationFunctions.PopulateCustomProperties(remoteRequirement, requirementView, customPropertyDefinitions);

                    remoteRequirements.Add(remoteRequirement);
                }

                //Log exit
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Retrieve");
                Logger.Flush();
                return remoteRequirements;
            }
            catch (Exception exception)
            {
                //Log and then rethrow
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Retrieve", exception);
                // Any failure, including a bad filter, is logged and then converted before it
                // reaches the client.
                throw ConvertExceptions(exception);
            }
        }
    }
}
