using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// Contains the methods that make up the SpiraTeam SOAP Web Service
    /// </summary>
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        #region Release Methods
        /// <summary>
        /// Links a set of test cases to a release. 
        /// </summary>
        /// <param name="credentials">Instance containing the login credentials of the user</param>
        /// <param name="projectId">The id of the project being linked</param>
        /// <param name="remoteReleaseTestCaseMappings">Array of release test case mappings</param>
        public void Release_AddTestMapping2(RemoteCredentials credentials, int projectId, RemoteReleaseTestCaseMapping[] remoteReleaseTestCaseMappings)
        {
            // Every exit path logs exiting and flushes, so each fault below repeats the log pair
            // before throwing.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_AddTestMapping2");

            //Make sure we are authenticated
            if (!this.IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_AddTestMapping2");
                Logger.Flush();

                //We need to throw a fault
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Get the user id
            int userId = credentials.UserId;

            //Make sure we are authorized to view this service and project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_AddTestMapping2");
                Logger.Flush();

                //We need to throw a fault
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we are authorized for this method - "Test Case" level permission.
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_AddTestMapping2");
                Logger.Flush();

                //We need to throw a fault
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
            }

            // The user id read above is not used in this method. Only the project and permission
            // checks gate the call.
            try
            {
                //Instatiate business class
                TestCaseManager testCaseManager = new TestCaseManager();

                //Build a unique list of release ids and add them, too, reduces trips to DB
                List<int> releaseIds = new List<int>();
                // Collects each distinct release id in first-seen order. A null mappings array
                // throws here and is logged and rethrown by the general handler. An empty array
                // makes no business calls.
                foreach(RemoteReleaseTestCaseMapping mappingRecord in remoteReleaseTestCaseMappings)
                {
                    // List.Contains is a linear scan, so this dedupe is quadratic in the number of
                    // mappings. It is fine for small batches.
                    if (!releaseIds.Contains(mappingRecord.ReleaseId))
                    {
                        releaseIds.Add(mappingRecord.ReleaseId);
                    }
                }
                //Go through each release and add the test cases mapped to that particular release
                foreach (int releaseId in releaseIds)
                {
                    //Now, build a list of the mapped tests for this release.
                    List<int> testCaseIds = new List<int>();
                    // Rescans the whole input once per distinct release. For example, 3 releases
                    // and 100 mappings give 300 comparisons. Test case ids are not deduplicated,
                    // so a repeated pair is passed twice.
                    foreach (RemoteReleaseTestCaseMapping mappingRecord in remoteReleaseTestCaseMappings)
                    {
                        if (mappingRecord.ReleaseId == releaseId)
                        {
                            // Only the test case id is gathered. The release id is supplied once
                            // per AddToRelease call.
                            testCaseIds.Add(mappingRecord.TestCaseId);
                        }
                    }
                    //Configuration with the list of tests mapped to this release.
                    try
                    {
                        testCaseManager.AddToRelease(projectId, releaseId, testCaseIds);
                    }
                    catch (EntityConstraintViolationException)
                    {
                        //Ignore this. Test Cases are just added if not already added.
                    }
                }
            }
            catch (EntityConstraintViolationException)
            {
                //Ignore this. Test Cases are just added if not already added.
            }
            catch (Exception exception)
            {
                // The exception is logged before the rethrow, so the caller still sees the
                // original fault or exception.
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_AddTestMapping2", exception);
                Logger.Flush();

                //Rethrow
                throw;
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_AddTestMapping2");
            Logger.Flush();
        }

        /// <summary>
        /// Removes the test case to release mapping
        /// </summary>
        /// <param name="credentials">Instance containing the login credentials of the user</param>
        /// <param name="projectId">The id of the project being linked</param>
        /// <param name="remoteReleaseTestCaseMapping">The mapping object to remove</param>
        public void Release_RemoveTestMapping(RemoteCredentials credentials, int projectId, RemoteReleaseTestCaseMapping remoteReleaseTestCaseMapping)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_RemoveTestMapping");

            //Make sure we are authenticated
            if (!this.IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_RemoveTestMapping");
                Logger.Flush();

                //We need to throw a fault
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Get the user id
            int userId = credentials.UserId;

            //Make sure we are authorized to view this service and project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_RemoveTestMapping");
                Logger.Flush();

                //We need to throw a fault
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we are authorized for this method - "Test Case" level permission.
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_RemoveTestMapping");
                Logger.Flush();

                //We need to throw a fault
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
            }

            // The user id read above is not used here. Removal relies only on the Modify
            // permission for test cases.
            try
            {
                //Instantiate business class
                TestCaseManager testCaseManager = new TestCaseManager();

                //Add the single test case to list, as needed by the BLL call.
                List<int> testCaseIds = new List<int>();
                // The business call takes a list, so the single mapping is wrapped in a
                // one-element list. A null mapping throws here and goes to the handler below.
                testCaseIds.Add(remoteReleaseTestCaseMapping.TestCaseId);

                // The project id comes from the argument, not from the mapping object.
                testCaseManager.RemoveFromRelease(projectId, remoteReleaseTestCaseMapping.ReleaseId, testCaseIds);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_RemoveTestMapping", exception);
                Logger.Flush();

                //Rethrow
                throw;
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_RemoveTestMapping");
            Logger.Flush();
        }

        /// <summary>
        /// Creates a new release
        /// </summary>
        /// <param name="credentials">Instance object for security authentication purposes</param>
        /// <param name="release">The release object to be assigned new values</param>
        /// <param name="parentReleaseId">The optional id of the parent release</param>
        /// <returns>The new release we created</returns>
        public RemoteRelease Release_Create(RemoteCredentials credentials, RemoteRelease remoteRelease, int? parentReleaseId)
        {
            // The primary key check runs before authentication, so a create request carrying an id
            // is rejected even for an anonymous caller.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Create");

            //Make sure that the release doesn't have a primary key
            if (remoteRelease.ReleaseId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Create");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_ReleaseIdNotNull);
            }

            //Make sure we are authenticated
            if (!this.IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Create");
                Logger.Flush();

                //We need to throw a fault
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Get the user id
            int userId = credentials.UserId;

            //Make sure we are authorized to view this service and project
            int projectId = remoteRelease.ProjectId;
            // The project is taken from the release object itself. Permission is therefore checked
            // against the project the release will be written to.
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Create");
                Logger.Flush();

                //We need to throw a fault
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we are authorized for this particular method
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Create");
                Logger.Flush();

                //We need to throw a fault
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateReleases);
            }

            //Save the project id to local variable
            remoteRelease.ProjectId = projectId;

            // Everything from here is inside the try. Faults raised below, such as a missing
            // parent or validation errors, are logged and then rethrown.
            try
            {
                //Get the project's template id
                int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                // The owner defaults to the calling user. The creator id from the request
                // overrides it when given.
                int releaseOwnerId = userId;
                if (remoteRelease.CreatorId.HasValue)
                {
                    releaseOwnerId = remoteRelease.CreatorId.Value;
                }

                //Validate the custom properties before adding the release
                ArtifactCustomProperty validationCustomProperty = null;
                Dictionary<string, string> preValidationErrors = UpdateFunctions.UpdateCustomPropertyData(ref validationCustomProperty, remoteRelease, projectId, Artifact.ArtifactTypeEnum.Release, 0, projectTemplateId);
                if (preValidationErrors != null && preValidationErrors.Count > 0)
                {
                    throw CreateValidationException(preValidationErrors);
                }

                ReleaseManager releaseManager = new ReleaseManager();
                // With no parent, the release is inserted with a null indent level and left to the
                // business layer's default placement.
                if (parentReleaseId.HasValue)
                {
                    //They want to indent at a specified level
                    //Get the parent release row
                    ReleaseView parentRelease = releaseManager.RetrieveById2(projectId, parentReleaseId.Value, false);
                    // A parent id that does not resolve in this project raises a not-found fault,
                    // and nothing is inserted.
                    if (parentRelease == null)
                    {
                        throw CreateFault("ArtifactNotFound", Resources.Messages.Services_ReleaseNotFound);
                    }

                    //Retrieve the list of children to get the indent level
                    List<ReleaseView> children = releaseManager.RetrieveChildren(0, projectId, parentRelease.IndentLevel, false, false);
                    // With existing children, the new release takes the indent just after the last
                    // child. The last child's level is incremented, so the release lands as the
                    // parent's final child.
                    if (children.Count > 0)
                    {
                        //Get the indent level for the last child
                        string lastChildIndentLevel = children[children.Count - 1].IndentLevel;

                        //Increment this by one and use that as the new indent level
                        lastChildIndentLevel = HierarchicalList.IncrementIndentLevel(lastChildIndentLevel);
                        // The status and type ids are cast straight to the enums without a range
                        // check here.
                        remoteRelease.ReleaseId = releaseManager.Insert(userId, projectId, releaseOwnerId, remoteRelease.Name, remoteRelease.Description, remoteRelease.VersionNumber, lastChildIndentLevel, (Release.ReleaseStatusEnum)remoteRelease.ReleaseStatusId, (Release.ReleaseTypeEnum)remoteRelease.ReleaseTypeId, remoteRelease.StartDate, remoteRelease.EndDate, remoteRelease.ResourceCount, remoteRelease.DaysNonWorking, remoteRelease.OwnerId);
                    }
                    else
                    {
                        //Increment this by one and use that as the new indent level
                        string parentIndentLevel = HierarchicalList.IncrementIndentLevel(parentRelease.IndentLevel);

                        // With no children, the release is first placed just after the parent at
                        // the parent's own depth. The Indent call then pushes it one level down,
                        // making it the parent's first child.
                        remoteRelease.ReleaseId = releaseManager.Insert(userId, projectId, releaseOwnerId, remoteRelease.Name, remoteRelease.Description, remoteRelease.VersionNumber, parentIndentLevel, (Release.ReleaseStatusEnum)remoteRelease.ReleaseStatusId, (Release.ReleaseTypeEnum)remoteRelease.ReleaseTypeId, remoteRelease.StartDate, remoteRelease.EndDate, remoteRelease.ResourceCount, remoteRelease.DaysNonWorking, remoteRelease.OwnerId);
                        // Indent must follow the insert because it needs the new release id.
                        releaseManager.Indent(userId, projectId, remoteRelease.ReleaseId.Value);
                    }
                }
                else
                {
                    remoteRelease.ReleaseId = releaseManager.Insert(userId, projectId, releaseOwnerId, remoteRelease.Name, remoteRelease.Description, remoteRelease.VersionNumber, null, (Release.ReleaseStatusEnum)remoteRelease.ReleaseStatusId, (Release.ReleaseTypeEnum)remoteRelease.ReleaseTypeId, remoteRelease.StartDate, remoteRelease.EndDate, remoteRelease.ResourceCount, remoteRelease.DaysNonWorking, remoteRelease.OwnerId);
                }

                //Add any custom properties
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // The custom property row starts as null. UpdateCustomPropertyData fills it by
                // reference for the new release id, so this step has to come after the insert.
                ArtifactCustomProperty artifactCustomProperty = null;
                Dictionary<string, string> errorsList = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteRelease, remoteRelease.ProjectId, Artifact.ArtifactTypeEnum.Release, remoteRelease.ReleaseId.Value, projectTemplateId);
                // The values were checked before the insert, so no release is left behind by a
                // validation error.
                if (errorsList != null && errorsList.Count > 0)
                {
                    throw CreateValidationException(errorsList);
                }

                //Now save the new values
                customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

                // This success path returns without logging an exit event. The returned object is
                // the input with its new id filled in.
                return remoteRelease;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_Create", exception);
                Logger.Flush();

                //Rethrow
                throw;
            }
        }

        /// <summary>
        /// Retrieves the discussion forum for the specified release
        /// </summary>
        /// <param name="credentials">Contains the login info of the user</param>
        /// <param name="projectId">projectId - The id of the project we're retrieving for</param>
        /// <param name="releaseId">releaseId - The id of the release we're retrieving for</param>
        /// <returns>Array of comment objects</returns>
        public List<RemoteComment> Release_RetrieveComments(RemoteCredentials credentials, int projectId, int releaseId)
        {
            // A release id of zero or less returns an empty list without calling CommentRetrieve,
            // and so without any authentication check.
            List<RemoteComment> comments = new List<RemoteComment>();

            if (releaseId > 0)
            {
                // Authentication and permission checks are left to the shared CommentRetrieve
                // helper.
                comments = this.CommentRetrieve(credentials, projectId, releaseId, Artifact.ArtifactTypeEnum.Release);
            }

            return comments;
        }

        /// <summary>
        /// Retrieves all the test cases associated with a release
        /// </summary>
        /// <param name="credentials">Instance containing the login credentials of the user</param>
        /// <param name="projectId">The id of the project we're retrieving for</param>
        /// <param name="releaseId">The id of the release</param>
        /// <returns>Array of release test case mapping objects</returns>
        public List<RemoteReleaseTestCaseMapping> Release_RetrieveTestMapping(RemoteCredentials credentials, int projectId, int releaseId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_RetrieveTestMapping");

            //Make sure we are authenticated
            if (!this.IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_RetrieveTestMapping");
                Logger.Flush();

                //We need to throw a fault
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Get the user id
            int userId = credentials.UserId;

            //Make sure we are authorized to view this service and project
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_RetrieveTestMapping");
                Logger.Flush();

                //We need to throw a fault
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we are authorized for this method - "Test Case" level permission.
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_RetrieveTestMapping");
                Logger.Flush();

                //We need to throw a fault
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
            }

            try
            {
                //Instatiate business class
                TestCaseManager testCaseManager = new TestCaseManager();

                //Get list of linked tests, using an appropiate BLL method.
                List<RemoteReleaseTestCaseMapping> remoteReleaseTestCaseMappings = new List<RemoteReleaseTestCaseMapping>();
                // Only the test cases are fetched. Each mapping is then rebuilt from the release
                // id the caller passed.
                List<TestCase> testCases = testCaseManager.RetrieveMappedByReleaseId(projectId, releaseId);

                //Now convert the test-cases into mapping records.
                foreach (TestCase testCaseDataItem in testCases)
                {
                    RemoteReleaseTestCaseMapping remoteReleaseTestCaseMapping = new RemoteReleaseTestCaseMapping();
                    remoteReleaseTestCaseMapping.ReleaseId = releaseId;
                    remoteReleaseTestCaseMapping.TestCaseId = testCaseDataItem.TestCaseId;
                    remoteReleaseTestCaseMappings.Add(remoteReleaseTestCaseMapping);
                }

                // Exit is logged inside the try, so a failure in the conversion loop is logged as
                // an error instead.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_RetrieveTestMapping");
                Logger.Flush();

                return remoteReleaseTestCaseMappings;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Release_RetrieveTestMapping", exception);
                Logger.Flush();

                //Rethrow
                throw;
            }
        }

        /// <summary>
        /// Creates a comment for a particular release
        /// </summary>
        /// <param name="credentials">Contains the login info of the user</param>
        /// <param name="projectId">projectId - The id of the current project</param>
        /// <param name="remoteComment">Contains info about the comment being added</param>
        /// <returns>The comment we created</returns>
        public RemoteComment Release_CreateComment(RemoteCredentials credentials, int projectId, RemoteComment remoteComment)
        {
            // Authentication and permissions are handled by the shared CreateComment helper for
            // the release artifact type.
            return this.CreateComment(credentials, projectId, remoteComment, Artifact.ArtifactTypeEnum.Release);
        }
        #endregion

        #region Requirement Methods
        /// <summary>
        /// Counts the number of requirements in a given project
        /// satisfying the given filters
        /// </summary>
        /// <param name="credentials">The credentials of the logged in user</param>
        /// <param name="projectId">The project id</param>
        /// <param name="remoteFilters">The list of filters to be used in the count</param>
        /// <returns>The number of requirements in the project in total</returns>
        public long Requirement_Count(RemoteCredentials credentials, int projectId, List<RemoteFilter> remoteFilters)
        {
            // Unlike the other methods, this one logs exit on faults without flushing the logger.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Count");

            //Make sure we are authenticated
            if (!this.IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Count");
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Get the user id
            int userId = credentials.UserId;

            //Make sure we are authorized to view this project and artifact type
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Count");
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Now check that we have the necessary permissions
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Count");
                // This fault is raised when the caller lacks View permission on requirements.
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewIncidents);
            }

            //Convert the filters we received into the format used by the BLL
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            // The literal arguments to Count are passed through as they stand. Filters from
            // PopulateFilters apply to the project given.
            RequirementManager requirementManager = new RequirementManager();
            long numberRecords = requirementManager.Count(-1, projectId, filters, 0, false);

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Count");
            return numberRecords;
        }

        /// <summary>
        /// Creates a new requirement at a given position within the test documentation
        /// </summary>
        /// <param name="credentials">The login info of the user</param>
        /// <param name="remoteRequirement">The requirement to add</param>
        /// <param name="indentPosition">The indent position. Zero for at the end of the plan. Positive = indent. Negative = outdent</param>
        /// <returns>The new requirement we created</returns>
        /// <remarks>This method is used when we want to create a requirement at a particular
        /// position in the hierarchy. Negative numbers represent outdents; zero represents at the end of the list
        /// and positive numbers represent indents</remarks>
        public RemoteRequirement Requirement_Create1(RemoteCredentials credentials, RemoteRequirement remoteRequirement, int indentPosition)
        {
            // Indent position semantics: a positive n calls Indent n times, and a negative n calls
            // Outdent |n| times. Zero leaves the requirement where Insert placed it. For example,
            // -2 gives two Outdent calls.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Create1");

            //Make sure that the requirement doesn't have a primary key
            if (remoteRequirement.RequirementId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Create1");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_RequirementIdNotNull);
            }

            //Make sure we are authenticated
            if (!this.IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Create1");
                Logger.Flush();

                //We need to throw a fault
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Get the user id
            int userId = credentials.UserId;

            //Make sure we are authorized to view this service and project
            int projectId = remoteRequirement.ProjectId;
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Create1");
                Logger.Flush();

                //We need to throw a fault
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we are authorized for this particular method
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Create1");
                Logger.Flush();

                //We need to throw a fault
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateRequirements);
            }

            //Get the project's template id
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            // The author defaults to the calling user. The request's AuthorId overrides it when
            // present.
            int requirementOwnerId = userId;
            if (remoteRequirement.AuthorId.HasValue)
            {
                requirementOwnerId = remoteRequirement.AuthorId.Value;
            }
            // Status defaults to Requested when none is supplied. A supplied id is cast without a
            // range check.
            Requirement.RequirementStatusEnum status = Requirement.RequirementStatusEnum.Requested;
            if (remoteRequirement.StatusId.HasValue)
            {
                status = (Requirement.RequirementStatusEnum)remoteRequirement.StatusId.Value;
            }

            //Save the project id to local variable
            remoteRequirement.ProjectId = projectId;

            //Check the custom property values before the requirement is inserted
            ArtifactCustomProperty checkedCustomProperty = null;
            Dictionary<string, string> preInsertErrors = UpdateFunctions.UpdateCustomPropertyData(ref checkedCustomProperty, remoteRequirement, projectId, Artifact.ArtifactTypeEnum.Requirement, 0, projectTemplateId);
            if (preInsertErrors != null && preInsertErrors.Count > 0)
            {
                throw CreateValidationException(preInsertErrors);
            }

            //Insert the new requirement
            RequirementManager requirementManager = new RequirementManager();
            // The indent argument is null, so the business layer chooses the position. Indent or
            // outdent moves happen afterwards and need the new id.
            remoteRequirement.RequirementId = requirementManager.Insert(userId, projectId, remoteRequirement.ReleaseId, remoteRequirement.ComponentId, null, status, remoteRequirement.RequirementTypeId, requirementOwnerId, remoteRequirement.OwnerId, remoteRequirement.ImportanceId, remoteRequirement.Name, remoteRequirement.Description, remoteRequirement.EstimatePoints, userId, false);

            //Now update the indent to the required level
            if (indentPosition > 0)
            {
                //Indent any levels deeper
                for (int i = 0; i < indentPosition; i++)
                {
                    // Each call moves the requirement one level, so the loop runs exactly
                    // indentPosition times.
                    requirementManager.Indent(userId, projectId, remoteRequirement.RequirementId.Value);
                }
            }
            if (indentPosition < 0)
            {
                //Outdent any levels deeper
                for (int i = 0; i > indentPosition; i--)
                {
                    // The counter counts down from 0 to indentPosition exclusive. For example, -3
                    // runs i = 0, -1, -2, which gives three outdents.
                    requirementManager.Outdent(userId, projectId, remoteRequirement.RequirementId.Value);
                }
            }

            //Add any custom properties
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            // Custom properties are applied after the requirement exists and has been moved,
            // because they are keyed by the new requirement id.
            ArtifactCustomProperty artifactCustomProperty = null;
            Dictionary<string, string> errorsList = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteRequirement, remoteRequirement.ProjectId, Artifact.ArtifactTypeEnum.Requirement, remoteRequirement.RequirementId.Value, projectTemplateId);
            // The values were checked before the insert, so no requirement is left behind by a
            // validation error.
            if (errorsList != null && errorsList.Count > 0)
            {
                throw CreateValidationException(errorsList);
            }

            //Now save the new values
            customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

            // The notification is sent last, so it includes the saved custom property values.
            requirementManager.SendCreationNotification(remoteRequirement.RequirementId.Value, artifactCustomProperty, null);

            return remoteRequirement;
        }

        /// <summary>
        /// Creates a new requirement within a given project's requirement hierarchy, optionaly with a parent id
        /// </summary>  
        /// <param name="credentials">The login info of the user</param>
        /// <param name="remoteRequirement">The requirement to add</param>
        /// <param name="parentRequirementId">The id of the parent requirement (use NULL for top-level breakdowns)</param>
        /// <returns>The new requirement we created</returns>
        /// <remarks>This method is used when we want to create a child requirement (one level deeper in the hierarchy)</remarks>
        public RemoteRequirement Requirement_Create2(RemoteCredentials credentials, RemoteRequirement remoteRequirement, int? parentRequirementId)
        {
            // This is the same flow as Requirement_Create1, but the position comes from a parent
            // id rather than from indent steps.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Create2");

            //Make sure that the requirement doesn't have a primary key
            if (remoteRequirement.RequirementId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Create2");
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Resources.Messages.Services_RequirementIdNotNull);
            }

            //Make sure we are authenticated
            if (!this.IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Create2");
                Logger.Flush();

                //We need to throw a fault
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }

            //Get the user id
            int userId = credentials.UserId;

            //Make sure we are authorized to view this service and project
            int projectId = remoteRequirement.ProjectId;
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Create2");
                Logger.Flush();

                //We need to throw a fault
                throw CreateFault("NotConnectedToProject", string.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }

            //Make sure we are authorized for this particular method
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.Create))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::Requirement_Create2");
                Logger.Flush();

                //We need to throw a fault
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedCreateRequirements);
            }

            // The author defaults to the caller, and the status defaults to Requested, as in
            // Requirement_Create1.
            int requirementOwnerId = userId;
            if (remoteRequirement.AuthorId.HasValue)
            {
                requirementOwnerId = remoteRequirement.AuthorId.Value;
            }
            Requirement.RequirementStatusEnum status = Requirement.RequirementStatusEnum.Requested;
            if (remoteRequirement.StatusId.HasValue)
            {
                status = (Requirement.RequirementStatusEnum)remoteRequirement.StatusId.Value;
            }

            //Save the project id to local variable
            remoteRequirement.ProjectId = projectId;

            //Get the project template id
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Check the custom property values before the requirement is inserted
            ArtifactCustomProperty checkedCustomProperty = null;
            Dictionary<string, string> preInsertErrors = UpdateFunctions.UpdateCustomPropertyData(ref checkedCustomProperty, remoteRequirement, projectId, Artifact.ArtifactTypeEnum.Requirement, 0, projectTemplateId);
            if (preInsertErrors != null && preInsertErrors.Count > 0)
            {
                throw CreateValidationException(preInsertErrors);
            }

            //Insert the new requirement
            RequirementManager requirementManager = new RequirementManager();
            // With a parent, InsertChild places the requirement one level under it and passes the
            // requirement type from the request.
            if (parentRequirementId.HasValue)
            {
                remoteRequirement.RequirementId = requirementManager.InsertChild(userId, projectId, remoteRequirement.ReleaseId, remoteRequirement.ComponentId, parentRequirementId, status, remoteRequirement.RequirementTypeId, requirementOwnerId, remoteRequirement.OwnerId, remoteRequirement.ImportanceId, remoteRequirement.Name, remoteRequirement.Description, remoteRequirement.EstimatePoints, userId);
            }
            else
            {
                // Without a parent, the requirement type from the request is passed here, as in
                // the child branch.
                remoteRequirement.RequirementId = requirementManager.Insert(userId, projectId, remoteRequirement.ReleaseId, remoteRequirement.ComponentId, null, status, remoteRequirement.RequirementTypeId, requirementOwnerId, remoteRequirement.OwnerId, remoteRequirement.ImportanceId, remoteRequirement.Name, remoteRequirement.Description, remoteRequirement.EstimatePoints, userId, false);
            }

            //Add any custom properties
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            ArtifactCustomProperty artifactCustomProperty = null;
            // This must follow the insert so that the new requirement id exists to attach
            // properties to.
            Dictionary<string, string> errorsList = UpdateFunctions.UpdateCustomPropertyData(ref artifactCustomProperty, remoteRequirement, remoteRequirement.ProjectId, Artifact.ArtifactTypeEnum.Requirement, remoteRequirement.RequirementId.Value, projectTemplateId);
            if (errorsList != null && errorsList.Count > 0)
            {
                throw CreateValidationException(errorsList);
            }

            //Now save the new values
            customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, userId);

            // The notification is sent only after the custom properties are saved.
            requirementManager.SendCreationNotification(remoteRequirement.RequirementId.Value, artifactCustomProperty, null);

            return remoteRequirement;
        }
        #endregion
    }
}
