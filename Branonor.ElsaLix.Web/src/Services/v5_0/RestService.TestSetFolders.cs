/*
 * Serves the read-only REST calls for test sets and test set folders: paged, sorted and filtered
 * lists of test sets (optionally narrowed to a release and a folder), counts of matching test
 * sets, and lists of folders (flat or under one parent). The methods follow the same path: log
 * entry, require an authenticated session with a user id, convert the string parameters, confirm
 * the project is in the user's project list, check Browse permission on test sets, then query
 * TestSetManager and copy each row into a Remote data object through PopulationFunctions. A
 * release id switches each list or count between a release-scoped query and a plain project query.
 * Refusals are raised as WebFaultException with HTTP 401, and the overloads without a filter list
 * forward to the full versions with null filters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel.Web;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Rest;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class RestService : RestServiceBase, IRestService
    {
        #region Test Sets

        /// <summary>
        /// Returns one page of a project's test sets as RemoteTestSet objects, sorted and filtered
        /// as requested, with the folder argument of both manager queries fixed at -999. Checks run
        /// in a fixed order: authentication, user id, parameter conversion, project membership,
        /// then Browse permission. A failure at any step ends the call with a 401 fault.
        /// </summary>
        public List<RemoteTestSet> TestSet_Retrieve2(string project_id, string starting_row,
            string number_of_rows, string release_id, string sort_field, string sort_direction,
            List<RemoteFilter> remoteFilters)
        {
            // The log label is "TestSet_Retrieve", not this method's own name, so entering and
            // exiting entries for this endpoint are recorded under that label.
            const string METHOD = "TestSet_Retrieve";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);

            // Authentication is checked before any parameter is converted, so an unauthenticated
            // caller gets a bare 401 with no message body, whatever the other arguments hold.
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            // An authenticated session must also yield a user id, because the project membership
            // lookup below is keyed on it; without one the caller gets the same bare 401.
            var userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //First convert the parameters
            var projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // startingRow and numberOfRows go to the manager query unchanged, so this layer adds
            // no paging rules of its own.
            var startingRow = RestUtils.ConvertToInt32(starting_row, "starting_row");
            var numberOfRows = RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");
            // A null or empty sort field falls back to CreationDate; any other value is trimmed,
            // so " Name " becomes "Name" before it reaches the query.
            var sortField = ((String.IsNullOrEmpty(sort_field))
                ? "CreationDate"
                : sort_field.Trim());
            // Ascending only when a direction is given and is not "desc" in any letter case: null
            // gives descending, "DESC" gives descending, while "asc" or any other text such as
            // "up" gives ascending.
            var sortAscending = ((sort_direction != null) && (sort_direction.ToLowerInvariant() != "desc"));
            // Whether this holds a value decides which of the two query branches runs below.
            var releaseId = RestUtils.ConvertToInt32Nullable(release_id, "release_id");

            //Make sure we have permissions for the project
            var projectManager = new ProjectManager();
            // Membership is tested against the user's own project list before the permission
            // check, so a caller who is not a member gets the project-specific message rather than
            // the test set one.
            var userProjects = projectManager.RetrieveForUser(userId.Value);
            if (userProjects.Any(p => p.ProjectId == projectId))
            {
                // Membership alone is not enough; the user also needs Browse permission on the
                // test set artifact type in this project.
                if (IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Browse))
                {
                    //Get the project template Id
                    var projectTemplateManager = new TemplateManager();
                    // Custom property definitions belong to the project template, so the template
                    // id is looked up from the project first.
                    var projectTemplateId = projectTemplateManager.RetrieveForProject(projectId).ProjectTemplateId;

                    //get the filters
                    var dataSyncFilters = PopulationFunctions.PopulateFilters(remoteFilters);

                    //Get the items
                    var testSetManager = new TestSetManager();

                    //Get the custom property definitions
                    var customPropertyManager = new CustomPropertyManager();
                    // The definitions are loaded once per call and reused for every row mapped
                    // below, rather than looked up per test set.
                    var customPropertyList = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId,
                        Artifact.ArtifactTypeEnum.TestSet, false, false, false);

                    List<RemoteTestSet> remoteList = new List<RemoteTestSet>();
                    // With a release id the release-scoped query runs and returns
                    // TestSetReleaseView rows; otherwise the plain project query returns
                    // TestSetView rows. Each loop casts its elements to the view type its own
                    // query yields.
                    if (releaseId.HasValue)
                    {
                        //filtered by release support
                        var list = testSetManager.RetrieveByReleaseId(projectId, releaseId.Value, sortField,
                            sortAscending, startingRow, numberOfRows, dataSyncFilters, 0, -999,
                            false, true);
                        foreach (TestSetReleaseView artifact in list)
                        {
                            // Each row becomes a new RemoteTestSet: the standard fields are copied
                            // first, then the custom property values, matched against the
                            // definitions loaded above.
                            var remoteArtifact = new RemoteTestSet();
                            PopulationFunctions.PopulateTestSet(remoteArtifact, artifact);
                            PopulationFunctions.PopulateCustomProperties(remoteArtifact, artifact, customPropertyList);
                            remoteList.Add(remoteArtifact);
                        }
                    }
                    else
                    {
                        var list = testSetManager.Retrieve(projectId, sortField, sortAscending, startingRow,
                            numberOfRows, dataSyncFilters, 0, -999, false, true);
                        foreach (TestSetView artifact in list)
                        {
                            var remoteArtifact = new RemoteTestSet();
                            PopulationFunctions.PopulateTestSet(remoteArtifact, artifact);
                            PopulationFunctions.PopulateCustomProperties(remoteArtifact, artifact, customPropertyList);
                            remoteList.Add(remoteArtifact);
                        }
                    }

                    // The success exit, like the fault exits below, logs the exit and flushes the
                    // logger before control leaves the method.
                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                    Logger.Flush();
                    return remoteList;
                }
                // Reached when the user belongs to the project but lacks Browse permission on test
                // sets.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSets, HttpStatusCode.Unauthorized);
            }
            // Reached when the project id is not in the user's project list; the message is
            // formatted with the requested project id.
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
            Logger.Flush();
            throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
        }

        /// <summary>
        /// Overload without filters; it forwards every argument unchanged and passes a null filter
        /// list.
        /// </summary>
        public List<RemoteTestSet> TestSet_RetrieveByFolder1(string project_id, string test_set_folder_id, string starting_row,
            string number_of_rows, string sort_field, string sort_direction, string release_id)
        {
            return TestSet_RetrieveByFolder2(project_id, test_set_folder_id, starting_row, number_of_rows, sort_field, sort_direction, release_id, null);
        }

        /// <summary>
        /// Same flow as TestSet_Retrieve2 with one extra input, the folder id, which replaces the
        /// fixed -999 folder argument in both manager queries. In this signature release_id comes
        /// after the sort arguments, not before them as in TestSet_Retrieve2.
        /// </summary>
        public List<RemoteTestSet> TestSet_RetrieveByFolder2(string project_id, string test_set_folder_id, string starting_row,
            string number_of_rows, string sort_field, string sort_direction, string release_id,
            List<RemoteFilter> remoteFilters)
        {
            const string METHOD = "TestSet_RetrieveByFolder";
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            var userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //First convert the parameters
            var projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            var startingRow = RestUtils.ConvertToInt32(starting_row, "starting_row");
            var numberOfRows = RestUtils.ConvertToInt32(number_of_rows, "number_of_rows");
            var sortField = ((String.IsNullOrEmpty(sort_field))
                ? "CreationDate"
                : sort_field.Trim());
            var sortAscending = ((sort_direction != null) && (sort_direction.ToLowerInvariant() != "desc"));
            var releaseId = RestUtils.ConvertToInt32Nullable(release_id, "release_id");
            // A null folder id becomes -999, the same value TestSet_Retrieve2 passes, so omitting
            // the folder here yields the same query that method runs for the same other arguments.
            // A non-null string goes through the nullable converter instead.
            var testSetFolderId = ((test_set_folder_id == null)
                ? (int?)-999
                : RestUtils.ConvertToInt32Nullable(test_set_folder_id, "test_set_folder_id"));

            //Make sure we have permissions for the project
            var projectManager = new ProjectManager();
            var userProjects = projectManager.RetrieveForUser(userId.Value);
            if (userProjects.Any(p => p.ProjectId == projectId))
            {
                if (IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Browse))
                {
                    //Get the project template Id
                    var projectTemplateManager = new TemplateManager();
                    var projectTemplateId = projectTemplateManager.RetrieveForProject(projectId).ProjectTemplateId;

                    //get the filters
                    var dataSyncFilters = PopulationFunctions.PopulateFilters(remoteFilters);

                    //Get the items
                    var testSetManager = new TestSetManager();

                    //Get the custom property definitions
                    var customPropertyManager = new CustomPropertyManager();
                    var customPropertyList = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId,
                        Artifact.ArtifactTypeEnum.TestSet, false, false, false);

                    var remoteList = new List<RemoteTestSet>();
                    // Both branches pass testSetFolderId where TestSet_Retrieve2 passes -999; the
                    // rest of the query arguments and the row mapping match that method.
                    if (releaseId.HasValue)
                    {
                        //filtered by release support
                        var list = testSetManager.RetrieveByReleaseId(projectId, releaseId.Value, sortField,
                            sortAscending, startingRow, numberOfRows, dataSyncFilters, 0, testSetFolderId,
                            false, true);
                        foreach (TestSetReleaseView artifact in list)
                        {
                            var remoteArtifact = new RemoteTestSet();
                            PopulationFunctions.PopulateTestSet(remoteArtifact, artifact);
                            PopulationFunctions.PopulateCustomProperties(remoteArtifact, artifact, customPropertyList);
                            remoteList.Add(remoteArtifact);
                        }
                    }
                    else
                    {
                        // Plain project query for when no release id was given, narrowed by the
                        // same folder value.
                        var list = testSetManager.Retrieve(projectId, sortField, sortAscending, startingRow,
                            numberOfRows, dataSyncFilters, 0, testSetFolderId, false, true);
                        foreach (TestSetView artifact in list)
                        {
                            var remoteArtifact = new RemoteTestSet();
                            PopulationFunctions.PopulateTestSet(remoteArtifact, artifact);
                            PopulationFunctions.PopulateCustomProperties(remoteArtifact, artifact, customPropertyList);
                            remoteList.Add(remoteArtifact);
                        }
                    }

                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                    Logger.Flush();
                    return remoteList;
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSets, HttpStatusCode.Unauthorized);
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
            Logger.Flush();
            throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
        }

        /// <summary>
        /// Overload without filters; it forwards to the full count method with a null filter list.
        /// </summary>
        public long TestSet_CountForFolder1(string project_id, string test_folder_id, string release_id)
        {
            return TestSet_CountForFolder2(project_id, test_folder_id, release_id, null);
        }

        /// <summary>
        /// Returns how many test sets match the filters, folder and optional release, with no
        /// paging or sorting. The result is a long taken straight from the manager's count.
        /// </summary>
        public long TestSet_CountForFolder2(string project_id, string test_folder_id, string release_id,
            List<RemoteFilter> remoteFilters)
        {
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_CountForFolder");

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_CountForFolder");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            var userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_CountForFolder");
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //First convert the parameters
            var projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // Unlike TestSet_RetrieveByFolder2, a null folder string is not replaced by -999 here;
            // the converted value is passed to the count as it is.
            var testFolderId = RestUtils.ConvertToInt32Nullable(test_folder_id, "test_folder_id");
            var releaseId = RestUtils.ConvertToInt32Nullable(release_id, "release_id");

            //Make sure we have permissions for the project
            var projectManager = new ProjectManager();
            var userProjects = projectManager.RetrieveForUser(userId.Value);
            if (userProjects.Any(p => p.ProjectId == projectId))
            {
                if (IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Browse))
                {
                    //get the filters
                    var dataSyncFilters = PopulationFunctions.PopulateFilters(remoteFilters);

                    long count;
                    // A release id selects the release-scoped count; otherwise the plain project
                    // count runs. Both receive the same filters and folder value.
                    if (releaseId.HasValue)
                    {
                        //filtered by release support
                        count = new TestSetManager().CountByRelease(projectId, releaseId.Value, dataSyncFilters, 0, testFolderId, false, false);
                    }
                    else
                    {
                        count = new TestSetManager().Count(projectId, dataSyncFilters, 0, testFolderId, false, false);
                    }

                    Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_CountForFolder");
                    return count;
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_CountForFolder");
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSets, HttpStatusCode.Unauthorized);
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::Branonor.ElsaLix.Web.Services.v5_0.RestService::TestSet_CountForFolder");
            Logger.Flush();
            throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
        }

        /// <summary>
        /// Returns every test set folder of the project as a flat list, each built from a
        /// TestSetFolderHierarchyView row. It has no release, paging or filter inputs.
        /// </summary>
        public List<RemoteTestSetFolder> TestSet_RetrieveFolders(string project_id)
        {
            // The log label is taken by reflection from the running method, so it reads
            // "TestSet_RetrieveFolders" and follows the method name if that changes.
            var METHOD = System.Reflection.MethodBase.GetCurrentMethod().Name;
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            var userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //First convert the parameters
            var projectId = RestUtils.ConvertToInt32(project_id, "project_id");

            //Make sure we have permissions for the project
            var projectManager = new ProjectManager();
            var userProjects = projectManager.RetrieveForUser(userId.Value);
            if (userProjects.Any(p => p.ProjectId == projectId))
            {
                if (IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Browse))
                {
                    var testSetManager = new TestSetManager();
                    // Only the folder query and mapping sit inside the try, so the 401 faults
                    // raised around it reach the caller unchanged. An error inside is logged as an
                    // error event, then the value returned by ConvertExceptions is thrown in its
                    // place.
                    try
                    {
                        var remoteTestSetFolders = new List<RemoteTestSetFolder>();
                        // One RemoteTestSetFolder is created per hierarchy row, in the order the
                        // manager returns them.
                        foreach (TestSetFolderHierarchyView testSetFolder in testSetManager.TestSetFolder_GetList(projectId))
                        {
                            var remoteTestSetFolder = new RemoteTestSetFolder();
                            PopulationFunctions.PopulateTestSetFolder(remoteTestSetFolder, testSetFolder);
                            remoteTestSetFolders.Add(remoteTestSetFolder);
                        }
                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                        Logger.Flush();
                        return remoteTestSetFolders;
                    }
                    catch (Exception exception)
                    {
                        Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD, exception);
                        throw ConvertExceptions(exception);
                    }
                }
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSets, HttpStatusCode.Unauthorized);
            }
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
            Logger.Flush();
            throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
        }

        /// <summary>
        /// Returns the folders directly under one parent folder, optionally scoped to a release.
        /// Authorization and error handling follow the same order as TestSet_RetrieveFolders.
        /// </summary>
        public List<RemoteTestSetFolder> TestSet_RetrieveFoldersByParent(string project_id, string parent_test_set_folder_id, string release_id)
        {
            var METHOD = System.Reflection.MethodBase.GetCurrentMethod().Name;
            Logger.LogEnteringEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);

            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }
            var userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException(HttpStatusCode.Unauthorized);
            }

            //First convert the parameters
            var projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            // The parent folder id stays nullable and is passed to whichever query runs as it is,
            // with no -999 substitution.
            var parentTestSetFolderId = RestUtils.ConvertToInt32Nullable(parent_test_set_folder_id, "parent_test_set_folder_id");
            var releaseId = RestUtils.ConvertToInt32Nullable(release_id, "release_id");

            //Make sure we have permissions for the project
            var projectManager = new ProjectManager();
            var userProjects = projectManager.RetrieveForUser(userId.Value);
            if (userProjects.Any(p => p.ProjectId == projectId))
            {
                if (IsAuthorized(projectId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.Browse))
                {
                    var testSetManager = new TestSetManager();
                    try
                    {
                        var remoteTestSetFolders = new List<RemoteTestSetFolder>();
                        // A release id selects the release-scoped query, whose rows are
                        // TestSetFolderReleaseView; otherwise the rows are TestSetFolder entities.
                        // PopulateTestSetFolder is called with both of these row types as well as
                        // the hierarchy view used above.
                        if (releaseId.HasValue)
                        {
                            //Filtered by release
                            foreach (TestSetFolderReleaseView testSetFolder in testSetManager.TestSetFolder_GetByParentIdForRelease(projectId, parentTestSetFolderId, releaseId.Value, (string)null, true, (Hashtable)null, 0))
                            {
                                var remoteTestSetFolder = new RemoteTestSetFolder();
                                PopulationFunctions.PopulateTestSetFolder(remoteTestSetFolder, testSetFolder);
                                remoteTestSetFolders.Add(remoteTestSetFolder);
                            }
                        }
                        else
                        {
                            // Same remaining arguments as the release branch: a null string, true,
                            // a null Hashtable and 0, passed after the parent id.
                            foreach (TestSetFolder testSetFolder in testSetManager.TestSetFolder_GetByParentId(projectId, parentTestSetFolderId, (string)null, true, (Hashtable)null, 0))
                            {
                                var remoteTestSetFolder = new RemoteTestSetFolder();
                                PopulationFunctions.PopulateTestSetFolder(remoteTestSetFolder, testSetFolder);
                                remoteTestSetFolders.Add(remoteTestSetFolder);
                            }
                        }

                        Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                        Logger.Flush();
                        return remoteTestSetFolders;
                    }
                    catch (Exception exception)
                    {
                        // Errors from either query branch are logged and rethrown through
                        // ConvertExceptions, as in TestSet_RetrieveFolders.
                        Logger.LogErrorEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD, exception);
                        throw ConvertExceptions(exception);
                    }
                }
                // Reached when the user belongs to the project but lacks Browse permission on test
                // sets.
                Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
                Logger.Flush();
                throw new WebFaultException<string>(Resources.Messages.Services_NotAuthorizedViewTestSets, HttpStatusCode.Unauthorized);
            }
            // Reached when the project id is not in the user's project list; the message names the
            // requested project id.
            Logger.LogExitingEvent("Branonor.ElsaLix.Web.Services.v5_0.RestService::" + METHOD);
            Logger.Flush();
            throw new WebFaultException<string>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), HttpStatusCode.Unauthorized);
        }

        #endregion
    }
}
