using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services;
using System.Web.Services.Protocols;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Utils;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Artifact = Branonor.ElsaLix.DataModel.Artifact;
using Requirement = Branonor.ElsaLix.DataModel.Requirement;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// This service provides the Import/Export methods for adding artifacts to releases and sets.
    /// </summary>
    public partial class ImportExport : ServiceBase, IImportExport
    {
        #region Releases

        /// <summary>
        /// Adds a test case mapping to a release/iteration, either through direct or indirect association
        /// </summary>
        /// <param name="remoteReleaseTestCaseMapping">The test case mapping to add</param>
        public void Release_AddTestMapping(RemoteReleaseTestCaseMapping remoteReleaseTestCaseMapping)
        {
            // Every early fault path logs the exit and flushes before throwing, so the log stays
            // paired even when the call fails.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_AddTestMapping");

            //Make sure we're authenticated and connected to a project
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_AddTestMapping");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_AddTestMapping");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the appropriate permissions are assigned to the user for the TestCase artifact type
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestCase, 2) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_AddTestMapping");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
            }

            //Now call the business logic to add the mapping - do not throw exception if
            //the mapping already exists
            try
            {
                // AddToRelease takes a list, so the single test case is wrapped in a one-element
                // list.
                TestCaseManager manager = new TestCaseManager();
                List<int> testCasesIds = new List<int>();
                testCasesIds.Add(remoteReleaseTestCaseMapping.TestCaseId);
                // If the mapping already exists, the EntityConstraintViolationException below is
                // swallowed, so repeating the call does not raise an error.
                manager.AddToRelease(projectId, remoteReleaseTestCaseMapping.ReleaseId, testCasesIds);
            }
            catch (EntityConstraintViolationException)
            {
                //Do Nothing
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_AddTestMapping", exception);
                Logger.Flush();
                throw;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_AddTestMapping");
            Logger.Flush();
        }

        /// <summary>
        /// Adds test case mapping(S) to release/iteration(s), either through direct or indirect associations
        /// </summary>
        /// <param name="remoteReleaseTestCaseMappings">The test case mappings to be added</param>
        public void Release_AddTestMapping2(RemoteReleaseTestCaseMapping[] remoteReleaseTestCaseMappings)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_AddTestMapping2");

            //Make sure we're authenticated and connected to a project
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_AddTestMapping2");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_AddTestMapping2");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the appropriate permissions are assigned to the user for the TestCase artifact type
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestCase, 2) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_AddTestMapping2");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
            }

            //Now call the business logic to add the mapping(s) - do not throw exception if
            //the mapping already exists
            try
            {
                TestCaseManager manager = new TestCaseManager();

                //First we need to extract the Release Ids in the list
                List<int> releaseIds = new List<int>();
                // This collects each distinct ReleaseId once, in order of first appearance. For
                // example, mappings (R1,T1), (R2,T2), (R1,T3) give releases [R1, R2].
                foreach (RemoteReleaseTestCaseMapping remoteReleaseTestCaseMapping in remoteReleaseTestCaseMappings)
                {
                    if (!releaseIds.Contains(remoteReleaseTestCaseMapping.ReleaseId))
                    {
                        releaseIds.Add(remoteReleaseTestCaseMapping.ReleaseId);
                    }
                }

                //Then go through each unique release in the list and add the test cases relevant to it
                foreach (int releaseId in releaseIds)
                {
                    //Now get the list of ids of test cases in the array relevant to this release
                    List<int> testCaseIds = new List<int>();
                    // For the example above, R1 gets test cases [T1, T3] and R2 gets [T2].
                    // Duplicate pairs in the input stay duplicated in the list.
                    foreach (RemoteReleaseTestCaseMapping remoteReleaseTestCaseMapping in remoteReleaseTestCaseMappings)
                    {
                        if (remoteReleaseTestCaseMapping.ReleaseId == releaseId)
                        {
                            testCaseIds.Add(remoteReleaseTestCaseMapping.TestCaseId);
                        }
                    }
                    // There is one AddToRelease call per release. An
                    // EntityConstraintViolationException from one call is ignored and the loop
                    // goes on to the next release. An empty array makes no calls.
                    // A null array throws inside the try, so it is logged and rethrown.
                    try
                    {
                        manager.AddToRelease(projectId, releaseId, testCaseIds);
                    }
                    catch (EntityConstraintViolationException)
                    {
                        //Do Nothing
                    }
                }
            }
            catch (EntityConstraintViolationException)
            {
                //Do Nothing
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_AddTestMapping2", exception);
                Logger.Flush();
                throw;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_AddTestMapping2");
            Logger.Flush();
        }

        /// <summary>
        /// Removes any associations between a specified test case and release
        /// </summary>
        /// <param name="remoteReleaseTestCaseMapping">The test case/release to remove</param>
        public void Release_RemoveTestMapping(RemoteReleaseTestCaseMapping remoteReleaseTestCaseMapping)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_RemoveTestMapping");

            //Make sure we're authenticated and connected to a project
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_RemoveTestMapping");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_RemoveTestMapping");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the appropriate permissions are assigned to the user for the TestCase artifact type
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestCase, 2) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_RemoveTestMapping");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
            }

            //Now call the business logic to remove the mapping
            try
            {
                TestCaseManager manager = new TestCaseManager();
                List<int> testCasesIds = new List<int>();
                testCasesIds.Add(remoteReleaseTestCaseMapping.TestCaseId);
                // Unlike the add methods, removal swallows no business exception. Every failure is
                // logged and rethrown.
                manager.RemoveFromRelease(projectId, remoteReleaseTestCaseMapping.ReleaseId, testCasesIds);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_RemoveTestMapping", exception);
                Logger.Flush();
                throw;
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_RemoveTestMapping");
            Logger.Flush();
        }

        /// <summary>
        /// Creates a new release artifact (and optionally inserts the new release into a parent release hierarchy)
        /// </summary>
        /// <param name="remoteRelease">The release to create (references any built-in and custom properties)</param>
        /// <param name="parentReleaseId">The optional ID of the parent release</param>
        public RemoteRelease Release_Create(RemoteRelease remoteRelease, int? parentReleaseId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_Create");

            //Make sure the release id is null
            if (remoteRelease.ReleaseId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_Create");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_ReleaseIdNotNull);
            }

            //Make sure we're authenticated and connected to a project
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_Create");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_Create");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the appropriate permissions are assigned to the user for the Release artifact type
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Release, 1) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_Create");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateReleases);
            }

            //Set the project id explicitly
            remoteRelease.ProjectId = projectId;

            //Save the release
            try
            {
                //Get the project template id
                TemplateManager templateManager = new TemplateManager();
                int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                int creatorId = userId;
                if (remoteRelease.CreatorId.HasValue)
                {
                    //Set the creator, if we have an override
                    creatorId = remoteRelease.CreatorId.Value;
                }

                //Validate the custom properties before adding the release
                ArtifactCustomProperty validationCustomProperty = null;
                Dictionary<string, string> preValidationErrors = UpdateFunctions.UpdateCustomPropertyData(ref validationCustomProperty, remoteRelease, projectId, DataModel.Artifact.ArtifactTypeEnum.Release, 0, projectTemplateId);
                if (preValidationErrors != null && preValidationErrors.Count > 0)
                {
                    throw CreateValidationException(preValidationErrors);
                }
                ReleaseManager releaseManager = new ReleaseManager();
                if (parentReleaseId.HasValue)
                {
                    //First we need to get the parent 'release' object so we can find the last child
                    ReleaseView parentRelease = releaseManager.RetrieveById2(projectId, parentReleaseId.Value);
                    if (parentRelease == null)
                    {
                        // This fault is thrown inside the try block, so it is logged as an error
                        // and rethrown by the catch below.
                        throw CreateFault("ArtifactNotFound", Resources.Messages.Services_ReleaseNotFound);
                    }
                    // The children are looked up by the parent's IndentLevel. The new release's
                    // position is derived from the last entry of this list.
                    List<ReleaseView> children = releaseManager.RetrieveChildren(0, projectId, parentRelease.IndentLevel);

                    //Decide whether to insert after the last child or as the first-child
                    if (children.Count > 0)
                    {
                        //Insert after the last child
                        string insertIndentLevel = children[children.Count - 1].IndentLevel;
                        // Incrementing the last child's indent level gives the slot just after it,
                        // so the new release becomes the parent's last child.
                        insertIndentLevel = HierarchicalList.IncrementIndentLevel(insertIndentLevel);
                        remoteRelease.ReleaseId = releaseManager.Insert(userId, projectId, creatorId, remoteRelease.Name, remoteRelease.Description, remoteRelease.VersionNumber, insertIndentLevel, remoteRelease.Active ? DataModel.Release.ReleaseStatusEnum.InProgress : DataModel.Release.ReleaseStatusEnum.Completed, remoteRelease.Iteration ? DataModel.Release.ReleaseTypeEnum.Iteration : DataModel.Release.ReleaseTypeEnum.Release, remoteRelease.StartDate, remoteRelease.EndDate, remoteRelease.ResourceCount, remoteRelease.DaysNonWorking, null, true);
                    }
                    else
                    {
                        //Paste it as the first-child of the parent release
                        string insertIndentLevel = HierarchicalList.IncrementIndentLevel(parentRelease.IndentLevel);
                        // With no existing children, the release is inserted at the parent's
                        // incremented level, which is the slot right after the parent. The Indent
                        // call below then makes it a child; without that call it would stay a
                        // sibling of the parent.
                        remoteRelease.ReleaseId = releaseManager.Insert(userId, projectId, creatorId, remoteRelease.Name, remoteRelease.Description, remoteRelease.VersionNumber, insertIndentLevel, remoteRelease.Active ? DataModel.Release.ReleaseStatusEnum.InProgress : DataModel.Release.ReleaseStatusEnum.Completed, remoteRelease.Iteration ? DataModel.Release.ReleaseTypeEnum.Iteration : DataModel.Release.ReleaseTypeEnum.Release, remoteRelease.StartDate, remoteRelease.EndDate, remoteRelease.ResourceCount, remoteRelease.DaysNonWorking, null, true);

                        //Now indent it to a child of the parent
                        releaseManager.Indent(userId, projectId, remoteRelease.ReleaseId.Value);
                    }
                }
                else
                {
                    //Save release as a top-level release
                    remoteRelease.ReleaseId = releaseManager.Insert(userId, projectId, creatorId, remoteRelease.Name, remoteRelease.Description, remoteRelease.VersionNumber, null, remoteRelease.Active ? DataModel.Release.ReleaseStatusEnum.InProgress : DataModel.Release.ReleaseStatusEnum.Completed, remoteRelease.Iteration ? DataModel.Release.ReleaseTypeEnum.Iteration : DataModel.Release.ReleaseTypeEnum.Release, remoteRelease.StartDate, remoteRelease.EndDate, remoteRelease.ResourceCount, remoteRelease.DaysNonWorking, null, true, true);
                }

                //Custom properties
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                ArtifactCustomProperty artifactCustomProperty = null;
                // Custom properties need the new ReleaseId, so they are saved after the insert;
                // their values were already checked before it.
                Dictionary<string, string> fieldErrors = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteRelease, remoteRelease.ProjectId.Value, DataModel.Artifact.ArtifactTypeEnum.Release, remoteRelease.ReleaseId.Value, projectTemplateId);
                if (fieldErrors != null && fieldErrors.Count > 0)
                {
                    //Throw exception
                    throw CreateValidationException(fieldErrors);
                }
                // The save runs only when UpdateCustomPropertyData reports no field errors.
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

                return remoteRelease;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_Create", exception);
                Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Retrieves the list of comments for a specified release
        /// </summary>
        /// <param name="ReleaseId">Release we want to retrieve comments for</param>
        /// <returns>List of comments</returns>
        public List<RemoteComment> Release_RetrieveComments(int ReleaseId)
        {
            //Initialize our list
            List<RemoteComment> remoteComments = new List<RemoteComment>();

            // An ID of zero or less returns an empty list without calling commentRetrieve, so the
            // caller never receives null.
            if (ReleaseId > 0)
            {
                remoteComments = this.commentRetrieve(ReleaseId, Artifact.ArtifactTypeEnum.Release);
            }

            return remoteComments;
        }

        /// <summary>
        /// Retrieves the test mapping(s) for a release/iteration
        /// </summary>
        /// <param name="releaseId">The release/iteration id</param>
        public List<RemoteReleaseTestCaseMapping> Release_RetrieveTestMapping(int releaseId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_RetrieveTestMapping");

            //Make sure we're authenticated and connected to a project
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_RetrieveTestMapping");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_RetrieveTestMapping");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the appropriate permissions are assigned to the user for the Test Case artifact type
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestCase, 4) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_RetrieveTestMapping");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
            }

            //Now we need to retrieve the mapping list
            try
            {
                TestCaseManager manager = new TestCaseManager();
                List<RemoteReleaseTestCaseMapping> remoteReleaseTestMappings = new List<RemoteReleaseTestCaseMapping>();
                // Each returned mapping carries only the requested releaseId and the test case's
                // ID. If nothing is mapped, the result is an empty list.
                foreach (TestCase testCase in manager.RetrieveMappedByReleaseId(projectId, releaseId))
                {
                    RemoteReleaseTestCaseMapping remoteReleaseTestMapping = new RemoteReleaseTestCaseMapping();
                    remoteReleaseTestMapping.ReleaseId = releaseId;
                    remoteReleaseTestMapping.TestCaseId = testCase.TestCaseId;
                    remoteReleaseTestMappings.Add(remoteReleaseTestMapping);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_RetrieveTestMapping");
                Logger.Flush();
                return remoteReleaseTestMappings;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Release_RetrieveTestMapping", exception);
                Logger.Flush();
                throw;
            }
        }
        /// <summary>
        /// Adds a new comment to a specified release
        /// </summary>
        /// <param name="remoteComment">The comment to create</param>
        /// <returns>Created comment with updated ID field</returns>
        public RemoteComment Release_CreateComment(RemoteComment remoteComment)
        {
            // Comment creation is handed to the shared helper with the Release artifact type. Any
            // checks happen there.
            return this.createComment(remoteComment, Artifact.ArtifactTypeEnum.Release);
        }

        /// <summary>
        /// Counts the number of requirements in the currently selected project
        /// </summary>
        /// <param name="remoteFilters">Optional list of filters to only count particular requirements</param>
        /// <returns>Number of requirements stored</returns> 
        public long Requirement_Count(List<RemoteFilter> remoteFilters)
        {
            //Make sure we're authenticated and connected to a project
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Requirement_Count");
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Requirement_Count");
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Requirement_Count");
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Make sure the appropriate permissions are assigned to the user for the Requirement artifact type
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Requirement, 4) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Requirement_Count");
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewIncidents);
            }

            //First construct the hashtable of the filters
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Now call the actual requirement manager count method
            RequirementManager requirementManager = new RequirementManager();
            // The count is a long and covers all requirements in the connected project that match
            // the filters.
            long numRows = requirementManager.Count(-1, projectId, filters);
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Requirement_Count");
            return numRows;
        }
        #endregion

        #region Requirements

        /// <summary>
        /// Creates a new requirement artifact
        /// </summary>
        /// <param name="remoteRequirement">The requirement to create (references any built-in and custom properties)</param>
        /// <param name="indentPosition">the indent position from the original location in the list.  +2, +1, -1, -2 etc.</param>
        /// <returns>New requirement</returns>
        public RemoteRequirement Requirement_Create1(RemoteRequirement remoteRequirement, int indentPosition)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Requirement_Create1");

            //Make sure the requirement id is null
            if (remoteRequirement.RequirementId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Requirement_Create1");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_RequirementIdNotNull);
            }

            //Make sure we're authenticated and connected to a project
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Requirement_Create1");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Requirement_Create1");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Get the project-template
            TemplateManager templateManager = new TemplateManager();
            int projectTemplateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

            //Make sure the appropriate permissions are assigned to the user for the Requirement artifact type
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.Requirement, 1) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::Requirement_Create1");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateRequirements);
            }

            //Set the author to the userid, if we're not overriding this
            int authorId = userId;
            // An AuthorId from the client overrides the calling user as author. userId is still
            // passed as the acting user.
            if (remoteRequirement.AuthorId.HasValue)
            {
                authorId = remoteRequirement.AuthorId.Value;
            }

            //Assume the status of requested if not explicitly set
            Requirement.RequirementStatusEnum statusId = Requirement.RequirementStatusEnum.Requested;
            if (remoteRequirement.StatusId.HasValue)
            {
                // The status ID is cast straight to the enum, so any integer the client sends is
                // passed on as given. Without a status, the requirement defaults to Requested.
                statusId = (Requirement.RequirementStatusEnum)remoteRequirement.StatusId.Value;
            }

            //Set the project id explicitly
            remoteRequirement.ProjectId = projectId;

            //Save it
            RequirementManager requirementManager = new RequirementManager();
            // Estimate points are derived from PlannedEffort for this project before the insert,
            // and only the points are passed to Insert.
            decimal? estimatePoints = requirementManager.GetEstimatePointsFromEffort(projectId, remoteRequirement.PlannedEffort);

            //Process any importance/priority fields, converting if necessary from legacy enum ID's to
            //the new explicit values.
            if (remoteRequirement.ImportanceId >= 1 && remoteRequirement.ImportanceId <= 4)
            {
                UpdateFunctions.ConvertLegacyStaticIds(projectTemplateId, remoteRequirement);
            }

            //Validate the custom properties before adding the requirement
            ArtifactCustomProperty validationCustomProperty = null;
            Dictionary<string, string> preValidationErrors = UpdateFunctions.UpdateCustomPropertyData(ref validationCustomProperty, remoteRequirement, projectId, DataModel.Artifact.ArtifactTypeEnum.Requirement, 0, projectTemplateId);
            if (preValidationErrors != null && preValidationErrors.Count > 0)
            {
                throw CreateValidationException(preValidationErrors);
            }

            remoteRequirement.RequirementId = requirementManager.Insert(userId, projectId, remoteRequirement.ReleaseId, null, null, statusId, null, authorId, remoteRequirement.OwnerId, remoteRequirement.ImportanceId, remoteRequirement.Name, remoteRequirement.Description, estimatePoints, userId);

            // Each step moves the requirement one level relative to where Insert placed it. For
            // example, +2 makes two Indent calls, -1 makes one Outdent call, and 0 leaves it in
            // place.
            if (indentPosition > 0)
            {
                for (int i = 0; i < indentPosition; i++)
                {
                    requirementManager.Indent(userId, projectId, remoteRequirement.RequirementId.Value);
                }
            }
            if (indentPosition < 0)
            {
                // The counter runs down from 0 until it reaches indentPosition, so -2 runs the
                // loop for i = 0 and i = -1, two Outdent calls in all.
                for (int i = 0; i > indentPosition; i--)
                {
                    requirementManager.Outdent(userId, projectId, remoteRequirement.RequirementId.Value);
                }
            }

            //Custom properties
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            ArtifactCustomProperty artifactCustomProperty = null;
            Dictionary<string, string> fieldErrors = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteRequirement, remoteRequirement.ProjectId.Value, DataModel.Artifact.ArtifactTypeEnum.Requirement, remoteRequirement.RequirementId.Value, projectTemplateId);
            if (fieldErrors != null && fieldErrors.Count > 0) //Display and throw exception
            {
                throw CreateValidationException(fieldErrors);
            }
            customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

            //Send a notification
            requirementManager.SendCreationNotification(remoteRequirement.RequirementId.Value, artifactCustomProperty);

            // The returned object is the client's input, now carrying the new RequirementId and
            // the connected ProjectId.
            return remoteRequirement;
        }
        #endregion
    }
}
