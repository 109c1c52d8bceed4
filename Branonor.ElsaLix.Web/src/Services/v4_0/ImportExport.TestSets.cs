using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Data;
using System.Linq;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Utils;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    public partial class ImportExport
    {
        /// <summary>
        /// Retrieves a list of test sets for the currently connected project
        /// </summary>
        /// <param name="remoteFilters">The filters to be applied to the test set list</param>
        /// <param name="startingRow">What row should be started at (1-based)</param>
        /// <param name="numberOfRows">How many rows shoult be retrieved</param>
        /// <returns>List of test sets, sorted by their test set number
        ///   Returned as a list of objects rather than a proper XML array
        ///   in order to get round the SoapArrayOrder problem (this way we can
        ///   have multiple types of objects within our list (such as planguage
        ///   attributes)
        /// </returns>
        /// <exception cref="SoapException">Thrown if any problems</exception>
        public List<RemoteTestSet> TestSet_Retrieve(List<RemoteFilter> remoteFilters, int startingRow, int numberOfRows)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_Retrieve");

            //Verify that we are logged-in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_Retrieve");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Verify that we are authorized to access project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_Retrieve");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Verify that we have permission to view test sets in this product
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestSet, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_Retrieve");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestSets);
            }

            int projectTemplateId = new Business.TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

            //Populate our filter hashtable
            Hashtable filterHashTable = PopulationFunctions.PopulateFilters(remoteFilters);

            TestSetManager testSetManager = new TestSetManager();
            // Fetches test sets sorted by name from the given 1-based starting row; the indent
            // levels assigned below come from list order, not from any stored position, so the
            // sort decides where each test set lands in the tree.
            List<TestSetView> testSets = testSetManager.Retrieve(projectId, "Name", true, startingRow, numberOfRows, filterHashTable, 0, -999, false, true);
            List<TestSetFolderHierarchyView> testSetFolders = testSetManager.TestSetFolder_GetList(projectId);
            // Groups by folder id so each folder's test sets can be placed right after that
            // folder; test sets with no folder fall into the group with a null key and are emitted
            // last.
            List<IGrouping<int?, TestSetView>> testSetsGrouped = testSets.GroupBy(t => t.TestSetFolderId).ToList();

            //Get the custom properties for test sets
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestSet);

            List<RemoteTestSet> retTestSets = new List<RemoteTestSet>();

            //First do the top-level test sets and add their child ones there
            foreach (TestSetFolderHierarchyView testSetFolder in testSetFolders)
            {
                RemoteTestSet testSetFolderXml = new RemoteTestSet();
                // Folders go into the same list as test sets, converted by the overload that takes
                // the project id, and each is followed at once by its own test sets so the output
                // stays in tree order.
                PopulationFunctions.PopulateTestSet(projectId, testSetFolderXml, testSetFolder);
                retTestSets.Add(testSetFolderXml);

                //See if we have any test sets in this folder
                IGrouping<int?, TestSetView> testSetFound = testSetsGrouped.FirstOrDefault(f => f.Key == testSetFolder.TestSetFolderId);
                // A folder with no test sets on the current page has no group here and is emitted
                // alone.
                if (testSetFound != null)
                {
                    List<TestSetView> tests = testSetFound.ToList();
                    if (tests != null && tests.Count > 0)
                    {
                        //Need to populate the indent level that will correspond to the child (after any subfolders)
                        TestSetFolderHierarchyView maxChildFolder = testSetFolders.Where(f => f.IndentLevel.Length == testSetFolder.IndentLevel.Length + 3 && f.IndentLevel.StartsWith(testSetFolder.IndentLevel)).OrderByDescending(f => f.IndentLevel).FirstOrDefault();
                        string testSetIndentLevel = (maxChildFolder == null) ? testSetFolder.IndentLevel + "AAA" : HierarchicalList.IncrementIndentLevel(maxChildFolder.IndentLevel);
                        foreach (TestSetView tstView in tests)
                        {
                            //Populate with custom properties and indent level
                            RemoteTestSet testSetXml = new RemoteTestSet();
                            PopulationFunctions.PopulateTestSet(testSetXml, tstView, testSetIndentLevel);
                            PopulationFunctions.PopulateCustomProperties(testSetXml, tstView, customProperties);
                            retTestSets.Add(testSetXml);

                            //Increment the indent level for next test set
                            testSetIndentLevel = HierarchicalList.IncrementIndentLevel(testSetIndentLevel);
                        }
                    }
                }
            }

            //Need to populate the indent level that will correspond to the root-level test sets
            //Find the top-most test set folder
            TestSetFolderHierarchyView topTestSetFolder = testSetFolders.Where(f => f.IndentLevel.Length == 3).OrderByDescending(f => f.IndentLevel).FirstOrDefault();
            string testSetRootIndentLevel;
            if (topTestSetFolder == null)
            {
                // With no folders at all, root test sets start at the first top-level position.
                testSetRootIndentLevel = "AAA";
            }
            else
            {
                //We now add another indent level on so that we can place root test sets at the bottom
                testSetRootIndentLevel = HierarchicalList.IncrementIndentLevel(topTestSetFolder.IndentLevel); ;
            }

            //Now add the root test sets (have no folder)
            IGrouping<int?, TestSetView> noFolderTestSets = testSetsGrouped.FirstOrDefault(f => f.Key == null);
            if (noFolderTestSets != null)
            {
                List<TestSetView> tests = noFolderTestSets.ToList();
                if (tests != null && tests.Count > 0)
                {
                    //Need to populate the indent level that will correspond to the child
                    string testSetIndentLevel = testSetRootIndentLevel;
                    foreach (TestSetView tstView in tests)
                    {
                        //Populate with custom properties and indent level
                        RemoteTestSet testSetXml = new RemoteTestSet();
                        PopulationFunctions.PopulateTestSet(testSetXml, tstView, testSetIndentLevel);
                        PopulationFunctions.PopulateCustomProperties(testSetXml, tstView, customProperties);
                        retTestSets.Add(testSetXml);

                        //Increment the indent level for next test set
                        testSetIndentLevel = HierarchicalList.IncrementIndentLevel(testSetIndentLevel);
                    }
                }
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_Retrieve");
            Logger.Flush();
            return retTestSets;
        }

        /// <summary>
        /// Retrieves the list of test sets that you own (across all projects)
        /// </summary>
        /// <returns>The list of test sets</returns>
        public List<RemoteTestSet> TestSet_RetrieveForOwner()
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_RetrieveForOwner");

            //Verify that we are logged-in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_RetrieveForOwner");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            try
            {
                //Get the list of test sets
                List<TestSetView> testSetsView = new TestSetManager().RetrieveByOwnerId(userId, null, false);

                //Get the custom properties for test sets (per project template)

                //Transform them into remote test sets since the PublicService object has methods exposed
                List<RemoteTestSet> remoteTestSets = new List<RemoteTestSet>();
                foreach (TestSetView testSetView in testSetsView)
                {
                    //First create the main test set
                    RemoteTestSet remoteTestSet = new RemoteTestSet();
                    // An empty indent level is passed since this list is flat and has no tree
                    // position.
                    PopulationFunctions.PopulateTestSet(remoteTestSet, testSetView, "");
                    int projectTemplateId = new TemplateManager().RetrieveForProject(testSetView.ProjectId).ProjectTemplateId;
                    List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestSet, false, false, false);
                    PopulationFunctions.PopulateCustomProperties(remoteTestSet, testSetView, customProperties);
                    remoteTestSets.Add(remoteTestSet);
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_RetrieveForOwner");
                Logger.Flush();
                return remoteTestSets;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_RetrieveForOwner", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a single test set for the currently connected project
        /// </summary>
        /// <param name="testSetId">The id of the test set to retrieve</param>
        /// <returns>The available test set details</returns>
        /// <exception cref="SoapException">Thrown if any problems</exception>
        public RemoteTestSet TestSet_RetrieveById(int testSetId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_RetrieveById");

            //Verify that we are logged-in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_RetrieveById");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Verify that we are authorized to access project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_RetrieveById");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Verify that we have permission to view test sets in this product
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestSet, (int)Project.PermissionEnum.View) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_RetrieveById");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedViewTestSets);
            }

            TestSetManager testSetManager = new TestSetManager();
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();

            //Actually retrieve the test set
            try
            {
                int projectTemplateId = new Business.TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;
                // Throws ArtifactNotExistsException when the id is unknown; the catch below turns
                // that into a null return rather than a fault.
                TestSetView testSetView = testSetManager.RetrieveById(projectId, testSetId);
                ArtifactCustomProperty customPropArtifact = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, testSetId, Artifact.ArtifactTypeEnum.TestSet);

                //Make sure test set belongs to the current project
                if (testSetView.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //Populate the remote objects for those items the user is authorized to access

                //First the test set
                RemoteTestSet remoteTestSet = new RemoteTestSet();
                PopulationFunctions.PopulateTestSet(remoteTestSet, testSetView, "");

                // A test set may have no saved custom property row; in that case the remote object
                // keeps no custom values.
                if (customPropArtifact != null)
                {
                    PopulationFunctions.PopulateCustomProperties(remoteTestSet, customPropArtifact);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_RetrieveById");
                Logger.Flush();
                //Return whatever we got
                return remoteTestSet;
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_RetrieveById", "Unable to locate requested test set");
                Logger.Flush();
                return null;
            }
        }

        /// <summary>
        /// Updates a test set
        /// </summary>
        /// <param name="remoteTestSet">The test set to be updated. Negative ids indicate a test set folder.</param>
        /// <exception cref="SoapException">Thrown if any problems</exception>
        public void TestSet_Update(RemoteTestSet remoteTestSet)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_Update");

            //Verify that the ID fields are set
            if (!remoteTestSet.TestSetId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_Update");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_TestSetIdMissing);
            }

            //Verify that we are logged-in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_Update");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Verify that we are authorized to access project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_Update");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Verify that we have permission to modify test sets in this product
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestSet, (int)Project.PermissionEnum.Modify) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_Update");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestSets);
            }


            try
            {
                //Next actually update the test set
                TestSetManager testSetManager = new TestSetManager();
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                int projectTemplateId = new Business.TemplateManager().RetrieveForProject(projectId).ProjectTemplateId;

                //If the testSetId is negative then we are updating a test set folder
                if (remoteTestSet.TestSetId < 0)
                {
                    TestSetFolder testSetFolder = testSetManager.TestSetFolder_GetById(-remoteTestSet.TestSetId.Value);

                    //Make sure the folder belongs to the current project
                    if (testSetFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }

                    //Now update with the new values
                    testSetFolder.StartTracking();
                    testSetFolder.Name = remoteTestSet.Name;
                    testSetFolder.Description = remoteTestSet.Description;
                    // The client's last update date is copied back so a stale copy from the client
                    // can raise OptimisticConcurrencyException, which is rethrown below.
                    testSetFolder.LastUpdateDate = remoteTestSet.LastUpdateDate;

                    testSetManager.TestSetFolder_Update(testSetFolder);
                }
                else
                {
                    //First retrieve the current test set and custom properties
                    TestSet testSet = testSetManager.RetrieveById2(projectId, remoteTestSet.TestSetId.Value, false, false);
                    ArtifactCustomProperty customPropArtifact = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, remoteTestSet.TestSetId.Value, Artifact.ArtifactTypeEnum.TestSet);

                    //Make sure test set belongs to the current project
                    if (testSet.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }

                    //Now update with the new values
                    Branonor.ElsaLix.Web.Services.v4_0.DataObjects.UpdateFunctions.UpdateTestSetData(testSet, remoteTestSet);
                    // Returns validation errors keyed by field instead of throwing, and may
                    // replace customPropArtifact through the ref argument.
                    Dictionary<string, string> errorList = Branonor.ElsaLix.Web.Services.v4_0.DataObjects.UpdateFunctions.UpdateCustomPropertyData(ref customPropArtifact, remoteTestSet, projectId, Artifact.ArtifactTypeEnum.TestSet, remoteTestSet.TestSetId.Value, projectTemplateId);

                    //Make sure there are not any custom property validation errors, if so then throw an exception
                    if (errorList != null && errorList.Count > 0)
                    {
                        throw CreateValidationException(errorList);
                    }

                    //Clone the artifacts before updating for notifications
                    Artifact oldTestSet = ArtifactHelper.Clone(testSet);
                    ArtifactCustomProperty oldCustomProps = CustomPropertyHelper.Clone(customPropArtifact);

                    // The test set is saved before its custom properties; if the second save fails
                    // the first is not rolled back here.
                    testSetManager.Update(testSet, userId);
                    customPropertyManager.ArtifactCustomProperty_Save(customPropArtifact, userId);

                    //Send any notifications
                    try
                    {
                        new NotificationManager().SendNotificationForArtifact(oldTestSet, oldCustomProps);
                    }
                    catch (Exception notifyException)
                    {
                        //Log the error but do not re-throw so that the main body of the program can finish
                        Logger.LogErrorEvent("TestSet_Update", notifyException, "Sending message for " + oldTestSet.ArtifactToken);
                    }
                }
            }
            catch (OptimisticConcurrencyException concurrencyException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_Update", concurrencyException.Message);
                throw ConvertExceptions(concurrencyException);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_Update", "Unable to locate requested test set");
                Logger.Flush();
            }
        }


        /// <summary>
        /// Moves a test set to a different folder
        /// </summary>
        /// <param name="testSetId">The id of the test set to be moved. Negative values specifies a test set folder</param>
        /// <param name="destinationTestSetFolderId">The id of the destination folder. Null value specifies the root folder. Negative values specifies test set folders</param>
        /// <exception cref="SoapException">Thrown if any problems</exception>
        public void TestSet_Move(int testSetId, int? destinationTestSetFolderId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_Move");

            //Verify that we are logged-in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_Move");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Verify that we are authorized to access project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_Move");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Verify that we have permission to modify test sets in this product
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestSet, (int)Project.PermissionEnum.Modify) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_Move");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedModifyTestSets);
            }


            try
            {
                TestSetManager testSetManager = new TestSetManager();

                //First retrieve the current test set to make sure it belongs to the right project (folder ids are same unnegated)
                TestSetView testSet = testSetManager.RetrieveById(projectId, testSetId);

                //Make sure test set belongs to the current project
                if (testSet.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //If we have a destination folder id, need to make sure it exists and belongs to the current project
                if (destinationTestSetFolderId.HasValue)
                {
                    // Destination folders may be passed either as the negative folder id or as the
                    // plain id; both refer to the same folder.
                    if (destinationTestSetFolderId.Value < 0)
                    {
                        destinationTestSetFolderId = -destinationTestSetFolderId;
                    }
                    TestSetFolder testSetFolder = testSetManager.TestSetFolder_GetById(destinationTestSetFolderId.Value);
                    // A missing destination is treated like a missing test set and ends the call
                    // through the catch below without a fault.
                    if (testSetFolder == null)
                    {
                        throw new ArtifactNotExistsException();
                    }
                    if (testSetFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }
                }

                //Move the test set
                testSetManager.TestSet_UpdateFolder(testSetId, destinationTestSetFolderId);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_Move", "Unable to locate requested test set");
                Logger.Flush();
            }
        }

        /// <summary>
        /// Deletes a test set. Marks it as deleted in the system (doesn't permanently delete)
        /// </summary>
        /// <param name="testSetId">The id of the test set to delete. Negative numbers indicate a test set folder.</param>
        /// <exception cref="SoapException">Thrown if any problems</exception>
        public void TestSet_Delete(int testSetId)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_Delete");

            //Verify that we are logged-in
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_Delete");
                Logger.Flush();
                throw CreateFault("SessionNotAuthenticated", Resources.Messages.Services_SessionNotAuthenticated);
            }
            int userId = this.AuthenticatedUserId;

            //Verify that we are authorized to access project
            if (!IsAuthorized)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_Delete");
                Logger.Flush();
                throw CreateFault("NotConnectedToProject", Resources.Messages.Services_NotConnectedToProject);
            }
            int projectId = this.AuthorizedProject;

            //Verify that we have permission to delete test sets in this product
            if (ProjectRolePermissions == null || ProjectRolePermissions.FindByProjectRoleIdArtifactTypeIdPermissionId(this.ProjectRoleId, (int)Artifact.ArtifactTypeEnum.TestSet, (int)Project.PermissionEnum.Delete) == null)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_Delete");
                Logger.Flush();
                throw CreateFault("AuthorizationViolation", Resources.Messages.Services_NotAuthorizedDeleteArtifactType);
            }

            try
            {
                //Now actually mark the test set as deleted
                TestSetManager testSetManager = new TestSetManager();

                //If negative, the test set id indicates a test set folder, so we need to delete that instead
                if (testSetId < 0)
                {
                    TestSetFolder testSetFolder = testSetManager.TestSetFolder_GetById(-testSetId);

                    //Make sure the folder exists and belongs to the current project
                    if (testSetFolder == null)
                    {
                        throw new ArtifactNotExistsException(Resources.Messages.TestSetDetails_ArtifactNotExists);
                    }
                    if (testSetFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }

                    //Delete the folder
                    testSetManager.TestSetFolder_Delete(projectId, -testSetId, userId);
                }
                else
                {
                    //First retrieve the current test set
                    TestSetView testSet = testSetManager.RetrieveById(projectId, testSetId);

                    //Make sure test set belongs to the current project
                    if (testSet.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }

                    //Delete the test set
                    testSetManager.MarkAsDeleted(userId, projectId, testSetId);
                }
            }
            catch (OptimisticConcurrencyException concurrencyException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_Delete", concurrencyException.Message);
                throw ConvertExceptions(concurrencyException);
            }
            catch (ArtifactNotExistsException)
            {
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.ImportExport::TestSet_Delete", "Unable to locate requested test set");
                Logger.Flush();
            }
        }
    }
}
