using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services.Utils;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// This service contains the test set related web methods
    /// </summary>
    public partial class SoapService
    {
        #region Test Sets

        /// <summary>
        /// Used to count the total number of test sets in the specified testset folder
        /// </summary>
        /// <param name="testSetFolderId">The testset folder to retrieve the test sets for</param>
        /// <param name="remoteFilters">A list of filters to apply to the query [optional]</param>
        /// <param name="releaseId">The release to restrict the count to (optional)</param>
        /// <returns>The total number of test sets</returns>
        /// <exception cref="FaultException">Thrown if there are validation issues</exception>
        public long TestSet_CountForFolder(int? testSetFolderId, List<Services.v5_0.DataObjects.RemoteFilter> remoteFilters, int? releaseId)
        {
            // This method, unlike the others, does not flush the logger on any exit path.
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_CountForFolder");
            
            //First make sure we're authenticated and currently connected to a project
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_CountForFolder");
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            // userId is read here but not used later in this method.
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_CountForFolder");
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Ensure that the user has permissions to view test sets
            if ((ProjectRolePermissions == null) || (ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestSet, (int)DataModel.Permission.PermissionEnum.View) == null))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_CountForFolder");
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestSets);
            }

            Business.TestSetManager testSetManager = new Business.TestSetManager();
            Hashtable filtersData = DataObjects.PopulationFunctions.PopulateFilters(remoteFilters);
            long count;
            if (releaseId.HasValue)
            {
                // The arguments after the filters match the ones given to Count below, so the
                // release and non-release counts differ only in the release restriction.
                count = testSetManager.CountByRelease(projectId, releaseId.Value, filtersData, 0.0, testSetFolderId, false, false);
            }
            else
            {
                count = testSetManager.Count(projectId, filtersData, 0.0, testSetFolderId, false, false);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_CountForFolder");
            return count;
        }

        /// <summary>
        /// Retrieves a list of test sets for the currently logged-in project
        /// </summary>
        /// <param name="remoteFilters">A list of filters to apply, an empty list means no filtering [optional]</param>
        /// <param name="remoteSort">The field to sort by [optional]</param>
        /// <param name="startingRow">The starting row [optional, defaults to 1]</param>
        /// <param name="numberOfRows">How many rows to retrieve [optional]</param>
        /// <param name="releaseId">Alternative release to restrict to</param>
        /// <returns>Array of test sets</returns>
        /// <exception cref="FaultException">Thrown if there are validation issues</exception>
        public List<Services.v5_0.DataObjects.RemoteTestSet> TestSet_Retrieve(List<Services.v5_0.DataObjects.RemoteFilter> remoteFilters, Services.v5_0.DataObjects.RemoteSort remoteSort, int startingRow, int numberOfRows, int? releaseId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_Retrieve");

            //First make sure we're authenticated and currently connected to a project
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_Retrieve");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_Retrieve");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Ensure that the user has permissions to view test sets
            if ((ProjectRolePermissions == null) || (ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestSet, (int)DataModel.Permission.PermissionEnum.View) == null))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_Retrieve");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestSets);
            }

            //Create result variables
            List<Services.v5_0.DataObjects.RemoteTestSet> remoteTestSets = new List<Services.v5_0.DataObjects.RemoteTestSet>();
            // Custom property definitions are held per template rather than per project, so the
            // project's template id is looked up first.
            int projectTemplateId = new Business.TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Transform the input parameters
            Hashtable filtersData = DataObjects.PopulationFunctions.PopulateFilters(remoteFilters);
            Business.TestSetManager testSetManager = new Business.TestSetManager();
            // The definitions are fetched once, before the loop, and reused for every row instead
            // of being reread for each test set.
            List<DataModel.CustomProperty> customProperties = new Business.CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, DataModel.Artifact.ArtifactTypeEnum.TestSet, false, false, false);

            //We need to see if we're retrieving by a specific release to return the release linkage information
            if (releaseId.HasValue)
            {
                // Passing -999 where the folder method passes testSetFolderId keeps the folder
                // restriction out of this query. Only the project, release, filters and paging
                // decide which rows come back.
                foreach (DataModel.TestSetReleaseView testSet in testSetManager.RetrieveByReleaseId(projectId, releaseId.Value, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberOfRows, filtersData, 0.0, -999, false, true))
                {
                    Services.v5_0.DataObjects.RemoteTestSet remoteTestSet = new Services.v5_0.DataObjects.RemoteTestSet();
                    DataObjects.PopulationFunctions.PopulateTestSet(remoteTestSet, testSet);
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTestSet, testSet, customProperties);
                    remoteTestSets.Add(remoteTestSet);
                }
            }
            else
            {
                // Same -999 folder argument as the release branch, so both branches return test
                // sets from every folder in the project.
                foreach (DataModel.TestSetView testSet in testSetManager.Retrieve(projectId, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberOfRows, filtersData, 0.0, -999, false, true))
                {
                    Services.v5_0.DataObjects.RemoteTestSet remoteTestSet = new Services.v5_0.DataObjects.RemoteTestSet();
                    DataObjects.PopulationFunctions.PopulateTestSet(remoteTestSet, testSet);
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTestSet, testSet, customProperties);
                    remoteTestSets.Add(remoteTestSet);
                }
            }

            //Return results
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_Retrieve");
            Logger.Flush();
            return remoteTestSets;
        }

        /// <summary>
        /// Retrieves a list of test sets for the currently logged-in project in the specified test set folder
        /// </summary>
        /// <param name="testSetFolderId">The testset folder to retrieve the test sets for</param>
        /// <param name="remoteFilters">A list of filters to apply, an empty list means no filtering [optional]</param>
        /// <param name="remoteSort">The field to sort by [optional]</param>
        /// <param name="startingRow">The starting row [optional, defaults to 1]</param>
        /// <param name="numberOfRows">How many rows to retrieve [optional]</param>
        /// <param name="releaseId">Alternative release to restrict to</param>
        /// <returns>Array of test sets</returns>
        /// <exception cref="FaultException">Thrown if there are validation issues</exception>
        public List<Services.v5_0.DataObjects.RemoteTestSet> TestSet_RetrieveByFolder(int? testSetFolderId, List<Services.v5_0.DataObjects.RemoteFilter> remoteFilters, Services.v5_0.DataObjects.RemoteSort remoteSort, int startingRow, int numberOfRows, int? releaseId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_RetrieveByFolder");

            //First make sure we're authenticated and currently connected to a project
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_RetrieveByFolder");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_RetrieveByFolder");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Ensure that the user has permissions to view test sets
            if ((ProjectRolePermissions == null) || (ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestSet, (int)DataModel.Permission.PermissionEnum.View) == null))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_RetrieveByFolder");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestSets);
            }

            //Create result variables
            List<Services.v5_0.DataObjects.RemoteTestSet> remoteTestSets = new List<Services.v5_0.DataObjects.RemoteTestSet>();
            int projectTemplateId = new Business.TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Transform the input parameters
            Hashtable filtersData = DataObjects.PopulationFunctions.PopulateFilters(remoteFilters);
            Business.TestSetManager testSetManager = new Business.TestSetManager();
            List<DataModel.CustomProperty> customProperties = new Business.CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, DataModel.Artifact.ArtifactTypeEnum.TestSet, false, false, false);

            //We need to see if we're retrieving by a specific release to return the release linkage information
            if (releaseId.HasValue)
            {
                // With a release, each row is a TestSetReleaseView, so the release linkage
                // information is included in what PopulateTestSet receives.
                foreach (DataModel.TestSetReleaseView testSet in testSetManager.RetrieveByReleaseId(projectId, releaseId.Value, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberOfRows, filtersData, 0.0, testSetFolderId, false, true))
                {
                    Services.v5_0.DataObjects.RemoteTestSet remoteTestSet = new Services.v5_0.DataObjects.RemoteTestSet();
                    DataObjects.PopulationFunctions.PopulateTestSet(remoteTestSet, testSet);
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTestSet, testSet, customProperties);
                    remoteTestSets.Add(remoteTestSet);
                }
            }
            else
            {
                // A null testSetFolderId is passed through unchanged. Whether that means the root
                // folder or no folder filter is decided by TestSetManager.
                foreach (DataModel.TestSetView testSet in testSetManager.Retrieve(projectId, remoteSort.PropertyName, remoteSort.SortAscending, startingRow, numberOfRows, filtersData, 0.0, testSetFolderId, false, true))
                {
                    Services.v5_0.DataObjects.RemoteTestSet remoteTestSet = new Services.v5_0.DataObjects.RemoteTestSet();
                    DataObjects.PopulationFunctions.PopulateTestSet(remoteTestSet, testSet);
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTestSet, testSet, customProperties);
                    remoteTestSets.Add(remoteTestSet);
                }
            }

            //Return results
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_RetrieveByFolder");
            Logger.Flush();
            return remoteTestSets;
        }

        /// <summary>
        /// Retrieves a list of test sets that are owned by the currently authenticated user
        /// </summary>
        /// <returns>Array of test sets</returns>
        /// <exception cref="FaultException">Thrown if there are validation issues</exception>
        public List<Services.v5_0.DataObjects.RemoteTestSet> TestSet_RetrieveForOwner()
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_RetrieveForOwner");

            //First make sure we're authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_RetrieveForOwner");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;

            // This method checks only authentication and never project connection or role
            // permissions, because results are limited to the caller's own test sets across
            // projects.
            try
            {
                //Retrieve our test sets
                List<DataModel.TestSetView> testSets = new Business.TestSetManager().RetrieveByOwnerId(userId, null, false);
                // Test sets owned by the user can come from any project, so the definitions are
                // loaded per project template.

                //Convert to the output format
                List<Services.v5_0.DataObjects.RemoteTestSet> remoteTestSets = new List<Services.v5_0.DataObjects.RemoteTestSet>();
                foreach (DataModel.TestSetView testSet in testSets)
                {
                    int projectTemplateId = new Business.TemplateManager().RetrieveForProject(testSet.ProjectId).ProjectTemplateId;
                    List<DataModel.CustomProperty> customProperties = new Business.CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, DataModel.Artifact.ArtifactTypeEnum.TestSet, false, false, false);

                    Services.v5_0.DataObjects.RemoteTestSet remoteTestSet = new Services.v5_0.DataObjects.RemoteTestSet();
                    DataObjects.PopulationFunctions.PopulateTestSet(remoteTestSet, testSet);
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTestSet, testSet, customProperties);
                    remoteTestSets.Add(remoteTestSet);
                }

                //Return results
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_RetrieveForOwner");
                Logger.Flush();
                return remoteTestSets;
            }
            catch (Exception exception)
            {
                //Log the exception
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_RetrieveForOwner", exception);
                // ConvertExceptions turns the exception into the fault returned to the client,
                // unlike the mapping methods, which rethrow the original exception.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Moves a test set to another test set folder
        /// </summary>
        /// <param name="testSetId">The id of the test set to move</param>
        /// <param name="destinationTestSetFolderId">The id of the destination test set folder (optional)</param>
        /// <exception cref="FaultException">Thrown if any information was invalid and could not be removed</exception>
        public void TestSet_Move(int testSetId, int? destinationTestSetFolderId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_Move");

            //First make sure we're authenticated user
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_Move");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_Move");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Ensure that the user has permissions to modify test sets
            if ((ProjectRolePermissions == null) || (ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestSet, (int)DataModel.Permission.PermissionEnum.Edit) == null))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_Move");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestSets);
            }

            // Unlike the count and retrieve methods, the work here is wrapped so that only
            // ArtifactNotExistsException is absorbed; any other exception propagates unchanged.
            try
            {
                Business.TestSetManager testSetManager = new Business.TestSetManager();
                DataModel.TestSet testSet = testSetManager.RetrieveById(projectId, testSetId, false);
                // RetrieveById is already scoped by projectId, so this comparison is a second
                // guard that rejects a test set from another project before any change is made.
                if (testSet.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                // A null destination skips the folder checks and is passed straight through, so
                // the move puts the test set outside any folder.
                if (destinationTestSetFolderId.HasValue)
                {
                    DataModel.TestSetFolder testSetFolder = testSetManager.TestSetFolder_GetById(destinationTestSetFolderId.Value);
                    if (testSetFolder == null)
                    {
                        // A destination folder that does not exist is routed into the same handler
                        // as a missing test set, so both cases end with a logged warning and no
                        // fault.
                        throw new Business.ArtifactNotExistsException();
                    }
                    // The folder must belong to the connected project as well as the test set,
                    // otherwise a test set could be moved into another project's folder tree.
                    if (testSetFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }
                }

                // This runs only after both the test set and the destination folder have passed
                // the project checks, so the order of the checks above must stay ahead of the
                // update.
                testSetManager.TestSet_UpdateFolder(testSetId, destinationTestSetFolderId, false);
            }
            catch (Business.ArtifactNotExistsException)
            {
                // The warning is logged and the method returns normally, so the caller cannot tell
                // a missing test set or folder from a successful move. Faults raised inside the
                // try, such as ItemNotBelongToProject, are not caught here and still reach the
                // client.
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_Move", "Unable to locate requested test set", "Application");
                Logger.Flush();
            }
        }

        /// <summary>
        /// Retrieves the list of test cases associated with the specified test set
        /// </summary>
        /// <param name="testSetId">The id of the test set</param>
        /// <returns>List of matching test cases (contains no documents or detailed step data)</returns>
        /// <exception cref="FaultException">Thrown if the user doesn't have permission to view the report</exception>
        public List<Services.v5_0.DataObjects.RemoteTestSetTestCaseMapping> TestSet_RetrieveTestCaseMapping(int testSetId)
        {
            // The method name is held in a constant and joined to the class prefix, so every log
            // call in this method uses the same event name.
            const string METHOD_NAME = "TestSet_RetrieveTestCaseMapping";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);

            //First make sure we're authenticated and currently connected to a project
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Ensure that the user has permissions to view test cases
            if ((ProjectRolePermissions == null) || (ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestCase, (int)DataModel.Permission.PermissionEnum.View) == null))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestCases);
            }

            //Create the business object
            Business.TestSetManager testSetManager = new Business.TestSetManager();

            try
            {
                //Make sure the test set belongs to the current project
                DataModel.TestSet testSet = testSetManager.RetrieveById(projectId, testSetId, false);
                // The project check happens before the mappings are read, so a caller connected to
                // one project cannot list the test cases of another project's test set.
                if (testSet.ProjectId != projectId)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                    Logger.Flush();
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Execute the method
                List<DataModel.TestSetTestCaseView> testSetTestCases = testSetManager.RetrieveTestCases(testSetId, false);

                //Populate the interim objects
                List<Services.v5_0.DataObjects.RemoteTestSetTestCaseMapping> remoteTestSetTestCases = new List<Services.v5_0.DataObjects.RemoteTestSetTestCaseMapping>();
                foreach (DataModel.TestSetTestCaseView testSetTestCase in testSetTestCases)
                {
                    //Create the remote object and add to the list
                    Services.v5_0.DataObjects.RemoteTestSetTestCaseMapping remoteTestSetTestCase = new Services.v5_0.DataObjects.RemoteTestSetTestCaseMapping();
                    // The object is added to the list before its fields are set; this is harmless
                    // because the list holds a reference and every field is filled in before the
                    // list is returned.
                    remoteTestSetTestCases.Add(remoteTestSetTestCase);

                    //Populate the simple items
                    remoteTestSetTestCase.TestSetTestCaseId = testSetTestCase.TestSetTestCaseId;
                    remoteTestSetTestCase.TestSetId = testSetTestCase.TestSetId;
                    remoteTestSetTestCase.TestCaseId = testSetTestCase.TestCaseId;
                    remoteTestSetTestCase.OwnerId = testSetTestCase.OwnerId;
                }

                //Return the results
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME);
                Logger.Flush();
                return remoteTestSetTestCases;
            }
            catch (Business.ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::" + METHOD_NAME, "Unable to locate requested test case", "Application");
                Logger.Flush();
                // A missing test set gives the client null rather than an empty list or a fault,
                // so callers must check for null as well as for zero items.
                return null;
            }
        }

        /// <summary>
        /// Adds a single test mapping to a test set
        /// </summary>
        /// <param name="remoteTestSetTestCaseMapping">The test mapping</param>
        /// <param name="existingTestSetTestCaseId">Id of an existing mapping that is being moved out of the specific testset</param>
        /// <param name="parameters">A list of parameters that apply to the test case</param>
        /// <returns>List of test set test cases updated</returns>
        /// <exception cref="FaultException">Thrown if there are any permissions problems</exception>
        public List<Services.v5_0.DataObjects.RemoteTestSetTestCaseMapping> TestSet_AddTestMapping(Services.v5_0.DataObjects.RemoteTestSetTestCaseMapping remoteTestSetTestCaseMapping, int? existingTestSetTestCaseId, List<Services.v5_0.DataObjects.RemoteTestSetTestCaseParameter> parameters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_AddTestMapping");

            //First make sure we're authenticated and connected to a project
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_AddTestMapping");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_AddTestMapping");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Ensure that the user has permissions to edit test cases
            if ((ProjectRolePermissions == null) || (ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestCase, (int)DataModel.Permission.PermissionEnum.Edit) == null))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_AddTestMapping");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
            }

            //Execute the method
            try
            {
                //Create the business object
                Business.TestSetManager testSetManager = new Business.TestSetManager();

                //Execute the method on the server(taking into account the optional parameters values)
                int testSetTestCaseId;
                // A null list and an empty list are treated the same way, and both pass null to
                // AddTestCase instead of an empty dictionary.
                if (parameters != null && parameters.Count > 0)
                {
                    //Convert to dictionary
                    Dictionary<string, string> parameterValues = new Dictionary<string, string>();
                    foreach (Services.v5_0.DataObjects.RemoteTestSetTestCaseParameter parameter in parameters)
                    {
                        // Dictionary.Add throws ArgumentException when two parameters share a
                        // name, and throws ArgumentNullException when a name is null. Either
                        // exception is caught below, logged and rethrown, so no mapping is added.
                        parameterValues.Add(parameter.Name, parameter.Value);
                    }
                    testSetTestCaseId = testSetManager.AddTestCase(projectId, remoteTestSetTestCaseMapping.TestSetId, remoteTestSetTestCaseMapping.TestCaseId, remoteTestSetTestCaseMapping.OwnerId, existingTestSetTestCaseId, parameterValues);
                }
                else
                {
                    testSetTestCaseId = testSetManager.AddTestCase(projectId, remoteTestSetTestCaseMapping.TestSetId, remoteTestSetTestCaseMapping.TestCaseId, remoteTestSetTestCaseMapping.OwnerId, existingTestSetTestCaseId, null);
                }

                //Create the return result
                List<Services.v5_0.DataObjects.RemoteTestSetTestCaseMapping> remoteTestSetTestCases = new List<Services.v5_0.DataObjects.RemoteTestSetTestCaseMapping>();
                // The caller's own mapping object is returned with the new id filled in. Its other
                // fields are echoed back as sent rather than reread from the database.
                remoteTestSetTestCaseMapping.TestSetTestCaseId = testSetTestCaseId;
                remoteTestSetTestCases.Add(remoteTestSetTestCaseMapping);

                //Return the results
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_AddTestMapping");
                Logger.Flush();
                return remoteTestSetTestCases;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_AddTestMapping", exception);
                Logger.Flush();
                // A bare throw keeps the original exception and its stack trace; unlike
                // TestSet_RetrieveForOwner it is not passed through ConvertExceptions.
                throw;
            }
        }

        /// <summary>
        /// Removes a single test mapping from a test set
        /// </summary>
        /// <param name="remoteTestSetTestCaseMapping">The resource to remove</param>
        /// <exception cref="FaultException">Thrown if there are any permissions problems</exception>
        public void TestSet_RemoveTestMapping(Services.v5_0.DataObjects.RemoteTestSetTestCaseMapping remoteTestSetTestCaseMapping)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_RemoveTestMapping");

            //First make sure we're authenticated and connected to a project
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_RemoveTestMapping");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = AuthenticatedUserId;
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_RemoveTestMapping");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = AuthorizedProject;

            //Ensure that the user has permissions to edit test cases
            if ((ProjectRolePermissions == null) || (ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(ProjectRoleId, (int)DataModel.Artifact.ArtifactTypeEnum.TestCase, (int)DataModel.Permission.PermissionEnum.Edit) == null))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_RemoveTestMapping");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestCases);
            }

            //Execute the method
            try
            {
                //Create the business object
                Business.TestSetManager testSetManager = new Business.TestSetManager();
                // Removal is keyed on TestSetTestCaseId within the given test set, so the
                // TestCaseId and OwnerId on the incoming mapping are ignored here.
                testSetManager.RemoveTestCase(projectId, remoteTestSetTestCaseMapping.TestSetId, remoteTestSetTestCaseMapping.TestSetTestCaseId);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_RemoveTestMapping", exception);
                Logger.Flush();
                throw;
            }

            //Return the results
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.SoapService::TestSet_RemoveTestMapping");
            Logger.Flush();
        }

        /// <summary>
        /// Retrieves the comments on the specified test set item
        /// </summary>
        /// <param name="TestSetId">Id of the test set</param>
        /// <returns>List of comments with the comment text and user</returns>
        /// <exception cref="FaultException">Thrown if the user doesn't have permission to view the test set</exception>
        public List<Services.v5_0.DataObjects.RemoteComment> TestSet_RetrieveComments(int TestSetId)
        {
            List<Services.v5_0.DataObjects.RemoteComment> remoteComments = new List<Services.v5_0.DataObjects.RemoteComment>();
            // Ids of zero or less skip the lookup entirely and return an empty list, not a fault.
            if (TestSetId > 0)
            {
                // This method does no authentication or permission checks of its own, so any such
                // checks are left to commentRetrieve.
                remoteComments = commentRetrieve(TestSetId, DataModel.Artifact.ArtifactTypeEnum.TestSet);
            }
            return remoteComments;
        }

        /// <summary>
        /// Adds a new comment to a test set (requires the comment permissions)
        /// </summary>
        /// <param name="remoteComment">The text to the comment</param>
        /// <returns>Returns the newly created comment with the new ID</returns>
        /// <exception cref="FaultException">Thrown if the user doesn't have permission to add comments</exception>
        public Services.v5_0.DataObjects.RemoteComment TestSet_CreateComment(Services.v5_0.DataObjects.RemoteComment remoteComment)
        {
            // All validation and permission checks for the new comment happen in createComment;
            // this method only fixes the artifact type to TestSet.
            return createComment(remoteComment, DataModel.Artifact.ArtifactTypeEnum.TestSet);
        }

        #endregion
    }
}
