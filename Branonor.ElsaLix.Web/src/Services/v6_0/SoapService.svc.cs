using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml.Serialization;

using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;
using System.Collections;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using System.ServiceModel.Channels;

using System.ServiceModel.Description;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.Common;

using System.ServiceModel.Configuration;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class SoapService : SoapServiceBase, ISoapService
    {
        #region TestSet

        /// <summary>
        /// Counts test sets across the whole project, with an optional release filter. It needs
        /// authentication, a connection to the project, and View permission on test sets, checked
        /// in that order; each failure logs the exit and throws its own fault.
        /// </summary>
        public long TestSet_Count(RemoteCredentials credentials, int projectId, List<RemoteFilter> remoteFilters, int? releaseId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Count");
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Count");
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure the user is connected to the specified project and is authorized
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Count");
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Count");
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestSets);
            }

            // The filters are converted once and shared by both branches. A release id, when
            // given, selects the by-release count instead of the plain one.
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);
            long count;

            if (releaseId.HasValue)
            {
                // Folder is passed as null here, while TestSet_CountForFolder passes the caller's
                // folder id. The last flag also differs between the two methods, so the two counts
                // are not interchangeable.
                count = new TestSetManager().CountByRelease(projectId, releaseId.Value, filters, 0, null, false, true);
            }
            else
            {
                count = new TestSetManager().Count(projectId, filters, 0, null, false, true);
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Count");
            return count;
        }

        /// <summary>
        /// Counts the number of test sets within a folder or root directory
        /// </summary>
        /// <param name="credentials">The user's authentication token</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testSetFolderId">The id of the test set folder. Null means that the root folder.</param>
        /// <param name="remoteFilters">The search and filter criteria to be applied</param>
        /// <param name="releaseId">Optional argument to filter by a release</param>
        /// <returns>Count of the number of test sets </returns>
        public long TestSet_CountForFolder(
            RemoteCredentials credentials,
            int projectId,
            int? testSetFolderId,
            List<RemoteFilter> remoteFilters,
            int? releaseId)
        {
            // Same three checks as TestSet_Count. A null folder id means the root folder, not "all
            // folders".
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_CountForFolder");
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_CountForFolder");
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure the user is connected to the specified project and is authorized
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_CountForFolder");
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_CountForFolder");
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestSets);
            }

            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);
            long count;

            if (releaseId.HasValue)
            {
                // Both branches pass the same folder id, so the release filter narrows the result
                // within that folder.
                count = new TestSetManager().CountByRelease(projectId, releaseId.Value, filters, 0, testSetFolderId, false, false);
            }
            else
            {
                count = new TestSetManager().Count(projectId, filters, 0, testSetFolderId, false, false);
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_CountForFolder");
            return count;
        }

        /// <summary>
        /// Returns the specified number of results from the test set depending on the filter and sort conditions
        /// </summary>
        /// <param name="credentials">The user's authentication token</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="remoteFilters">The search and filter criteria to be applied</param>
        /// <param name="remoteSort">Contains the sort order for the test sets</param>
        /// <param name="startingRow">The top record to retrieve</param>
        /// <param name="numberOfRows">The number of records to retrieve</param>
        /// <param name="releaseId">Optional argument to filter by a release</param>
        /// <returns>List of Test Set objects</returns>
        public List<RemoteTestSet> TestSet_Retrieve(RemoteCredentials credentials, int projectId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows, int? releaseId)
        {
            // Each failure path flushes the logger before throwing, so the exit event is written
            // even though the method ends with a fault.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Retrieve");
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Retrieve");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure the user is connected to the specified project and is authorized
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Retrieve");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Retrieve");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestSets);
            }

            //First we get the project template for the project so that we can get the custom properties
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Next we get the current instance of the manager classes we need
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);
            var testSetManager = new TestSetManager();
            var customPropertyManager = new CustomPropertyManager();

            //Next we need to get all the custom property definitions for the project
            var customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(
                projectTemplateId,
                Artifact.ArtifactTypeEnum.TestSet,
                false,
                false,
                false);

            //Next we retrieve all the test sets matching the parameters, optionally for a specific release
            List<RemoteTestSet> returnValue = new List<RemoteTestSet>();
            if (releaseId.HasValue)
            {
                // remoteSort is dereferenced on both branches, so a null sort object fails here
                // with a NullReferenceException. startingRow and numberOfRows are passed straight
                // through as the paging window.
                var testSets = testSetManager.RetrieveByReleaseId(
                    projectId,
                    releaseId.Value,
                    remoteSort.PropertyName,
                    remoteSort.SortAscending,
                    startingRow,
                    numberOfRows,
                    filters,
                    0,
                    -999,
                    false,
                    true);
                // The by-release query yields TestSetReleaseView rows while the other branch
                // yields TestSetView, so each branch has its own loop with the same population
                // steps.
                foreach (TestSetReleaseView testSet in testSets)
                {
                    RemoteTestSet remoteTestSet = new RemoteTestSet();
                    PopulationFunctions.PopulateTestSet(remoteTestSet, testSet);
                    PopulationFunctions.PopulateCustomProperties(remoteTestSet, testSet, customProperties);
                    returnValue.Add(remoteTestSet);
                }
            }
            else
            {
                List<TestSetView> testSets = testSetManager.Retrieve(
                    projectId,
                    remoteSort.PropertyName,
                    remoteSort.SortAscending,
                    startingRow,
                    numberOfRows,
                    filters,
                    0,
                    -999,
                    false,
                    true);
                foreach (TestSetView testSet in testSets)
                {
                    RemoteTestSet remoteTestSet = new RemoteTestSet();
                    PopulationFunctions.PopulateTestSet(remoteTestSet, testSet);
                    PopulationFunctions.PopulateCustomProperties(remoteTestSet, testSet, customProperties);
                    returnValue.Add(remoteTestSet);
                }
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Retrieve");
            Logger.Flush();
            return returnValue;
        }

        /// <summary>
        /// Returns the specified number of results from the test set in the specified folder
        /// depending on the filter and sort conditions. NULL folder indicates the root folder
        /// </summary>
        /// <param name="credentials">The user's authentication token</param>
        /// <param name="projectId">The id of the project</param>
        /// <param name="testSetFolderId">
        /// The id of the folder to get test sets from. 
        /// NULL id indicates the root folder.</param>
        /// <param name="remoteFilters">The search and filter criteria to be applied</param>
        /// <param name="remoteSort">Contains the sort order for the test sets</param>
        /// <param name="startingRow">The top record to retrieve</param>
        /// <param name="numberOfRows">The number of records to retrieve</param>
        /// <param name="releaseId">Optional argument to filter by a release</param>
        /// <returns>List of Test Set objects</returns>
        public List<RemoteTestSet> TestSet_RetrieveByFolder(RemoteCredentials credentials, int projectId, int? testSetFolderId, List<RemoteFilter> remoteFilters, RemoteSort remoteSort, int startingRow, int numberOfRows, int? releaseId)
        {
            // Same checks, template lookup and paging as TestSet_Retrieve, but limited to one
            // folder. A null testSetFolderId selects the root folder.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveByFolder");
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveByFolder");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure the user is connected to the specified project and is authorized
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveByFolder");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveByFolder");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestSets);
            }

            //First we get the project template for the project so that we can get the custom properties
            int projectTemplateId = new TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Next we get the current instance of the manager classes we need
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);
            var testSetManager = new TestSetManager();
            var customPropertyManager = new CustomPropertyManager();

            //Next we need to get all the custom property definitions for the project
            var customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(
                projectTemplateId,
                Artifact.ArtifactTypeEnum.TestSet,
                false,
                false,
                false);

            //Next we retrieve all the test sets matching the parameters, optionally for a specific release
            List<RemoteTestSet> returnValue = new List<RemoteTestSet>();
            if (releaseId.HasValue)
            {
                var testSets = testSetManager.RetrieveByReleaseId(
                    projectId,
                    releaseId.Value,
                    remoteSort.PropertyName,
                    remoteSort.SortAscending,
                    startingRow,
                    numberOfRows,
                    filters,
                    0,
                    testSetFolderId,
                    false,
                    false);
                foreach (TestSetReleaseView testSet in testSets)
                {
                    RemoteTestSet remoteTestSet = new RemoteTestSet();
                    PopulationFunctions.PopulateTestSet(remoteTestSet, testSet);
                    PopulationFunctions.PopulateCustomProperties(remoteTestSet, testSet, customProperties);
                    returnValue.Add(remoteTestSet);
                }
            }
            else
            {
                List<TestSetView> testSets = testSetManager.Retrieve(
                    projectId,
                    remoteSort.PropertyName,
                    remoteSort.SortAscending,
                    startingRow,
                    numberOfRows,
                    filters,
                    0,
                    testSetFolderId,
                    false,
                    false);
                foreach (TestSetView testSet in testSets)
                {
                    RemoteTestSet remoteTestSet = new RemoteTestSet();
                    PopulationFunctions.PopulateTestSet(remoteTestSet, testSet);
                    PopulationFunctions.PopulateCustomProperties(remoteTestSet, testSet, customProperties);
                    returnValue.Add(remoteTestSet);
                }
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveByFolder");
            Logger.Flush();
            return returnValue;
        }

        /// <summary>
        /// Retrieves all the test sets that are assigned to the logged in user as owner.
        /// </summary>
        /// <param name="credentials">The user's authentication token</param>
        public List<RemoteTestSet> TestSet_RetrieveForOwner(RemoteCredentials credentials)
        {
            // Unlike the other methods, only the session is verified before the query. The user id
            // taken from the credentials is the only filter applied.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveForOwner");
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveForOwner");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Next we need to get all the custom property definitions
            try
            {
                // Only authentication is checked in this method, with no project or permission
                // check, so the result can include the caller's test sets from every project they
                // own sets in.
                var testSets = new TestSetManager().RetrieveByOwnerId(userId, null, false);
                // The definitions are fetched per project template, for the template of each
                // set's project, because the owned sets are not limited to one project.
                List<RemoteTestSet> returnValue = new List<RemoteTestSet>();
                foreach (TestSetView testSet in testSets)
                {
                    RemoteTestSet remoteTestSet = new RemoteTestSet();
                    PopulationFunctions.PopulateTestSet(remoteTestSet, testSet);
                    int templateId = new TemplateManager().RetrieveForProject(testSet.ProjectId).ProjectTemplateId;
                    List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.TestSet, false, false, false);
                    PopulationFunctions.PopulateCustomProperties(remoteTestSet, testSet, customProperties);
                    returnValue.Add(remoteTestSet);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveForOwner");
                Logger.Flush();
                return returnValue;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveForOwner", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Moves an existing test set to a different folder
        /// </summary>
        /// <param name="credentials">The user's authentication token</param>
        /// <param name="projectId">The id of the project the test set is in</param>
        /// <param name="testSetId">The id of the test set to be moved</param>
        /// <param name="destinationTestSetFolderId">The destinationTestSetFolderId (null means the project root)</param>
        public void TestSet_Move(
            RemoteCredentials credentials,
            int projectId,
            int testSetId,
            int? destinationTestSetFolderId)
        {
            // The check order is authentication, project connection, then Modify permission. A
            // failure at any step ends the call before the test set is read.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Move");
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Move");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure the user is connected to the specified project and is authorized
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Move");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            // Moving changes the test set, so Modify permission on test sets is required here, not
            // the View permission the read methods check.
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Move");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestSets);
            }

            try
            {
                // One manager instance serves the lookup, the folder check and the update, so all
                // three steps go through the same object.
                TestSetManager testSetManager = new TestSetManager();

                //First make sure the test set exists, and it belongs to project
                TestSet testSet = testSetManager.RetrieveById(projectId, testSetId, false);
                // The owning project is compared as well as looked up, so a test set id from
                // another project is refused with an "ItemNotBelongToProject" fault rather than
                // moved across projects.
                if (testSet.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Next chech that the destination folderId exists and belongs to the project
                if (destinationTestSetFolderId.HasValue)
                {
                    // Only a non-null destination is looked up. A null destination skips these
                    // checks and is passed straight through, which the documented contract treats
                    // as the project root.
                    TestSetFolder testSetFolder = testSetManager.TestSetFolder_GetById(destinationTestSetFolderId.Value);
                    if (testSetFolder == null)
                    {
                        throw new ArtifactNotExistsException();
                    }
                    // The folder must belong to the same project as the test set; otherwise a set
                    // could be placed in another project's folder tree.
                    if (testSetFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }
                }

                //Finally we need to move the test set
                testSetManager.TestSet_UpdateFolder(testSetId, destinationTestSetFolderId, false);
            }
            catch (ArtifactNotExistsException exception)
            {
                // A missing test set or a missing destination folder both end here: the method
                // logs a warning and the caller receives a fault, and nothing
                // is moved.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_Move", "Unable to locate requested test set", "Application");
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the test case mapping for a specific test set
        /// </summary>
        /// <param name="credentials">The user's authentication token</param>
        /// <param name="projectId">The id of the project the test set is in</param>
        /// <param name="testSetId">The id of the test set being requested</param>
        /// <returns>The list of test cases mapped to the test set</returns>
        public List<RemoteTestSetTestCaseMapping> TestSet_RetrieveTestCaseMapping(RemoteCredentials credentials, int projectId, int testSetId)
        {
            // The checks run in the same order as in TestSet_Move, but the final check uses View
            // on test cases.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveTestCaseMapping");
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveTestCaseMapping");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure the user is connected to the specified project and is authorized
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveTestCaseMapping");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            // Reading the mapping requires View permission on test cases, not test sets, so a user
            // who can only see test sets is refused here.
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveTestCaseMapping");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
            }

            TestSetManager testSetManager = new TestSetManager();
            try
            {
                //First make sure the test set exists, and it belongs to project
                TestSet testSet = testSetManager.RetrieveById(projectId, testSetId, false);
                // Same cross-project guard as in TestSet_Move: the set must belong to the project
                // the caller was authorized for.
                if (testSet.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Get the test case mapping to the test set
                List<TestSetTestCaseView> testSetTestCases = testSetManager.RetrieveTestCases(testSetId, false);

                //Next we need to return the new mapping
                var returnValue = new List<RemoteTestSetTestCaseMapping>();
                foreach (TestSetTestCaseView testSetTestCase in testSetTestCases)
                {
                    RemoteTestSetTestCaseMapping remoteTestSetTestCase = new RemoteTestSetTestCaseMapping();
                    // The object is added to the list before its fields are set. This is harmless
                    // because the list holds a reference to the same object.
                    returnValue.Add(remoteTestSetTestCase);

                    //Now populate the fields
                    remoteTestSetTestCase.TestSetTestCaseId = testSetTestCase.TestSetTestCaseId;
                    remoteTestSetTestCase.TestSetId = testSetTestCase.TestSetId;
                    remoteTestSetTestCase.TestCaseId = testSetTestCase.TestCaseId;
                    remoteTestSetTestCase.OwnerId = testSetTestCase.OwnerId;
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveTestCaseMapping");
                Logger.Flush();
                return returnValue;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_RetrieveTestCaseMapping", "Unable to locate requested test case", "Application");
                Logger.Flush();
                return null;
            }
        }

        /// <summary>
        /// Adds a new test case mapping to the specified test set
        /// </summary>
        /// <param name="credentials">The user's authentication token</param>
        /// <param name="projectId">The id of the project the test set is in</param>
        /// <param name="remoteTestSetTestCaseMapping">The test set to test case mapping object</param>
        /// <param name="existingTestSetTestCaseId">If cloning an existing test set test case, its TestSetTestCaseId</param>
        /// <param name="parameters">Zero, one or more test set parameters</param>
        public List<RemoteTestSetTestCaseMapping> TestSet_AddTestMapping(
            RemoteCredentials credentials, int projectId,
            RemoteTestSetTestCaseMapping remoteTestSetTestCaseMapping, int? existingTestSetTestCaseId,
            List<RemoteTestSetTestCaseParameter> parameters)
        {
            // Adds one test case to a test set, optionally cloning an existing test set test case
            // and giving it parameter values. It returns the new mapping with its id filled in.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_AddTestMapping");
            if (!IsAuthenticated(credentials))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_AddTestMapping");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = credentials.UserId;

            //Make sure the user is connected to the specified project and is authorized
            if (!IsAuthorized(credentials, projectId))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_AddTestMapping");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId));
            }
            // Adding a mapping is checked against Modify permission on test cases, not test sets,
            // matching the permission the mapping read checks.
            if (!IsAuthorized(credentials, projectId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Modify))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_AddTestMapping");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
            }

            // Failures are logged and flushed before rethrowing, so an error in AddTestCase is
            // recorded even though it still reaches the caller.
            try
            {
                TestSetManager testSetManager = new TestSetManager();
                int testSetTestCaseId;

                //Need to see if we have custom test parameters
                if (parameters != null && parameters.Count > 0)
                {
                    //Prepare the custom properties
                    Dictionary<string, string> parameterValues = new Dictionary<string, string>();
                    foreach (RemoteTestSetTestCaseParameter testCaseParam in parameters)
                    {
                        // Dictionary.Add throws ArgumentException if two parameters share a Name.
                        // The outer catch logs that exception and rethrows it, and no test case is
                        // added.
                        parameterValues.Add(testCaseParam.Name, testCaseParam.Value);
                    }

                    //Add the test case mapping to the test set
                    testSetTestCaseId =
                        testSetManager.AddTestCase(
                            projectId,
                            remoteTestSetTestCaseMapping.TestSetId,
                            remoteTestSetTestCaseMapping.TestCaseId,
                            remoteTestSetTestCaseMapping.OwnerId,
                            existingTestSetTestCaseId,
                            parameterValues
                        );
                }
                else
                {
                    //Add the test case mapping to the test set
                    testSetTestCaseId =
                        testSetManager.AddTestCase(
                            projectId,
                            remoteTestSetTestCaseMapping.TestSetId,
                            remoteTestSetTestCaseMapping.TestCaseId,
                            remoteTestSetTestCaseMapping.OwnerId,
                            existingTestSetTestCaseId,
                            null
                        );
                }

                //Next we need to return the new mapping
                var returnValue = new List<RemoteTestSetTestCaseMapping>();
                // The caller's own mapping object is updated with the new id and returned inside a
                // one-element list. The other fields are echoed back as sent and are not re-read
                // from storage.
                remoteTestSetTestCaseMapping.TestSetTestCaseId = testSetTestCaseId;
                returnValue.Add(remoteTestSetTestCaseMapping);
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_AddTestMapping");
                Logger.Flush();
                return returnValue;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.SoapService::TestSet_AddTestMapping", exception);
                Logger.Flush();
                throw;
            }
        }
        #endregion
    }
}
