using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.ServiceModel;
using System.ServiceModel.Web;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services.Rest;


namespace Branonor.ElsaLix.Web.Services.v6_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        /// <summary>
        /// Updates a test set folder
        /// </summary>
        /// <param name="remoteTestSetFolder">The test set folder</param>
        /// <exception cref="WebFaultException(HttpStatusCode.NotFound)">The URL you requested doesn't exist</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.UnsupportedMediaType)">The request wasn't formatted using SOAP, REST or JSON</exception>
        public void TestSet_UpdateFolder(string project_id, Branonor.ElsaLix.Web.Services.v6_0.DataObjects.RemoteTestSetFolder remoteTestSetFolder)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_UpdateFolder");

            //see if it has an Id. If it doesn't then it's an error
            if (!remoteTestSetFolder.TestSetFolderId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_UpdateFolder");
                Logger.Flush();
                throw CreateFault("ArgumentMissing", Resources.Messages.Services_TestSetIdMissing);
            }

            //First we need to authenticate
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_UpdateFolder");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            else
            {
                // Being authenticated is not enough on its own: a login with no user id is also
                // refused, because the project membership and permission checks below need that
                // id.
                if (!AuthenticatedUserId.HasValue)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_UpdateFolder");
                    Logger.Flush();
                    throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
                }
            }
            int userId = AuthenticatedUserId.Value;
            // The project id comes from the URL as a string and is parsed only after
            // authentication, so a malformed value is never reported to a caller who is not logged
            // in.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure we are authorized to view artifacts in this project
            ProjectManager projectManager = new ProjectManager();
            // Membership is checked against the projects returned for this user, so a caller
            // cannot reach a project they do not belong to just by putting its id in the URL.
            bool active = projectManager.RetrieveForUser(userId).Any(p => p.ProjectId == projectId);
            if (!active)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_UpdateFolder");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure the current user has sufficient permissions to modify test sets
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Edit))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_UpdateFolder");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedModifyTestSets, System.Net.HttpStatusCode.Unauthorized);
            }

            //Catch any general exceptions
            try
            {
                TestSetManager testSetManager = new TestSetManager();

                //First retrieve the existing test set folder (to make sure it exists)
                TestSetFolder testSetFolder = testSetManager.TestSetFolder_GetById(remoteTestSetFolder.TestSetFolderId.Value);
                // When no folder has the given id, nothing is updated and the call returns without
                // a fault.
                if (testSetFolder != null)
                {
                    //Make sure it's in the right project
                    if (testSetFolder.ProjectId != projectId)
                    {
                        // This fault is raised inside the try block, so it passes through the
                        // general catch below and reaches the caller through ConvertExceptions.
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }

                    //Update the data
                    DataObjects.UpdateFunctions.UpdateTestSetFolderData(testSetFolder, remoteTestSetFolder);

                    //Update the test set folder
                    testSetManager.TestSetFolder_Update(testSetFolder);
                }
            }
            catch (OptimisticConcurrencyException optEx)
            {
                string message = optEx.Message;
                Logger.LogWarningEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_UpdateFolder", message, "Application");
                // A concurrency conflict is returned as HTTP 409 with the message, so the caller
                // can reload the folder and try again instead of treating it as a server error.
                throw new WebFaultException<string>(message, System.Net.HttpStatusCode.Conflict);
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_UpdateFolder", exception);
                Logger.Flush();
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves an existing test set folder by its id
        /// </summary>
        /// <param name="test_set_folder_id">The id of the test set folder</param>
        /// <exception cref="WebFaultException(HttpStatusCode.NotFound)">The URL you requested doesn't exist</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.UnsupportedMediaType)">The request wasn't formatted using SOAP, REST or JSON</exception>
        public Branonor.ElsaLix.Web.Services.v6_0.DataObjects.RemoteTestSetFolder TestSet_RetrieveFolderById(string project_id, string test_set_folder_id)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveFolderById");

            //First we need to authenticate
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveFolderById");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            else
            {
                if (!AuthenticatedUserId.HasValue)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveFolderById");
                    Logger.Flush();
                    throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
                }
            }
            // Both ids are parsed before the project checks; a value that is not a number fails
            // here.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int testSetFolderId = RestUtils.ConvertToInt32(test_set_folder_id, "test_set_folder_id");

            //Make sure we are authorized to view artifacts in this project
            ProjectManager projectManager = new ProjectManager();
            bool active = projectManager.RetrieveForUser(AuthenticatedUserId.Value).Any(p => p.ProjectId == projectId);
            if (!active)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveFolderById");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure the current user has sufficient permissions to view test sets
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveFolderById");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSets, System.Net.HttpStatusCode.Unauthorized);
            }

            TestSetManager testSetManager = new TestSetManager();

            //Catch any general exceptions
            try
            {
                //Retrieve it from the business layer
                TestSetFolder testSetFolder = testSetManager.TestSetFolder_GetById(testSetFolderId);
                // A folder id with no match gives a null result rather than a fault.
                if (testSetFolder == null)
                {
                    //Return nothing
                    return null;
                }
                else
                {
                    //Make sure it's in the right project
                    if (testSetFolder.ProjectId != projectId)
                    {
                        throw CreateFault("ItemNotBelongToProject", Resources.Messages.Services_ItemNotBelongToProject);
                    }

                    //Actually populate the test set folder object
                    DataObjects.RemoteTestSetFolder remoteTestSetFolder = new Branonor.ElsaLix.Web.Services.v6_0.DataObjects.RemoteTestSetFolder();
                    // Converts the business entity into the v6.0 service object, so the internal
                    // entity is never returned to the caller.
                    DataObjects.PopulationFunctions.PopulateTestSetFolder(remoteTestSetFolder, testSetFolder);

                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveFolderById");
                    Logger.Flush();
                    return remoteTestSetFolder;
                }
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveFolderById", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Retrieves all the test sets owned by the authenticated user
        /// </summary>
        /// <returns>List of test sets</returns>
        /// <exception cref="WebFaultException(HttpStatusCode.Unauthorized)">Login failed - The user couldn't be authenticated with the supplied details</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.NotFound)">The URL you requested doesn't exist</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.UnsupportedMediaType)">The request wasn't formatted using SOAP, REST or JSON</exception>
        public List<Branonor.ElsaLix.Web.Services.v6_0.DataObjects.RemoteTestSet> TestSet_RetrieveForOwner()
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveForOwner");

            //First we need to authenticate
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveForOwner");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            else
            {
                if (!AuthenticatedUserId.HasValue)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveForOwner");
                    Logger.Flush();
                    throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
                }
            }

            // Only authentication is checked here; there is no project id, so no membership or
            // permission check applies, and the result is limited to test sets owned by this user.
            int userId = AuthenticatedUserId.Value;
            try
            {
                //Retrieve for the current user.
                TestSetManager testSetManager = new TestSetManager();
                List<TestSetView> remoteTestSets = testSetManager.RetrieveByOwnerId(userId, null, false);

                //Get the list of custom properties for this artifact type. This will be populated in each test set
                CustomPropertyManager customManager = new CustomPropertyManager();

                //Actually populate the test set objects (inc. the custom properties)
                List<DataObjects.RemoteTestSet> remoteTestSetsOut = new List<Branonor.ElsaLix.Web.Services.v6_0.DataObjects.RemoteTestSet>();
                foreach (TestSetView testSet in remoteTestSets)
                {
                    DataObjects.RemoteTestSet remoteTestSet = new Branonor.ElsaLix.Web.Services.v6_0.DataObjects.RemoteTestSet();
                    DataObjects.PopulationFunctions.PopulateTestSet(remoteTestSet, testSet);
                    // Custom properties are filled after the standard fields, using the
                    // definitions for the template of the test set's project.
                    int templateId = new TemplateManager().RetrieveForProject(testSet.ProjectId).ProjectTemplateId;
                    List<CustomProperty> customProperties = customManager.CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.TestSet, false, false, false);
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTestSet, testSet, customProperties);
                    remoteTestSetsOut.Add(remoteTestSet);
                }

                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveForOwner");
                Logger.Flush();
                return remoteTestSetsOut;
            }
            catch (Exception exception)
            {
                Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveForOwner", exception);
                throw ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Returns the number of test sets in the project
        /// </summary>
        /// <returns>The total number of test sets</returns>
        /// <exception cref="WebFaultException(HttpStatusCode.Unauthorized)">Login failed - The user couldn't be authenticated with the supplied details</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.NotFound)">The URL you requested doesn't exist</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.UnsupportedMediaType)">The request wasn't formatted using SOAP, REST or JSON</exception>
        public long TestSet_Count(string project_id, string release_id)
        {
            // Passes null filters so the filtered overload does the work and both routes keep the
            // same checks.
            return TestSet_Count(project_id, release_id, null);
        }

        /// <summary>
        /// Returns the number of test sets that match the filter from the project
        /// </summary>
        /// <param name="remoteFilters">The filter criteria</param>
        /// <returns>The total number of test sets</returns>
        /// <exception cref="WebFaultException(HttpStatusCode.Unauthorized)">Login failed - The user couldn't be authenticated with the supplied details</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.NotFound)">The URL you requested doesn't exist</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.UnsupportedMediaType)">The request wasn't formatted using SOAP, REST or JSON</exception>
        public long TestSet_Count(string project_id, string release_id, List<DataObjects.RemoteFilter> remoteFilters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_Count");

            //First we need to authenticate
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_Count");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            else
            {
                if (!AuthenticatedUserId.HasValue)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_Count");
                    Logger.Flush();
                    throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
                }
            }
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The release id may be left out; a null value counts across the whole project instead
            // of one release.
            int? releaseId = RestUtils.ConvertToInt32Nullable(release_id, "release_id");

            //Make sure we are authorized to view artifacts in this project
            ProjectManager projectManager = new ProjectManager();
            bool active = projectManager.RetrieveForUser(AuthenticatedUserId.Value).Any(p => p.ProjectId == projectId);
            if (!active)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_Count");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure the current user has sufficient permissions to view test sets
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_Count");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSets, System.Net.HttpStatusCode.Unauthorized);
            }

            //Convert the sorting and filters to native types
            Hashtable dataFilters = DataObjects.PopulationFunctions.PopulateFilters(remoteFilters);

            //Perform the actual count
            long returnValue;
            // With a release the count is taken per release; without one it covers the whole
            // project. Both calls pass the same trailing arguments, so the two counts differ only
            // in the release scope.
            if (releaseId.HasValue)
            {
                returnValue = new TestSetManager().CountByRelease(projectId, releaseId.Value, dataFilters, 0, null, false, true);
            }
            else
            {
                returnValue = new TestSetManager().Count(projectId, dataFilters, 0, null, false, true);
            }

            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_Count");
            return returnValue;
        }

        /// <summary>
        /// Retrieves all the authorized test sets for the current user and project
        /// </summary>
        /// <param name="project_id">The project to retrieve test sets from</param>
        /// <param name="starting_row">Which row should we start from (1 is first row)?</param>
        /// <param name="number_of_rows">Counld of rows to retrieve</param>
        /// <param name="sort_field">Which field is being sorted on (e.g. Name, Description)</param>
        /// <param name="sort_direction">Which direction to sort (e.g. ASC, DESC)</param>
        /// <returns>List of test sets</returns>
        /// <exception cref="WebFaultException(HttpStatusCode.Unauthorized)">Login failed - The user couldn't be authenticated with the supplied details</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.NotFound)">The URL you requested doesn't exist</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.UnsupportedMediaType)">The request wasn't formatted using SOAP, REST or JSON</exception>
        public List<Branonor.ElsaLix.Web.Services.v6_0.DataObjects.RemoteTestSet> TestSet_Retrieve(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id)
        {
            // Passes null filters to the full overload, so this form gets the same checks and
            // paging.
            return TestSet_Retrieve(project_id, starting_row, number_of_rows, sort_field, sort_direction, release_id, null);
        }

        /// <summary>
        /// Retrieves all the authorized test sets for the current user and project
        /// </summary>
        /// <param name="project_id">The project to retrieve test sets from</param>
        /// <param name="starting_row">Which row should we start from (1 is first row)?</param>
        /// <param name="number_of_rows">Counld of rows to retrieve</param>
        /// <param name="sort_field">Which field is being sorted on (e.g. Name, Description)</param>
        /// <param name="sort_direction">Which direction to sort (e.g. ASC, DESC)</param>
        /// <returns>List of test sets</returns>
        /// <exception cref="WebFaultException(HttpStatusCode.Unauthorized)">Login failed - The user couldn't be authenticated with the supplied details</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.NotFound)">The URL you requested doesn't exist</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.UnsupportedMediaType)">The request wasn't formatted using SOAP, REST or JSON</exception>
        public List<Branonor.ElsaLix.Web.Services.v6_0.DataObjects.RemoteTestSet> TestSet_Retrieve(string project_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id, List<DataObjects.RemoteFilter> remoteFilters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_Retrieve");

            //First we need to authenticate
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_Retrieve");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            else
            {
                if (!AuthenticatedUserId.HasValue)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_Retrieve");
                    Logger.Flush();
                    throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
                }
            }
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The starting row is 1-based, as the parameter docs say; together with the row count
            // it picks one page, e.g. starting_row 21 with number_of_rows 20 gives rows 21 to 40.
            int startingRow = RestUtils.ConvertToInt32(starting_row, "starting_row");
            int numberRows = RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");
            // A null or empty sort field falls back to CreationDate. The empty check runs before
            // the trim, so a field of only spaces becomes an empty string rather than the default.
            string sortField = (String.IsNullOrEmpty(sort_field)) ? "CreationDate" : sort_field.Trim();
            // Only "desc", in any case, sorts descending, and a missing direction does too: null
            // gives false, "DESC" gives false, "asc" gives true, and any other text such as "up"
            // gives true.
            bool sortAscending = sort_direction != null && sort_direction.ToLowerInvariant() != "desc";
            int? releaseId = RestUtils.ConvertToInt32Nullable(release_id, "release_id");

            //Make sure we are authorized to view artifacts in this project
            ProjectManager projectManager = new ProjectManager();
            bool active = projectManager.RetrieveForUser(AuthenticatedUserId.Value).Any(p => p.ProjectId == projectId);
            if (!active)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_Retrieve");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure the current user has sufficient permissions to view test sets
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_Retrieve");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSets, System.Net.HttpStatusCode.Unauthorized);
            }

            //Figure out which template we are using for this project
            TemplateManager templateManager = new TemplateManager();
            // Custom property definitions belong to the project's template, so the template has to
            // be found before they can be loaded.
            Template template = templateManager.RetrieveForProject(projectId);
            int templateId = template.ProjectTemplateId;

            //Convert the sorting and filters to native types
            Hashtable dataFilters = DataObjects.PopulationFunctions.PopulateFilters(remoteFilters);

            //Retrieve the data
            TestSetManager testSetManager = new TestSetManager();
            // The definitions are loaded once for the template and reused for every row, so a page
            // of many test sets costs one lookup.
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.TestSet, false, false, false);
            List<DataObjects.RemoteTestSet> remoteTestSets = new List<DataObjects.RemoteTestSet>();

            //Retrieve either by release or not
            if (releaseId.HasValue)
            {
                //Perform the actual retrieval
                foreach (TestSetReleaseView dataTestSet in testSetManager.RetrieveByReleaseId(projectId, releaseId.Value, sortField, sortAscending, startingRow, numberRows, dataFilters, 0, -999, false, true))
                {
                    //Convert it to the web service entity, including the custom properties
                    DataObjects.RemoteTestSet remoteTestSet = new DataObjects.RemoteTestSet();
                    DataObjects.PopulationFunctions.PopulateTestSet(remoteTestSet, dataTestSet);
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTestSet, dataTestSet, customProperties);
                    remoteTestSets.Add(remoteTestSet);
                }
            }
            else
            {
                //Perform the actual retrieval
                foreach (TestSetView dataTestSet in testSetManager.Retrieve(projectId, sortField, sortAscending, startingRow, numberRows, dataFilters, 0, -999, false, true))
                {
                    //Convert it to the web service entity, including the custom properties
                    DataObjects.RemoteTestSet remoteTestSet = new DataObjects.RemoteTestSet();
                    DataObjects.PopulationFunctions.PopulateTestSet(remoteTestSet, dataTestSet);
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTestSet, dataTestSet, customProperties);
                    remoteTestSets.Add(remoteTestSet);
                }
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_Retrieve");
            Logger.Flush();
            return remoteTestSets;
        }

        /// <summary>
        /// Retrieves all the test sets for the specified project and folder ID. Pass NULL for the folder Id 
        /// parameter to retrieve all the test sets at the root folder level
        /// </summary>
        /// <param name="project_id">The project to retrieve test sets from</param>
        /// <param name="test_set_folder_id">The folder Id of the test set</param>
        /// <param name="starting_row">Which row should we start from (1 is first row)?</param>
        /// <param name="number_of_rows">Counld of rows to retrieve</param>
        /// <param name="sort_field">Which field is being sorted on (e.g. Name, Description)</param>
        /// <param name="sort_direction">Which direction to sort (e.g. ASC, DESC)</param>
        /// <exception cref="WebFaultException(HttpStatusCode.Unauthorized)">Login failed - The user couldn't be authenticated with the supplied details</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.NotFound)">The URL you requested doesn't exist</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.UnsupportedMediaType)">The request wasn't formatted using SOAP, REST or JSON</exception>
        public List<DataObjects.RemoteTestSet> TestSet_RetrieveByFolder(string project_id, string test_set_folder_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id)
        {
            // Passes null filters to the full overload, so this form gets the same checks, paging
            // and folder handling.
            return TestSet_RetrieveByFolder(project_id, test_set_folder_id, starting_row, number_of_rows, sort_field, sort_direction, release_id, null);
        }

        /// <summary>
        /// Retrieves all the test sets for the specified project and folder ID. Pass NULL for the folder Id 
        /// parameter to retrieve all the test sets at the root folder level, using the filters passed
        /// </summary>
        /// <param name="project_id">The project to retrieve test sets from</param>
        /// <param name="test_set_folder_id">The folder Id of the test set</param>
        /// <param name="starting_row">Which row should we start from (1 is first row)?</param>
        /// <param name="number_of_rows">Counld of rows to retrieve</param>
        /// <param name="sort_field">Which field is being sorted on (e.g. Name, Description)</param>
        /// <param name="sort_direction">Which direction to sort (e.g. ASC, DESC)</param>
        /// <param name="release_id">The release we are filtering by, or null</param>
        /// <param name="remoteFilters">The filters to apply, or NULL</param>
        /// <exception cref="WebFaultException(HttpStatusCode.Unauthorized)">Login failed - The user couldn't be authenticated with the supplied details</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.NotFound)">The URL you requested doesn't exist</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.UnsupportedMediaType)">The request wasn't formatted using SOAP, REST or JSON</exception>
        public List<DataObjects.RemoteTestSet> TestSet_RetrieveByFolder(string project_id, string test_set_folder_id, string starting_row, string number_of_rows, string sort_field, string sort_direction, string release_id, List<DataObjects.RemoteFilter> remoteFilters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveByFolder");

            //First we need to authenticate
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveByFolder");
                Logger.Flush();
                throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }
            else
            {
                if (!AuthenticatedUserId.HasValue)
                {
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveByFolder");
                    Logger.Flush();
                    throw new WebFaultException(System.Net.HttpStatusCode.Unauthorized);
                }
            }
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int startingRow = RestUtils.ConvertToInt32(starting_row, "starting_row");
            int numberRows = RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");
            string sortField = (String.IsNullOrEmpty(sort_field)) ? "CreationDate" : sort_field.Trim();
            bool sortAscending = sort_direction != null && sort_direction.ToLowerInvariant() != "desc";
            int? releaseId = RestUtils.ConvertToInt32Nullable(release_id, "release_id");
            // When no folder id is given at all it stays null, meaning the root folder.
            // Any other value goes through the nullable parser, so a supplied id that is not a
            // number fails here.
            int? folderId = RestUtils.ConvertToInt32Nullable(test_set_folder_id, "test_set_folder_id");

            //Make sure we are authorized to view artifacts in this project
            ProjectManager projectManager = new ProjectManager();
            bool active = projectManager.RetrieveForUser(AuthenticatedUserId.Value).Any(p => p.ProjectId == projectId);
            if (!active)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveByFolder");
                Logger.Flush();
                throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Make sure the current user has sufficient permissions to view test sets
            if (!IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.View))
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveByFolder");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSets, System.Net.HttpStatusCode.Unauthorized);
            }

            //Figure out which template we are using for this project
            TemplateManager templateManager = new TemplateManager();
            // As in TestSet_Retrieve, the template decides which custom property definitions apply
            // to this project's test sets.
            Template template = templateManager.RetrieveForProject(projectId);
            int templateId = template.ProjectTemplateId;

            //Convert the sorting and filters to native types
            Hashtable dataFilters = DataObjects.PopulationFunctions.PopulateFilters(remoteFilters);

            //Retrieve the data
            TestSetManager testSetManager = new TestSetManager();
            List<CustomProperty> customProperties = new CustomPropertyManager().CustomPropertyDefinition_RetrieveForArtifactType(templateId, Artifact.ArtifactTypeEnum.TestSet, false, false, false);
            List<DataObjects.RemoteTestSet> remoteTestSets = new List<DataObjects.RemoteTestSet>();

            //Retrieve either by release or not
            if (releaseId.HasValue)
            {
                //Perform the actual retrieval
                foreach (TestSetReleaseView dataTestSet in testSetManager.RetrieveByReleaseId(projectId, releaseId.Value, sortField, sortAscending, startingRow, numberRows, dataFilters, 0, folderId, false, false))
                {
                    //Convert it to the web service entity, including the custom properties
                    DataObjects.RemoteTestSet remoteTestSet = new DataObjects.RemoteTestSet();
                    DataObjects.PopulationFunctions.PopulateTestSet(remoteTestSet, dataTestSet);
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTestSet, dataTestSet, customProperties);
                    remoteTestSets.Add(remoteTestSet);
                }
            }
            else
            {
                //Perform the actual retrieval
                foreach (TestSetView dataTestSet in testSetManager.Retrieve(projectId, sortField, sortAscending, startingRow, numberRows, dataFilters, 0, folderId, false, false))
                {
                    //Convert it to the web service entity, including the custom properties
                    DataObjects.RemoteTestSet remoteTestSet = new DataObjects.RemoteTestSet();
                    DataObjects.PopulationFunctions.PopulateTestSet(remoteTestSet, dataTestSet);
                    DataObjects.PopulationFunctions.PopulateCustomProperties(remoteTestSet, dataTestSet, customProperties);
                    remoteTestSets.Add(remoteTestSet);
                }
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v6_0.RestService::TestSet_RetrieveByFolder");
            Logger.Flush();
            return remoteTestSets;
        }

        /// <summary>
        /// Returns the number of test sets that match the specified folder
        /// </summary>
        /// <returns>The total number of test sets in the folder</returns>
        /// <exception cref="WebFaultException(HttpStatusCode.Unauthorized)">Login failed - The user couldn't be authenticated with the supplied details</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.NotFound)">The URL you requested doesn't exist</exception>
        /// <exception cref="WebFaultException(HttpStatusCode.UnsupportedMediaType)">The request wasn't formatted using SOAP, REST or JSON</exception>
        public long TestSet_CountForFolder(string project_id, string test_folder_id, string release_id)
        {
            // Passes null filters to the full overload, so both forms count folders the same way.
            return TestSet_CountForFolder2(project_id, test_folder_id, release_id, null);
        }
    }
}
