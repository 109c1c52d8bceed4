using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services;
using Branonor.ElsaLix.Web.Services.Resources;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using DMA = Branonor.ElsaLix.DataModel.Artifact;
using DMCP = Branonor.ElsaLix.DataModel.CustomProperty;
using DMP = Branonor.ElsaLix.DataModel.Project;
using DMR = Branonor.ElsaLix.DataModel.Release;
using DMRV =Branonor.ElsaLix.DataModel.RequirementView;
using DMTC = Branonor.ElsaLix.DataModel.TestCase;
using DMTCF = Branonor.ElsaLix.DataModel.TestCaseFolderHierarchyView;
using DMTCV = Branonor.ElsaLix.DataModel.TestCaseView;
using DMTRV = Branonor.ElsaLix.DataModel.TestCaseReleaseView;
using Extensions = Branonor.ElsaLix.Web.Services.Utils.Extensions;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// Implements the SOAP-based ElsaLix web services
    /// </summary>
    public partial class SoapService : SoapServiceBase, ISoapService, IService
    {
        #region TestCaseFolders

        /// <summary>
        /// Creates a new empty test folder in the specified project
        /// </summary>
        /// <param name="remoteTestCaseFolder">The test case folder to be created</param>
        /// <returns>The populated test case folder</returns>
        /// <exception cref="FaultException{HandledFault}">Throws if any errors occur</exception>
        /// <remarks>
        /// You can leave the project id field of the test folder set to null - it will automatically be assigned
        /// to the currently authorized project
        /// </remarks>
        public RemoteTestCaseFolder TestCase_CreateFolder(RemoteTestCaseFolder remoteTestCaseFolder)
        {
            const string METHOD_NAME = "TestCase_CreateFolder";

            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //We don't allow a primary key to be populated
            if (remoteTestCaseFolder.TestCaseFolderId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                // This check runs before authentication, so a populated key is rejected even for a
                // session that is not signed in.
                throw CreateFault("DataObjectPrimaryKeyNotNull", Messages.Services_TestCaseIdNotNull);
            }

            //Second make sure the user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            // The user id is read but not used later in this method. The lookup only runs after
            // IsAuthenticated has passed.
            int userId = AuthenticatedUserId;

            //Third make sure we're authorized on a project basis and that the user has create permission
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;
            // Both conditions are needed. A null permission list counts as no permission, and so
            // does a missing Create entry for the test case artifact type in the current project
            // role.
            if (ProjectRolePermissions == null || Extensions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRolePermissions, ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)DMP.Permission.Create) == null)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedCreateTestFolders);
            }

            //Create the folder
            remoteTestCaseFolder.ProjectId = projectId;
            TestCaseManager testCaseManager = new TestCaseManager();
            // Only the new key is copied back from the created folder. Every other field in the
            // returned object is what the client sent, apart from ProjectId, which was set above.
            remoteTestCaseFolder.TestCaseFolderId = testCaseManager.TestCaseFolder_Create(remoteTestCaseFolder.Name, remoteTestCaseFolder.ProjectId, remoteTestCaseFolder.Description, remoteTestCaseFolder.ParentTestCaseFolderId).TestCaseFolderId;

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            Logger.Flush();
            return remoteTestCaseFolder;
        }

        /// <summary>
        /// Retrieves the hierarchical set of test folders for the current project
        /// </summary>
        /// <returns>The list of test folders (and sub-folders)</returns>
        /// <exception cref="FaultException{HandledFault}">Throws if any errors occur</exception>
        public List<RemoteTestCaseFolder> TestCase_RetrieveFolders()
        {
            const string METHOD_NAME = "TestCase_RetrieveFolders";

            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //Make sure the user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure we're authorized on a project basis and that the user has view-only permission
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;
            if (ProjectRolePermissions == null || Extensions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRolePermissions, ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)DMP.Permission.View) == null)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestCases);
            }

            // The manager is created before the try block, so only the retrieval and mapping below
            // are logged and converted to faults.
            TestCaseManager testCaseManager = new TestCaseManager();
            try
            {
                //Call the business method
                List<DMTCF> dmObjects = testCaseManager.TestCaseFolder_GetList(projectId);

                //Now populate the remote list
                List<RemoteTestCaseFolder> remoteTestCaseFolders = new List<RemoteTestCaseFolder>();
                // One remote folder is made per hierarchy row, in the order the business method
                // returns them. An empty project gives an empty list, not null.
                foreach (DMTCF dmObject in dmObjects)
                {
                    RemoteTestCaseFolder remoteObject = new RemoteTestCaseFolder();
                    PopulationFunctions.PopulateTestCaseFolder(remoteObject, dmObject);
                    remoteTestCaseFolders.Add(remoteObject);
                }

                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                return remoteTestCaseFolders;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                // ConvertExceptions turns the business-layer exception into the fault the client
                // receives, after the original has been logged.
                throw ConvertExceptions(exception);
            }
        }
        #endregion

        #region TestCases

        /// <summary>
        /// Retrieves the list of test cases by applying a filter/sort to the complete
        /// list of test cases in current project
        /// </summary>
        /// <param name="remoteFilters">The filters to apply</param>
        /// <param name="remoteSort">The sort to apply</param>
        /// <param name="startingRow">The first row of the non-filtered dataset to return (1-based)</param>
        /// <param name="numberOfRows">The number of rows to return</param>
        /// <param name="releaseId">The release filter (optional)</param>
        /// <returns>A filtered/sorted list of test cases</returns>
        /// <exception cref="FaultException{HandledFault}">Throws if any errors occur</exception>
        /// <remarks>
        /// You can specify the sort field as empty or null and it will default to the primary key.
        /// You can pass a release id of null to retrieve test cases for all releases
        /// </remarks>
        public List<RemoteTestCase> TestCase_Retrieve(List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows, int? releaseId)
        {
            const string METHOD_NAME = "TestCase_Retrieve";

            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //Make sure the user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure we're authorized on a project basis and that the user has view-only permission
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;
            if (ProjectRolePermissions == null || Extensions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRolePermissions, ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)DMP.Permission.View) == null)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestCases);
            }

            //Populate the filters and sort
            Hashtable ht = PopulationFunctions.PopulateFilters(remoteFilters);

            //See if we have a custom project template
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Retrieve custom property definition objects for later use
            TestCaseManager testCaseManager = new TestCaseManager();
            // The definitions are loaded once, before the loop, and reused for every row instead
            // of being fetched per test case.
            List<DMCP> dmCustomProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestCase, false, false, false);

            //Now call the appropriate business method to get our results set
            List<RemoteTestCase> remoteTestCases = new List<RemoteTestCase>();
            // A null releaseId means all releases. Any value, including zero, takes the release
            // branch.
            if (releaseId.HasValue)
            {
                // The release branch returns test case release view rows and the other branch
                // returns test case view rows. Both go through the same PopulateTestCase and
                // PopulateCustomProperties calls, so those calls have to accept both row types.
                List<DMTRV> dmObjects = testCaseManager.RetrieveByReleaseId(projectId, releaseId.Value, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberOfRows, ht, 0, -999, false, true);

                //Now populate the remote test cases
                foreach (DMTRV dmObject in dmObjects)
                {
                    RemoteTestCase remoteTestCase = new RemoteTestCase();
                    PopulationFunctions.PopulateTestCase(remoteTestCase, dmObject);
                    PopulationFunctions.PopulateCustomProperties(remoteTestCase, dmObject, dmCustomProperties);
                    remoteTestCases.Add(remoteTestCase);
                }
            }
            else
            {
                // The arguments after the filters, 0 and -999, sit in the same positions where
                // TestCase_CountForFolder passes 0 and the folder id. TestCase_Count passes the
                // same values, so paged results and counts line up for the same filters.
                List<DMTCV> dmObjects = testCaseManager.Retrieve(projectId, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberOfRows, ht, 0, -999, false, true);

                //Now populate the remote test cases
                foreach (DMTCV dmObject in dmObjects)
                {
                    RemoteTestCase remoteTestCase = new RemoteTestCase();
                    PopulationFunctions.PopulateTestCase(remoteTestCase, dmObject);
                    PopulationFunctions.PopulateCustomProperties(remoteTestCase, dmObject, dmCustomProperties);
                    remoteTestCases.Add(remoteTestCase);
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            Logger.Flush();
            return remoteTestCases;
        }

        /// <summary>
        /// Counts the number of test cases matching a filter in the current project
        /// </summary>
        /// <param name="remoteFilters">The filters to apply</param>
        /// <param name="releaseId">The release filter (optional)</param>
        /// <returns>The filtered count</returns>
        /// <exception cref="FaultException{HandledFault}">Throws if any errors occur</exception>
        public long TestCase_Count(List<RemoteFilter> remoteFilters, int? releaseId)
        {
            const string METHOD_NAME = "TestCase_Count";

            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //Make sure the user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                // This path logs the exit event but does not call Flush, unlike the methods that
                // return lists.
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure we're authorized on a project basis and that the user has view-only permission
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;
            if (ProjectRolePermissions == null || Extensions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRolePermissions, ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)DMP.Permission.View) == null)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewIncidents);
            }

            //Populate the filters
            Hashtable ht = PopulationFunctions.PopulateFilters(remoteFilters);

            //Now call the business method
            long retVal;
            if (releaseId.HasValue)
            {
                // This count uses the same 0 and -999 arguments as TestCase_Retrieve, so the count
                // matches the rows that call can page through.
                retVal = new TestCaseManager().CountByRelease(projectId, releaseId.Value, ht, 0, -999, false, false);
            }
            else
            {
                // A null releaseId counts across all releases. Any value, including zero, takes
                // the release branch above.
                retVal = new TestCaseManager().Count(projectId, ht, 0, -999, false, false);
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return retVal;
        }

        /// <summary>
        /// Counts the number of test cases matching a filter in the specified folder
        /// </summary>
        /// <param name="testCaseFolderId">The ID of the test case folder</param>
        /// <param name="remoteFilters">The filters to apply</param>
        /// <param name="releaseId">The release filter (optional)</param>
        /// <returns>The filtered count</returns>
        /// <exception cref="FaultException{HandledFault}">Throws if any errors occur</exception>
        public long TestCase_CountForFolder(int? testCaseFolderId, List<RemoteFilter> remoteFilters, int? releaseId)
        {
            const string METHOD_NAME = "TestCase_CountForFolder";

            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //Make sure the user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            //Make sure we're authorized on a project basis and that the user has view-only permission
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;
            if (ProjectRolePermissions == null || Extensions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRolePermissions, ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)DMP.Permission.View) == null)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewIncidents);
            }

            //Populate the filters
            Hashtable ht = PopulationFunctions.PopulateFilters(remoteFilters);

            //Now call the business method
            long retVal;
            if (releaseId.HasValue)
            {
                // The folder id is passed in the position where TestCase_Count passes -999. A null
                // testCaseFolderId is passed through as is, so what null means is decided by
                // TestCaseManager.
                retVal = new TestCaseManager().CountByRelease(projectId, releaseId.Value, ht, 0, testCaseFolderId, false, false);
            }
            else
            {
                retVal = new TestCaseManager().Count(projectId, ht, 0, testCaseFolderId, false, false);
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return retVal;
        }

        /// <summary>
        /// Retrieves the list of test cases assigned to the currently authenticated user
        /// </summary>
        /// <returns>A filtered/sorted list of test cases</returns>
        /// <exception cref="FaultException{HandledFault}">Throws if any errors occur</exception>
        /// <remarks>
        /// The method retrieves all the test cases assigned to the current user - regardless
        /// of which project they belong to.
        /// </remarks>
        public List<RemoteTestCase> TestCase_RetrieveForOwner()
        {
            const string METHOD_NAME = "TestCase_RetrieveForOwner";

            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //Make sure the user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            // This method only checks that the user is signed in. No project or permission check
            // follows, because the results span every project the user owns test cases in.
            int userId = AuthenticatedUserId;

            //Now call the appropriate business method to get our results set
            try
            {
                TestCaseManager testCaseManager = new TestCaseManager();
                // The owner is always the authenticated user, so a caller can only list test cases
                // assigned to themselves.
                List<DMTCV> dmTestCases = testCaseManager.RetrieveByOwnerId(userId, null, false);

                //Retrieve custom property definition objects of each project template

                //Now populate the remote test cases
                List<RemoteTestCase> remoteTestCases = new List<RemoteTestCase>();
                foreach (DMTCV dmTestCase in dmTestCases)
                {
                    int projectTemplateId = new TemplateManager().RetrieveForProject(dmTestCase.ProjectId).ProjectTemplateId;
                    List<DMCP> dmCustomProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestCase, false, false, false);

                    RemoteTestCase remoteTestCase = new RemoteTestCase();
                    PopulationFunctions.PopulateTestCase(remoteTestCase, dmTestCase);
                    PopulationFunctions.PopulateCustomProperties(remoteTestCase, dmTestCase, dmCustomProperties);
                    remoteTestCases.Add(remoteTestCase);
                }

                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                return remoteTestCases;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Creates a test case and populates its primary key
        /// </summary>
        /// <param name="remoteTestCase">The data object that contains the test case to be created - primary key will be populated by method</param>
        /// <exception cref="FaultException{HandledFault}">Throws if any errors occur</exception>
        public RemoteTestCase TestCase_Create(RemoteTestCase remoteTestCase)
        {
            const string METHOD_NAME = "TestCase_Create";

            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //We don't allow a primary key to be populated
            if (remoteTestCase.TestCaseId.HasValue)
            {
                // A client-supplied key is rejected, because the key is always assigned by Insert
                // below.
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("DataObjectPrimaryKeyNotNull", Messages.Services_TestCaseIdNotNull);
            }

            //Make sure the user is authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }
            int authenticatedUserId = AuthenticatedUserId;

            //Make sure we're authorized on a project basis and have create permissions
            //for test cases.
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;
            // Create permission on test cases is required. View permission alone is not enough.
            if (ProjectRolePermissions == null || Extensions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRolePermissions, ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestCase, (int)DMP.Permission.Create) == null)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedCreateTestCases);
            }

            //See if we have a custom project template
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Get the author
            int authorId = authenticatedUserId;
            // The author defaults to the signed-in user. A client-supplied AuthorId replaces it,
            // but the signed-in user id is still passed separately to Insert as the first
            // argument.
            if (remoteTestCase.AuthorId.HasValue)
            {
                authorId = remoteTestCase.AuthorId.Value;
            }

            //Update the project id with the authorized project
            remoteTestCase.ProjectId = projectId;

            //Now call the business method to update
            TestCaseManager testCaseManager = new TestCaseManager();

            //We need to convert any references to the legacy static project template ids. If we are using a custom project template
            //that maps to one of these ids, we need to move all references up
            if (remoteTestCase.TestCasePriorityId >= 1 && remoteTestCase.TestCasePriorityId <= 4)
            {
                //We need to convert any references to the legacy static project template ids. If we are using a custom project template
                //that maps to one of these ids, we need to move all references up
                UpdateFunctions.ConvertLegacyStaticIds(projectTemplateId, remoteTestCase);
            }
            else if (remoteTestCase.TestCaseTypeId >= 1 && remoteTestCase.TestCaseTypeId <= 12)
            {
                //We need to convert any references to the legacy static project template ids. If we are using a custom project template
                //that maps to one of these ids, we need to move all references up
                UpdateFunctions.ConvertLegacyStaticIds(projectTemplateId, remoteTestCase);
            }

            //Check the custom property values before the test case is inserted
            ArtifactCustomProperty checkedCustomProperty = null;
            Dictionary<string, string> preInsertMessages = UpdateFunctions.UpdateCustomPropertyData(ref checkedCustomProperty, remoteTestCase, projectId, Artifact.ArtifactTypeEnum.TestCase, 0, projectTemplateId);
            if (preInsertMessages != null && preInsertMessages.Count > 0)
            {
                throw CreateValidationException(preInsertMessages);
            }

            // TestCaseStatusId is cast straight to the enum, and no range check is made here. Any
            // integer the client sends becomes an enum value, named or not.
            DMTC.TestCaseStatusEnum testCaseStatus = (DMTC.TestCaseStatusEnum)remoteTestCase.TestCaseStatusId;
            // The insert has to run before the custom properties are handled, because
            // UpdateCustomPropertyData and SendCreationNotification both read TestCaseId.Value,
            // which only exists once Insert returns the new key. If either were moved above this
            // call, it would fail on a null TestCaseId.
            remoteTestCase.TestCaseId = testCaseManager.Insert(authenticatedUserId, projectId, authorId, remoteTestCase.OwnerId,
                remoteTestCase.Name, remoteTestCase.Description, remoteTestCase.TestCaseTypeId, testCaseStatus,
                remoteTestCase.TestCasePriorityId, remoteTestCase.TestCaseFolderId, remoteTestCase.EstimatedDuration,
                null, null, true, false, remoteTestCase.ComponentIds
                );

            //Need to add any new custom properties
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            ArtifactCustomProperty dmArtifactCustomProperty = null;
            // dmArtifactCustomProperty starts as null and is filled in through the ref parameter.
            // The same object is then passed to ArtifactCustomProperty_Save and
            // SendCreationNotification, so it must stay the one instance shared by all three
            // calls. The returned dictionary holds validation messages.
            Dictionary<string, string> ht = UpdateFunctions.UpdateCustomPropertyData(ref dmArtifactCustomProperty, remoteTestCase, remoteTestCase.ProjectId.Value, Artifact.ArtifactTypeEnum.TestCase, remoteTestCase.TestCaseId.Value, projectTemplateId);

            //See if we have any validation errors from the custom properties
            if (ht != null && ht.Count > 0)
            {
                // A non-empty dictionary stops the call here, before the custom properties are
                // saved and before any notification goes out. A null or empty dictionary lets it
                // continue.
                throw CreateValidationException(ht);
            }
            // The save comes after the validation check, so only property data that passed
            // validation reaches this call.
            customPropertyManager.ArtifactCustomProperty_Save(dmArtifactCustomProperty, authenticatedUserId, null, true);

            //Notify of the change in case there's a notification set
            testCaseManager.SendCreationNotification(remoteTestCase.TestCaseId.Value, dmArtifactCustomProperty, null);

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            Logger.Flush();
            return remoteTestCase;
        }

        /// <summary>
        /// Removes the association between a TestStep and a Requirement
        /// </summary>
        /// <param name="remoteReqTestStepMapping">The Requirement/TestStep association to be removed</param>
        /// <exception cref="FaultException{HandledFault}">Throws if any errors occur</exception>
        public void Requirement_RemoveTestStepCoverage(RemoteRequirementTestStepMapping remoteReqTestStepMapping)
        {
            const string METHOD_NAME = "Requirement_AddTestStepCoverage";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }

            int projectId = AuthorizedProject;
            // Removing coverage needs Edit permission on test steps, not test cases. The check
            // looks up the TestStep artifact type.
            if (ProjectRolePermissions == null || Extensions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRolePermissions, ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestStep, (int)DMP.Permission.Edit) == null)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedModifyTestCases);
            }

            try
            {
                RequirementManager Rm = new RequirementManager();
                List<int> reqs = new List<int>();
                // The business method takes a list of requirement ids. This call removes the link
                // for just the one requirement in the mapping.
                reqs.Add(remoteReqTestStepMapping.RequirementId);
                // The project id comes from the session, not from the mapping, so the removal is
                // scoped to the authorized project.
                Rm.RequirementTestStep_RemoveFromTestStep(projectId, remoteReqTestStepMapping.TestStepId, reqs);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                Logger.Flush();
                // The original exception is rethrown with "throw;", which keeps its stack trace.
                // It is not passed through ConvertExceptions here.
                throw;
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            Logger.Flush();
            return;
        }

        /// <summary>
        ///  Returns the Requirements mapped to a given TestStepId
        /// </summary>
        /// <param name="testStepId">The TestStepId of interest</param>
        /// <returns>A list of RemoteRequirementTestStepMapping objects that are mapped to the TestStepId</returns>
        /// <exception cref="FaultException{HandledFault}">Throws if any errors occur</exception>
        public List<RemoteRequirementTestStepMapping> TestStep_RetrieveRequirementCoverage(int testStepId)
        {
            const string METHOD_NAME = "TestStep_RetrieveRequirementCoverage";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Messages.Services_SessionNotAuthenticated);
            }

            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Messages.Services_NotConnectedToProject);
            }

            int projectId = AuthorizedProject;
            // Reading coverage needs View permission on the TestStep artifact type.
            if (ProjectRolePermissions == null || Extensions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRolePermissions, ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestStep, (int)DMP.Permission.View) == null)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Messages.Services_NotAuthorizedViewTestCases);
            }

            try
            {
                RequirementManager requirementManager = new RequirementManager();
                List<RemoteRequirementTestStepMapping> remoteMappings = new List<RemoteRequirementTestStepMapping>();
                // The first argument is passed as 0 and the last as false. The project id comes
                // from the session.
                List<Branonor.ElsaLix.DataModel.RequirementView> requirementViews = requirementManager.RequirementTestStep_RetrieveByTestStepId(0, projectId, testStepId, false);
                // Each row becomes one mapping, so a step with no linked requirements gives an
                // empty list.
                foreach (DMRV requirementView in requirementViews)
                {
                    RemoteRequirementTestStepMapping remoteMapping = new RemoteRequirementTestStepMapping();
                    remoteMapping.RequirementId = requirementView.RequirementId;
                    // The test step id is copied from the request into each mapping, so every
                    // returned mapping points at the step that was asked for.
                    remoteMapping.TestStepId = testStepId;
                    remoteMappings.Add(remoteMapping);
                }
            
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            Logger.Flush();
            return remoteMappings;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                Logger.Flush();
                // As in Requirement_RemoveTestStepCoverage, the error is logged and flushed, then
                // rethrown unchanged.
                throw;

            }
        }


        #endregion

    }
}
