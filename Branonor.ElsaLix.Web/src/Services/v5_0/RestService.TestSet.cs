using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;
using Resources;
using Newtonsoft.Json;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// Defines a class for implementing the ElsaLix Web (REST) service
    /// </summary>
    /// <remarks>
    /// See the documentation in the actual interface file for details about
    /// the ElsaLix Web (REST) API methods
    /// </remarks>
    public partial class RestService : RestServiceBase, IRestService
    {
        #region Test Set Operations

        #region TestSet_DeleteFolder

        /// <summary>
        /// Deletes a test set folder
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_set_folder_id">The ID of the test set folder</param>
        public void TestSet_DeleteFolder(string project_id, string test_set_folder_id)
        {
            // Count1 and Count2 both log under the name "TestSet_Count", so log entries do not
            // show which overload was called.
            const string METHOD_NAME = "TestSet_DeleteFolder";

            // Every early exit below logs its exit and flushes before throwing, so the log shows
            // where the request stopped.
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //Make sure we're authenticated with SSL
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we're authenticated properly
            if (!AuthenticatedUserId.HasValue)
			{
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
			// This is read only after the HasValue check above, so .Value cannot throw here.
			int currentUserId = AuthenticatedUserId.Value;

            //Convert the primary parameter
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // A non-numeric id is rejected here, before any membership or permission lookup.
            int testSetFolderId= RestUtils.ConvertToInt32(test_set_folder_id, "test_set_folder_id");

            //Make sure that the specified user is part of this project, if not return unauthorized
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(currentUserId);
            // The caller must be a member of the project before any permission check. A project
            // the user cannot see is answered as unauthorized, not as not found.
            if (projects.Where(p => p.ProjectId == projectId).Count() < 1)
            {
                string message = String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId);
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(message, HttpStatusCode.Unauthorized);
            }

            //Make sure that the specified user has access to delete this artifact type in this project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Delete))
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedDeleteArtifactType, HttpStatusCode.Unauthorized);
            }
            //Now actually delete the item
            try
            {
                //Instantiate the business layer component
                TestSetManager manager = new TestSetManager();

                //Attempt to retrieve the folder, this will ensure it exists and we have access to it
                TestSetFolder testSetFolder = manager.TestSetFolder_GetById(testSetFolderId);
                // A folder that does not exist is not an error. The call ends without deleting
                // anything and the client gets no fault.
                if (testSetFolder != null)
                {
                    //Make sure the folder belongs to this project, if not throw a null exception
                    //otherwise continue.
                    if (testSetFolder.ProjectId != projectId)
                    {
                        // This stops a folder id from another project being deleted through a
                        // project the caller is allowed to delete in.
                        throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                    }

                    //Now actually delete the folder
                    manager.TestSetFolder_Delete(projectId, testSetFolderId, currentUserId);
                }
            }
            catch (OptimisticConcurrencyException exception)
            {
                // Only concurrency conflicts are caught and converted here. Any other exception
                // from the delete leaves the method as it was thrown.
                Logger.LogWarningEvent(CLASS_NAME + METHOD_NAME, exception.Message);
                throw ConvertExceptions(exception);
            }
        }
        #endregion

        #region TestSet_Move

        /// <summary>
        /// Moves an existing test set to a different folder
        /// </summary>
        /// <param name="project_id">The ID of the project</param>
        /// <param name="test_set_id">The ID of the test set to move</param>
        /// <param name="test_set_folder_id">The ID of the folder to move to</param>
        public void TestSet_Move(string project_id, string test_set_id, string test_set_folder_id)
        {
            const string METHOD_NAME = "TestSet_Move";

            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //Make sure we're authenticated with SSL
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we're authenticated properly
            int? currentUserId = AuthenticatedUserId;
            // The nullable is kept, and .Value is read later only after this check has passed.
            if (!currentUserId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the primary parameter
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetId = RestUtils.ConvertToInt32(test_set_id, "test_set_id");
            // The folder id may be left out. A null folder goes through to TestSet_UpdateFolder as
            // null rather than being treated as a conversion error.
            int? testSetFolderId = RestUtils.ConvertToInt32Nullable(test_set_folder_id, "test_set_folder_id");

            //Make sure that the specified user is part of this project, if not return unauthorized
            ProjectManager projectManager = new ProjectManager();
            // Membership is checked before the Edit permission, so a non-member always gets the
            // project message, not the permission message.
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(currentUserId.Value);
            if (projects.Where(p => p.ProjectId == projectId).Count() < 1)
            {
                string message = String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId);
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(message, HttpStatusCode.Unauthorized);
            }

            //Make sure that the specified user has access to edit artifacts in this project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Edit))
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedModifyTestSets, HttpStatusCode.Unauthorized);
            }

            try
            {
                //Instantiate the needed business objects
                TestSetManager testSetManager = new TestSetManager();

                //Retrieve the test set and ensure it belongs to the project
                TestSet testSet = testSetManager.RetrieveById(projectId, testSetId);
                // RetrieveById is already given the project id. This check still rejects a test
                // set whose ProjectId differs from the requested project.
                if (testSet.ProjectId != projectId)
                {
                    throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                }

                //Ensure that the new test set folder is valid (if present)
                if (testSetFolderId.HasValue)
                {
                    // The folder is checked only when one is supplied. Both a missing folder and a
                    // folder from another project are rejected before the test set is changed.
                    TestSetFolder testSetFolder = testSetManager.TestSetFolder_GetById(testSetFolderId.Value);
                    if (testSetFolder == null)
                    {
                        // This is caught below, so a missing folder ends the call quietly instead
                        // of returning a fault.
                        throw new ArtifactNotExistsException();
                    }
                    if (testSetFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                    }
                }

                //Now update the folder assignment
                testSetManager.TestSet_UpdateFolder(testSetId, testSetFolderId, false);
            }
            catch (ArtifactNotExistsException)
            {
                //The requarted artifact doesn't exist
                Logger.LogWarningEvent(CLASS_NAME + METHOD_NAME, "Unable to locate requested test set");
                // Either a missing test set or a missing target folder ends up here. The call
                // returns normally with nothing moved and only a warning logged.
                Logger.Flush();
                return;
            }
        
        }
        #endregion

        #region TestSet_UpdateFolder

        /// <summary>
        /// Updates a test set folder
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="remoteTestSetFolder">The test set folder being updated</param>
        public void TestSet_UpdateFolder(string project_id, RemoteTestSetFolder remoteTestSetFolder)
        {
            const string METHOD_NAME = "TestSet_UpdateFolder";

            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //Make sure we have a test set folder id
            if (!remoteTestSetFolder.TestSetFolderId.HasValue)
            {
                // The folder id is validated before authentication, so an anonymous caller can
                // still get this argument fault.
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                // The fault text uses the test set message, although the missing value is the
                // folder id.
                throw CreateFault("ArgumentMissing", Messages.Services_TestSetIdMissing);
            }

            //Make sure we're authenticated with SSL
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we're authenticated properly
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            int currentUserId = AuthenticatedUserId.Value;

            //Convert the primary parameter
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure that the specified user is part of this project, if not return unauthorized
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(currentUserId);
            if (projects.Where(p => p.ProjectId == projectId).Count() < 1)
            {
                string message = String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId);
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(message, HttpStatusCode.Unauthorized);
            }

            //Make sure that the specified user has access to edit artifacts in this project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Edit))
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedModifyTestSets, HttpStatusCode.Unauthorized);
            }

            //Now actually process the update of the item
            try
            {
                //Instantiate the needed business objects
                TestSetManager manager = new TestSetManager();

                //Retrieve and update the actual folder (from the ID)
                TestSetFolder testSetFolder = manager.TestSetFolder_GetById(remoteTestSetFolder.TestSetFolderId.Value);
                // An unknown folder id updates nothing and returns without a fault, the same as in
                // TestSet_DeleteFolder.
                if (testSetFolder != null)
                {
                    //Make sure the folder belongs to this project, if not throw a null exception
                    //otherwise continue.
                    if (testSetFolder.ProjectId != projectId)
                    {
                        // This fault is raised inside the try and passes through the generic catch
                        // below, so ConvertExceptions handles it.
                        throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                    }

                    //Now update with the new data
                    UpdateFunctions.UpdateTestSetFolderData(testSetFolder, remoteTestSetFolder);
                    // A concurrent change to the same folder raises
                    // OptimisticConcurrencyException. It is logged as a warning, not as an error.
                    manager.TestSetFolder_Update(testSetFolder);
                }
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent(CLASS_NAME + METHOD_NAME, exception.Message);
                throw ConvertExceptions(exception);
            }
            catch (Exception exception)
            {
                // Any other failure is logged with full detail and then converted to a web fault
                // by ConvertExceptions.
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        #endregion

        #region TestSet_RetrieveFolderById

        /// <summary>
        /// Retrieves a test set folder based on its ID
        /// </summary>
        /// <param name="project_id">The ID of the project to search</param>
        /// <param name="test_set_folder_id">The ID of the test set folder to retrieve</param>
        /// <returns>The data item</returns>
        /// <remarks>
        /// If the artifact doesn't exist, null is returned
        /// </remarks>
        public RemoteTestSetFolder TestSet_RetrieveFolderById(string project_id, string test_set_folder_id)
        {
            const string METHOD_NAME = "TestSet_RetrieveFolderById";

            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            //Make sure we're authenticated with SSL
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we're authenticated properly
            int? currentUserId = AuthenticatedUserId;
            if (!currentUserId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the primary parameter
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Both ids must be integers. Unlike TestSet_Move, the folder id here is required.
            int testSetFolderId = RestUtils.ConvertToInt32(test_set_folder_id, "test_set_folder_id");

            //Make sure that the specified user is part of this project, if not return unauthorized
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(currentUserId.Value);
            if (projects.Where(p => p.ProjectId == projectId).Count() < 1)
            {
                string message = String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId);
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(message, HttpStatusCode.Unauthorized);
            }

            //Make sure that the specified user has access to view test sets in this project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewTestSets, HttpStatusCode.Unauthorized);
            }

            //Now we get to retrieve the specific folder data.
            TestSetManager manager = new TestSetManager();
            try
            {
                // A lookup of a missing id returns null rather than throwing. That null reaches
                // the client as an empty response.
                TestSetFolder testSetFolder = manager.TestSetFolder_GetById(testSetFolderId);
                if (testSetFolder != null)
                {
                    //Make sure the folder belongs to this project, if not throw a null exception
                    //otherwise continue.
                    if (testSetFolder.ProjectId != projectId)
                    {
                        // This fault is thrown inside the try, so it goes through
                        // ConvertExceptions in the catch below.
                        throw CreateFault("ItemNotBelongToProject", Messages.Services_ItemNotBelongToProject);
                    }

                    //Populate the data item and return
                    RemoteTestSetFolder remoteTestSetFolder = new RemoteTestSetFolder();
                    PopulationFunctions.PopulateTestSetFolder(remoteTestSetFolder, testSetFolder);
                    Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                    Logger.Flush();
                    return remoteTestSetFolder;
                }
                // A missing folder is returned as null, as the remarks describe. The exit event is
                // not logged on this path.
                return null;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        #endregion

        #region TestSet_RetrieveForOwner

        /// <summary>
        /// Retrieves a list of test sets owned by the current user
        /// </summary>
        /// <returns>Array of test sets</returns>
        public List<RemoteTestSet> TestSet_RetrieveForOwner()
        {
            const string METHOD_NAME = "TestSet_RetrieveForOwner";

            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //Make sure we're authenticated with SSL
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we're authenticated properly
            if (!AuthenticatedUserId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // No project is given, so no membership or permission check applies. Results are
            // limited by owner only.
            int currentUserId = AuthenticatedUserId.Value;

            try
            {
                //Retrieve all the items and return list
                TestSetManager manager = new TestSetManager();
                // The null argument applies no narrowing beyond the owner, so test sets from every
                // project the user owns in are returned.
                List<TestSetView> testSets = manager.RetrieveByOwnerId(currentUserId, null, false);
                List<RemoteTestSet> remoteTestSets = new List<RemoteTestSet>();
                // If the user owns no test sets, an empty list is returned, not null.
                foreach (TestSetView testSet in testSets)
                {
                    int projectTemplateId = new TemplateManager().RetrieveForProject(testSet.ProjectId).ProjectTemplateId;
                    List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.TestSet, false, false, false);

                    RemoteTestSet remoteTestSet = new RemoteTestSet();
                    PopulationFunctions.PopulateTestSet(remoteTestSet, testSet);
                    // This must follow PopulateTestSet, because it fills the custom properties of
                    // the object that call has already populated.
                    PopulationFunctions.PopulateCustomProperties(remoteTestSet, testSet, customProperties);
                    remoteTestSets.Add(remoteTestSet);
                }
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                return remoteTestSets;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                throw ConvertExceptions(exception);
            }
        }

        #endregion

        #region TestSet_Count

        /// <summary>
        /// Counts the number of test sets in a project, using the specified filters
        /// </summary>
        /// <param name="project_id">The name of the project</param>
        /// <param name="release_id">If specified, we limit the count to test sets mapped to
        /// the supplied release. Or Nothing ("-1") for test sets not assigned to a release</param>
        /// <returns>Number of test sets</returns>
        public long TestSet_Count1(string project_id, string release_id)
        {
            // A null filter list counts without filters, the same as passing an empty list to
            // Count2.
            return TestSet_Count2(project_id, release_id, null);
        }

        /// <summary>
        /// Counts the number of test sets in a project, using the specified filters
        /// </summary>
        /// <param name="project_id">The name of the project</param>
        /// <param name="release_id">If specified, we limit the count to test sets mapped to
        /// the supplied release. Or Null (-1) for test sets not assigned to a release</param>
        /// <param name="remoteFilters">The filter objects for filtering</param>
        /// <returns>Number of test sets</returns>
        public long TestSet_Count2(string project_id, string release_id, List<RemoteFilter> remoteFilters)
        {
            const string METHOD_NAME = "TestSet_Count";

            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            //Make sure we're authenticated with SSL
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Make sure we're authenticated properly
            int? currentUserId = AuthenticatedUserId;
            if (!currentUserId.HasValue)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //Convert the primary parameter
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // A missing release_id gives null and counts every test set in the project. A supplied
            // value, including -1, goes to CountByRelease.
            int? releaseId = RestUtils.ConvertToInt32Nullable(release_id, "release_id");

            //Make sure that the specified user is part of this project, if not return unauthorized
            ProjectManager projectManager = new ProjectManager();
            // Project membership is checked before the permission check, as in the other
            // endpoints.
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(currentUserId.Value);
            if (projects.Where(p => p.ProjectId == projectId).Count() < 1)
            {
                string message = String.Format(Messages.WebPartBase_NotAuthorizedForProject, projectId);
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(message, HttpStatusCode.Unauthorized);
            }

            //Make sure that the specified user has access to view test sets in this project
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                Logger.Flush();
                throw new WebFaultException<string>(Messages.Services_NotAuthorizedViewTestSets, HttpStatusCode.Unauthorized);
            }

            //Populate the filters
            Hashtable filters = PopulationFunctions.PopulateFilters(remoteFilters);

            //Now use the test set manager to get the number of items
            if (releaseId.HasValue)
            {
                // The same trailing arguments are passed to both counting calls, so filter
                // behaviour matches whether or not a release is given.
                long count = (new TestSetManager()).CountByRelease(projectId, releaseId.Value, filters, 0, null, false, true);
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                // The count path has no try block, so exceptions from counting reach the caller
                // unconverted and unlogged.
                return count;
            }
            else
            {
                long count = (new TestSetManager()).Count(projectId, filters, 0, null, false, true);
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                return count;
            }
        }
        #endregion

        #region TestSet_Retrieve

        /// <summary>
        /// Retrieves the list of test sets for a particular release
        /// </summary>
        /// <param name="project_id">The id of the project</param>
        /// <param name="starting_row">The first row you want returned (1-based)</param>
        /// <param name="number_of_rows">The number of rows to return</param>
        /// <param name="sort_field">The field used for sorting. Null to used default</param>
        /// <param name="sort_direction">The direction of the sort (ASC or DESC)</param>
        /// <param name="release_id">If specified, we limit the count to test sets mapped to
        /// the supplied release. Leave nothing for all test sets</param>
        /// <returns>Array of test sets</returns>
        public List<RemoteTestSet> TestSet_Retrieve1(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id)
        {
            // A null filter list returns test sets unfiltered. starting_row is 1-based, so "1"
            // with number_of_rows "20" returns the first 20 rows.
            return TestSet_Retrieve2(project_id, starting_row, number_of_rows, release_id, sort_field, sort_direction, null);
        }
        #endregion

        #endregion
    }
}
