using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web;
using System.Security.Authentication;
using System.Xml.Serialization;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v4_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        #region Test Sets

        public void TestSet_Delete(string project_id, string test_set_id)
        {
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Delete");

            //Check that we've authenticated
            if (!this.IsAuthenticated)
            {
                // Every early exit logs and flushes before throwing, so the log shows the exit
                // even though the method never returns normally.
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Delete");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            // Authenticated sessions are still rejected when no user id is attached, since every
            // later check is keyed by that id.
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Delete");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the two ids to integers
            int userIdValue = userId.Value;
            // Non-numeric ids are turned into a fault by RestUtils before any database lookup or
            // authorization query runs.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");

            //Make sure we're authorized for the project (identity auth + project membership)
            ProjectManager projectManager = new ProjectManager();
            // Project membership is checked against the user's project list before the permission
            // check. Without it, the permission check alone would run for projects the user cannot
            // access.
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userIdValue);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Delete");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we're authorized for the function (artifact + permission)
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Create_Edit_Delete))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Delete");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
            }

            //Now mark that particular test set as deleted (if it's a folder then delete it and anything underneath)
            try
            {
                TestSetManager testSetManager = new TestSetManager();
                // A negative test set id names a folder rather than a test set. The folder id is
                // the absolute value, so -5 means folder 5.
                if (testSetId < 0)
                {
                    TestSetFolder testSetFolder = testSetManager.TestSetFolder_GetById(-testSetId);
                    if (testSetFolder == null)
                    {
                        throw new ArtifactNotExistsException(Resources.Messages.TestSetDetails_ArtifactNotExists);
                    }
                    else
                    {
                        // A folder from another project is rejected before any delete, so a user
                        // with rights in one project cannot remove folders in another by guessing
                        // ids.
                        if (testSetFolder.ProjectId != projectId)
                        {
                            throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                        }
                        else
                        {
                            // The folder id passed on is the negated request id, always positive
                            // here. Deleting a folder also removes everything beneath it.
                            testSetManager.TestSetFolder_Delete(projectId, -testSetId, userIdValue);
                        }
                    }
                }
                else
                {
                    // Positive ids are plain test sets. A missing id is expected to surface as
                    // ArtifactNotExistsException, which the catch below turns into a 404.
                    TestSet testSetBefore = testSetManager.RetrieveById(projectId, testSetId, false);
                    if (testSetBefore.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }
                    else
                    {
                        // Test sets are only marked as deleted here, while the folder branch above
                        // deletes.
                        testSetManager.MarkAsDeleted(userIdValue, projectId, testSetId);
                    }
                }
            }
            catch (OptimisticConcurrencyException exception)
            {
                Branonor.ElsaLix.Common.Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Delete", exception.Message);
                // Concurrency conflicts are logged as warnings and converted by the shared base
                // helper, so clients get the same fault shape as other endpoints.
                throw ConvertExceptions(exception);
            }
            catch (ArtifactNotExistsException)
            {
                //Error if artifact doesn't exist
                Branonor.ElsaLix.Common.Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Delete", Resources.Messages.TestSetDetails_ArtifactNotExists);
                Branonor.ElsaLix.Common.Logger.Flush();
                // Both a missing folder and a missing test set end as a 404 with the same message.
                // The caller cannot tell which kind of id was wrong.
                throw new WebFaultException<string>(Resources.Messages.TestSetDetails_ArtifactNotExists, HttpStatusCode.NotFound);
            }
        }

        public void TestSet_Move(string project_id, string test_set_id, string destination_test_set_folder_id)
        {
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Move");

            //Check that we've authenticated
            if (!this.IsAuthenticated)
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Move");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Move");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the ids to integers
            int userIdValue = userId.Value;
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");
            // A missing or empty destination id gives null, which passes straight to the update
            // and moves the test set out of any folder.
            int? destTestSetFolderId = RestUtils.ConvertToInt32Nullable(destination_test_set_folder_id, "destination_test_set_folder_id");

            //Make sure we're authorized for the project (identity auth + project membership)
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userIdValue);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Move");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we're authorized for the function (artifact + permission)
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Edit))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Move");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestSets, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Next we need to retrieve the test set that we're moving and check it belongs to the project
                TestSetManager testSetManager = new TestSetManager();
                // The test set is loaded first so it is known to exist and to belong to this
                // project before its destination is checked.
                TestSet testSetBefore = testSetManager.RetrieveById(projectId, testSetId, false);
                if (testSetBefore.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                //If we're trying to move the test set to a test set folder, make sure the folder exists and is valid
                if (destTestSetFolderId.HasValue)
                {
                    //A negative destination folder id is treated as the positive folder id
                    if (destTestSetFolderId.Value < 0)
                    {
                        // Destination folders accept either sign, so -7 and 7 both mean folder 7.
                        // This matches the negative-id-is-folder convention used by delete.
                        destTestSetFolderId = -destTestSetFolderId;
                    }
                    //Now retrieve it
                    TestSetFolder testSetFolder = testSetManager.TestSetFolder_GetById(destTestSetFolderId.Value);
                    // The destination folder must exist and belong to the same project before the
                    // test set is moved into it.
                    if (testSetFolder == null)
                    {
                        // This has no message, but the catch below supplies the test-set-not-found
                        // text for the response.
                        throw new ArtifactNotExistsException();
                    }

                    //Make sure it belongs to the correct project
                    if (testSetFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }
                }

                //Finally update the test set in question
                testSetManager.TestSet_UpdateFolder(testSetId, destTestSetFolderId, false);
            }
            catch (ArtifactNotExistsException)
            {
                //Error if artifact doesn't exist
                Branonor.ElsaLix.Common.Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Move", Resources.Messages.TestSetDetails_ArtifactNotExists);
                Branonor.ElsaLix.Common.Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.TestSetDetails_ArtifactNotExists, HttpStatusCode.NotFound);
            }
        }

        public long TestSet_Count1(string project_id)
        {
            // The unfiltered overload delegates with null filters, so both routes share the same
            // authorization checks.
            return TestSet_Count2(project_id, null);
        }

        public long TestSet_Count2(string project_id, List<RemoteFilter> remoteFilters)
        {
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Count");

            //Check that we've authenticated
            if (!this.IsAuthenticated)
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Count");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Count");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the project id to integer
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure we're authorized for the project (identity auth + project membership)
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Count");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we're authorized for the function (artifact + permission)
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.View))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Count");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSets, HttpStatusCode.Unauthorized);
            }

            //Now call the same code that we use for the view/export so that they are consistent
            System.Collections.Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);
            TestSetManager manager = new TestSetManager();
            long count = manager.Count(projectId, filters, 0, null, false, true);
            Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestSet_Count");
            return count;
        }

        #endregion

        #region Test Runs

        /// <summary>
        /// Creates new manual test runs for the specified project, based on the associated test set
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_set_id">The id of the test set to use as the basis for the new test runs</param>
        /// <returns>Array of RemoteManualTestRun</returns>
        public List<RemoteManualTestRun> TestRun_CreateFromTestSet(string project_id, string test_set_id)
        {
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestRun_CreateFromTestSet");

            //Check that we've authenticated
            if (!this.IsAuthenticated)
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestRun_CreateFromTestSet");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestRun_CreateFromTestSet");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the url parameter ids to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");

            //Make sure we're authorized for the project (identity auth + project membership)
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestRun_CreateFromTestSet");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we're authorized for the function (artifact + permission)
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.Create))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestRun_CreateFromTestSet");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTestRuns, HttpStatusCode.Unauthorized);
            }

            //Now we can call the actual business method to create the new test runs
            try
            {
                TestRunManager testRunManager = new TestRunManager();
                // Runs are created through the business layer, which receives the test set id
                // unchecked here. Ownership and existence are left to that call.
                TestRunsPending autoTestRuns = testRunManager.CreateFromTestSet(userId.Value, projectId, testSetId, false, null);

                //Convert the returned list of test runs into the remote format
                List<RemoteManualTestRun> manualTestRuns = new List<RemoteManualTestRun>();
                // Each pending run is converted to the remote shape before custom properties are
                // added. Properties are populated onto these remote objects afterwards.
                foreach (TestRun testRun in autoTestRuns.TestRuns)
                {
                    RemoteManualTestRun manualTestRun = new RemoteManualTestRun();
                    PopulationFunctions.PopulateManualTestRun(manualTestRun, testRun, projectId);
                    manualTestRuns.Add(manualTestRun);
                }

                //We need to get the custom properties from the parent test set
                //first load the template for the project
                TemplateManager templateManager = new TemplateManager();
                // Custom property definitions belong to the project's template, so the template id
                // is needed for every lookup below.
                int templateId = templateManager.RetrieveForProject(projectId).ProjectTemplateId;

                //now load the parent test set's custom property values
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                // This reads the test set's stored custom property values. When it returns null,
                // the set has none and the runs are returned without custom properties.
                ArtifactCustomProperty parentArtifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(
                    projectId, templateId, testSetId, Artifact.ArtifactTypeEnum.TestSet);
                if (parentArtifactCustomProperty != null)
                {
                    //now copy those custom properties to the child test runs
                    List<CustomProperty> testRunCustomPropertyList = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(
                        templateId, Artifact.ArtifactTypeEnum.TestRun, false, false, false);

                    //get an empty instance for the new test run custom props
                    ArtifactCustomProperty newArtifactCustomProperty = customPropertyManager.ArtifactCustomProperty_CreateNew(projectId, Artifact.ArtifactTypeEnum.TestRun, -1, testRunCustomPropertyList);
                    // Defaults are filled in first. Test run properties with no matching list on
                    // the parent keep their template defaults rather than staying empty.
                    newArtifactCustomProperty = customPropertyManager.CustomProperty_PopulateDefaults(templateId, newArtifactCustomProperty);

                    //iterate through the test set custom properties and copy any list values to the new instance
                    foreach (CustomProperty customPropertyDefinition in parentArtifactCustomProperty.CustomPropertyDefinitions)
                    {
                        // Only list-type properties are copied. Text, date and other kinds on the
                        // test set never reach the runs.
                        if (customPropertyDefinition.CustomPropertyListId.HasValue)
                        {
                            // Matching is by shared custom list, not by property number. Test set
                            // property 3 and test run property 8 match when both use the same
                            // list. The inner loop does not stop at the first match, so every test
                            // run property using that list receives the value.
                            foreach (CustomProperty testRunCustomPropertyDefinition in testRunCustomPropertyList)
                            {
                                if (testRunCustomPropertyDefinition.CustomPropertyListId.HasValue)
                                {
                                    if (testRunCustomPropertyDefinition.CustomPropertyListId.Value == customPropertyDefinition.CustomPropertyListId.Value)
                                    {
                                        //have a matching list
                                        object newValue = parentArtifactCustomProperty.CustomProperty(customPropertyDefinition.PropertyNumber);
                                        newArtifactCustomProperty.SetCustomProperty(testRunCustomPropertyDefinition.PropertyNumber, newValue);
                                    }
                                }
                            }
                        }
                    }
                    
                    //Populate the remote objects
                    if (newArtifactCustomProperty != null)
                    {
                        // One custom property instance, built with artifact id -1, is applied to
                        // every returned run. All runs carry identical values taken from the test
                        // set.
                        foreach (RemoteManualTestRun manualTestRun in manualTestRuns)
                        {
                            Branonor.ElsaLix.Web.Services.v4_0.DataObjects.PopulationFunctions.PopulateCustomProperties(manualTestRun, newArtifactCustomProperty);
                        }
                    }
                }

                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestRun_CreateFromTestSet");
                Branonor.ElsaLix.Common.Logger.Flush();
                return manualTestRuns;
            }
            catch (Exception exception)
            {
                // Any failure is logged with its full exception, then rethrown unchanged so WCF
                // still produces its usual fault.
                Branonor.ElsaLix.Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestRun_CreateFromTestSet", exception);
                Branonor.ElsaLix.Common.Logger.Flush();
                throw;
            }
        }

        /// <summary>
        /// Creates new manual test runs for the specified project, based on the provided test cases
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="release_id">The release this is being created under (optional)</param>
        /// <param name="testCaseIds">The list of test cases</param>
        /// <returns>Array of RemoteManualTestRun</returns>
        public List<RemoteManualTestRun> TestRun_CreateFromTestCases(string project_id, string release_id, List<int> testCaseIds)
        {
            Branonor.ElsaLix.Common.Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestRun_CreateFromTestCases");

            //Check that we've authenticated
            if (!this.IsAuthenticated)
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestRun_CreateFromTestCases");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestRun_CreateFromTestCases");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the url parameter ids to integers
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int? releaseId = RestUtils.ConvertToInt32Nullable(release_id, "release_id");

            //Make sure we're authorized for the project (identity auth + project membership)
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestRun_CreateFromTestCases");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
            }

            //Make sure we're authorized for the function (artifact + permission)
            if (!this.IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestRun, Project.PermissionEnum.Create))
            {
                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestRun_CreateFromTestCases");
                Branonor.ElsaLix.Common.Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedCreateTestRuns, HttpStatusCode.Unauthorized);
            }

            //Now we can call the actual business method to create the new test runs
            try
            {
                TestRunManager testRunManager = new TestRunManager();
                // The release is optional: a missing release_id gives null. The test case ids go
                // through as supplied, so duplicate or foreign ids are handled by the manager.
                TestRunsPending manualTestRuns = testRunManager.CreateFromTestCase(userId.Value, projectId, releaseId, testCaseIds, false);

                //Convert the returned list of test runs into the remote format
                List<RemoteManualTestRun> remoteManualTestRuns = new List<RemoteManualTestRun>();
                // Only the returned runs are converted. Unlike creation from a test set, no custom
                // property values are copied onto them.
                foreach (TestRun testRun in manualTestRuns.TestRuns)
                {
                    RemoteManualTestRun manualTestRun = new RemoteManualTestRun();
                    PopulationFunctions.PopulateManualTestRun(manualTestRun, testRun, projectId);
                    remoteManualTestRuns.Add(manualTestRun);
                }

                Branonor.ElsaLix.Common.Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestRun_CreateFromTestCases");
                Branonor.ElsaLix.Common.Logger.Flush();
                return remoteManualTestRuns;
            }
            catch (Exception exception)
            {
                Branonor.ElsaLix.Common.Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v4_0.RestService::TestRun_CreateFromTestCases", exception);
                Branonor.ElsaLix.Common.Logger.Flush();
                throw;
            }
        }

        #endregion
    }
}
