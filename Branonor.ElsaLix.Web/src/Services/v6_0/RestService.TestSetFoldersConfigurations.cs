using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Collections;
using System.Linq;
using System.Net;
using System.Drawing.Imaging;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v6_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class RestService : IRestService
    {
        #region TestSet Methods

        /// <summary>
        /// Counts the number of test sets in a project
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="test_folder_id">The id of the folder (null for all)</param>
        /// <param name="release_id">The release id (optional)</param>
        /// <param name="remoteFilters">The list of filters to use</param>
        public Int64 TestSet_CountForFolder2(string project_id, string test_folder_id, string release_id, List<RemoteFilter> remoteFilters)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_CountForFolder";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                // Each early exit logs the exit and flushes before throwing. The WebFaultException
                // ends the request, so without the flush the entry and exit events could be lost.
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            // IsAuthenticated can be true while no user id is resolved. Both cases are answered
            // with a bare 401, and the user id is needed below for the project lookup.
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Deserialize the string parts since they are not native fields
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // A missing or empty folder id stays null and means all folders rather than a single
            // one.
            int? testFolderId = RestUtils.ConvertToInt32Nullable(test_folder_id, "test_folder_id");
            // A null release id selects the plain project count below.
            int? releaseId = RestUtils.ConvertToInt32Nullable(release_id, "release_id");

            //Make sure that we have permission to retrieve data from the current project
            ProjectManager projectManager = new ProjectManager();
            var projects = projectManager.RetrieveForUser(userId.Value);
            // Membership is checked against the user's own project list before the role
            // permission. A project the user cannot see is rejected with a message naming the
            // project id.
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSets, System.Net.HttpStatusCode.Unauthorized);
            }

            //First we need to deserialize the filter parameters into the hashtable
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Now get the count
            Int64 count = 0;
            // A release id switches to the release-scoped count. Without one, the count covers the
            // project, limited by folder when a folder id is given.
            if (releaseId.HasValue)
            {
                // The zero and the two false flags are passed the same way in both branches. If
                // they are changed in one call, the release and non-release counts stop being
                // comparable.
                count = new TestSetManager().CountByRelease(projectId, releaseId.Value, filters, 0, testFolderId, false, false);
            }
            else
            {
                count = new TestSetManager().Count(projectId, filters, 0, testFolderId, false, false);
            }

            Logger.LogExitingEvent(METHOD_NAME);
            //Return results
            return count;
        }

        /// <summary>
        /// Returns the list of folders
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <returns>Array of Folders</returns>
        public List<RemoteTestSetFolder> TestSet_RetrieveFolders(string project_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveFolders";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            // IsAuthenticated can be true while no user id is resolved. Both cases are answered
            // with a bare 401, and the user id is needed below for the project lookup.
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Deserialize the string parts since they are not native fields
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure that we have permission to retrieve data from the current project
            ProjectManager projectManager = new ProjectManager();
            var projects = projectManager.RetrieveForUser(userId.Value);
            // Same membership rule as in the other endpoints: the project must appear in the
            // user's list before any role permission is looked at.
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            // Folder listing needs view rights on test sets, on top of project membership.
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSets, System.Net.HttpStatusCode.Unauthorized);
            }

            //Call the business objects
            TestSetManager testSetManager = new TestSetManager();
            // Only the business calls are wrapped in the try. Authorization faults above are
            // thrown as they are, while errors from here on are logged and translated by
            // ConvertExceptions.
            try
            {
                List<RemoteTestSetFolder> returnList = new List<RemoteTestSetFolder>();
                // This returns the full folder list for the project, not one level of it. Each row
                // is copied into a new remote object, so nothing from the data layer is handed
                // out.
                List<TestSetFolderHierarchyView> testSetFolders = testSetManager.TestSetFolder_GetList(projectId);

                //Populate the return list
                foreach (TestSetFolderHierarchyView testSetFolder in testSetFolders)
                {
                    // A new remote object is made for each row. An empty folder list gives an
                    // empty list, not null.
                    RemoteTestSetFolder returnItem = new RemoteTestSetFolder ();
                    PopulationFunctions.PopulateTestSetFolder(returnItem, testSetFolder);
                    returnList.Add(returnItem);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();

                //Return results
                return returnList;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                // ConvertExceptions decides the fault returned to the client. The raw exception is
                // logged first, so its details are kept even if the reply is reduced.
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Returns the list of folders by parent id
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="parent_test_set_folder_id">The id of the parent folder (leave null for all)</param>
        /// <param name="release_id">The release id (optional)</param>
        /// <returns>Array of Folders</returns>
        public List<RemoteTestSetFolder> TestSet_RetrieveFoldersByParent(string project_id, string parent_test_set_folder_id, string release_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveFoldersByParent";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            // IsAuthenticated can be true while no user id is resolved. Both cases are answered
            // with a bare 401, and the user id is needed below for the project lookup.
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Deserialize the string parts since they are not native fields
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // A null parent means top-level folders, per the parameter notes. The value is passed
            // straight through to both lookups.
            int? parentTestSetFolderId = RestUtils.ConvertToInt32Nullable(parent_test_set_folder_id, "parent_test_set_folder_id");
            int? releaseId = RestUtils.ConvertToInt32Nullable(release_id, "release_id");

            //Make sure that we have permission to retrieve data from the current project
            ProjectManager projectManager = new ProjectManager();
            var projects = projectManager.RetrieveForUser(userId.Value);
            // Same membership rule as in the other endpoints: the project must appear in the
            // user's list before any role permission is looked at.
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            // Folder listing needs view rights on test sets, on top of project membership.
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSets, System.Net.HttpStatusCode.Unauthorized);
            }

            //Call the business objects
            TestSetManager testSetManager = new TestSetManager();
            try
            {
                List<RemoteTestSetFolder> returnList = new List<RemoteTestSetFolder>();
                // When a release is given, folders come from the release view, which is a
                // different row type. Both row types go through PopulateTestSetFolder, so callers
                // get the same RemoteTestSetFolder shape either way.
                if (releaseId.HasValue)
                {
                    //See if we are getting by release
                    List<TestSetFolderReleaseView> testSetFolders = testSetManager.TestSetFolder_GetByParentIdForRelease(projectId, parentTestSetFolderId, releaseId.Value, null, true, null, 0);

                    //Populate the return list
                    foreach (TestSetFolderReleaseView testSetFolder in testSetFolders)
                    {
                        // A new remote object is made for each row. An empty result gives an empty
                        // list, not null.
                        RemoteTestSetFolder returnItem = new RemoteTestSetFolder();
                        PopulationFunctions.PopulateTestSetFolder(returnItem, testSetFolder);
                        returnList.Add(returnItem);
                    }
                }
                else
                {
                    List<TestSetFolder> testSetFolders = testSetManager.TestSetFolder_GetByParentId(projectId, parentTestSetFolderId, null, true, null, 0);

                    //Populate the return list
                    foreach (TestSetFolder testSetFolder in testSetFolders)
                    {
                        // A new remote object is made for each row. An empty result gives an empty
                        // list, not null.
                        RemoteTestSetFolder returnItem = new RemoteTestSetFolder();
                        PopulationFunctions.PopulateTestSetFolder(returnItem, testSetFolder);
                        returnList.Add(returnItem);
                    }
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();

                //Return results
                return returnList;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                // ConvertExceptions decides the fault returned to the client. The raw exception is
                // logged first, so its details are kept even if the reply is reduced.
                throw ConvertExceptions(exception);
            }
        }
        #endregion

        #region TestConfiguration Methods

        /// <summary>
        /// Retrieves the currently assigned test config
        /// </summary>
        /// <param name="project_id">the id of the project</param>
        /// <param name="test_set_id">the id of the test set</param>
        /// <returns>Result</returns>
        public RemoteTestConfigurationSet TestConfiguration_RetrieveForTestSet(string project_id, string test_set_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::TestConfiguration_RetrieveSetById";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            // IsAuthenticated can be true while no user id is resolved. Both cases are answered
            // with a bare 401, and the user id is needed below for the project lookup.
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Deserialize the string parts since they are not native fields
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The test set id is required here. A missing or bad value fails in conversion before
            // any permission check or database access.
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");

            //Make sure that we have permission to retrieve data from the current project
            ProjectManager projectManager = new ProjectManager();
            var projects = projectManager.RetrieveForUser(userId.Value);
            // The user must belong to the project before the test set is even looked up.
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            // Configuration data is guarded by the test set view permission. There is no separate
            // configuration permission check.
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSets, System.Net.HttpStatusCode.Unauthorized);
            }

            //Call the business objects
            TestSetManager testSetManager = new TestSetManager();
            TestConfigurationManager testConfigurationManager = new TestConfigurationManager();
            try
            {
                //Retrieve the test set
                TestSet testSet = testSetManager.RetrieveById2(projectId, testSetId, false, false);
                // A null test set falls through to the null result instead of raising a fault.
                if (testSet != null)
                {
                    // Only a test set with a configuration set assigned gets a populated result.
                    // All other test sets fall through to the null return.
                    if (testSet.TestConfigurationSetId.HasValue)
                    {
                        TestConfigurationSet testConfigurationSet = testConfigurationManager.RetrieveSetById(testSet.TestConfigurationSetId.Value, false);
                        // A configuration set is looked up by its own id alone, so this check is
                        // what stops a caller from reading another project's set through a test
                        // set in this project. The fault thrown here is caught below and passed
                        // through ConvertExceptions like any other error.
                        if (testConfigurationSet.ProjectId != projectId)
                        {
                            throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                        }

                        RemoteTestConfigurationSet returnItem = new RemoteTestConfigurationSet();
                        PopulationFunctions.PopulateTestConfigurationSet(returnItem, testConfigurationSet);
                        // Entries are read with the set id from the fetched record, not from the
                        // request. At this point the two can only differ if the set comes from
                        // another project, and the check above has already rejected that case.
                        List<TestConfigurationEntry> testConfigurationEntries = testConfigurationManager.RetrieveEntries(projectId, testConfigurationSet.TestConfigurationSetId);
                        PopulationFunctions.PopulateTestConfigurationEntries(returnItem, testConfigurationEntries);

                        Logger.LogExitingEvent(METHOD_NAME);
                        Logger.Flush();
                        return returnItem;
                    }
                }
                // Null is the answer both when no test set matches the id and when the test set
                // has no configuration set assigned. The caller cannot tell these two cases apart.
                return null;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves a test configuration set given its id
        /// </summary>
        /// <param name="project_id">the id of the project</param>
        /// <param name="test_configuration_set_id">the id of the configuration set</param>
        /// <returns>Result</returns>
        public RemoteTestConfigurationSet TestConfiguration_RetrieveSetById(string project_id, string test_configuration_set_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::TestConfiguration_RetrieveSetById";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            // IsAuthenticated can be true while no user id is resolved. Both cases are answered
            // with a bare 401, and the user id is needed below for the project lookup.
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Deserialize the string parts since they are not native fields
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The set id is required and is converted before the permission checks, so a malformed
            // id fails early.
            int testConfigurationSetId = RestUtils.ConvertToInt32(test_configuration_set_id, "test_configuration_set_id");

            //Make sure that we have permission to retrieve data from the current project
            ProjectManager projectManager = new ProjectManager();
            var projects = projectManager.RetrieveForUser(userId.Value);
            // The user must belong to the project before the configuration set is even looked up.
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            // Configuration data is guarded by the test set view permission. There is no separate
            // configuration permission check.
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSets, System.Net.HttpStatusCode.Unauthorized);
            }

            //Call the business objects
            TestConfigurationManager testConfigurationManager = new TestConfigurationManager();
            try
            {
                //Retrieve the test configuration set
                TestConfigurationSet testConfigurationSet = testConfigurationManager.RetrieveSetById(testConfigurationSetId, false);

                //Make sure that this configuration set belongs to the project
                if (testConfigurationSet.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                }

                RemoteTestConfigurationSet returnItem = new RemoteTestConfigurationSet();
                PopulationFunctions.PopulateTestConfigurationSet(returnItem, testConfigurationSet);
                // Entries are read only after the project check has passed. This keeps the entries
                // of another project's set from being loaded at all.
                List<TestConfigurationEntry> testConfigurationEntries = testConfigurationManager.RetrieveEntries(projectId, testConfigurationSetId);
                PopulationFunctions.PopulateTestConfigurationEntries(returnItem, testConfigurationEntries);

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return returnItem;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves the list of test configuration sets for a given project
        /// </summary>
        /// <param name="project_id">the id of the project</param>
        /// <returns>Result</returns>
        /// <remarks>Does not retrieve the entry details for all the test configurations, for performance reasons</remarks>
        public List<RemoteTestConfigurationSet> TestConfiguration_RetrieveSets(string project_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v6_0.RestService::TestConfiguration_RetrieveSetById";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we're authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            // IsAuthenticated can be true while no user id is resolved. Both cases are answered
            // with a bare 401, and the user id is needed below for the project lookup.
            int? userId = this.AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            //Deserialize the string parts since they are not native fields
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure that we have permission to retrieve data from the current project
            ProjectManager projectManager = new ProjectManager();
            var projects = projectManager.RetrieveForUser(userId.Value);
            // Same membership rule as in the other endpoints: the project must appear in the
            // user's list before any role permission is looked at.
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            // Configuration data is guarded by the test set view permission. There is no separate
            // configuration permission check.
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSets, System.Net.HttpStatusCode.Unauthorized);
            }

            //Call the business objects
            TestConfigurationManager testConfigurationManager = new TestConfigurationManager();
            try
            {
                //Retrieve the test configuration sets in the system
                List<TestConfigurationSet> testConfigurationSets = testConfigurationManager.RetrieveSets(projectId, false);

                //Populate the return list
                List<RemoteTestConfigurationSet> returnList = new List<RemoteTestConfigurationSet>();
                // Only the set headers are copied here, with no entries. Callers that need the
                // entries must call TestConfiguration_RetrieveSetById for each set.
                foreach (TestConfigurationSet testConfigurationSet in testConfigurationSets)
                {
                    // A new remote object is made for each row. A project with no sets gives an
                    // empty list.
                    RemoteTestConfigurationSet returnItem = new RemoteTestConfigurationSet();
                    PopulationFunctions.PopulateTestConfigurationSet(returnItem, testConfigurationSet);
                    returnList.Add(returnItem);
                }

                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                return returnList;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }
        #endregion
    }
}
