/*
 * Serves read-only source code queries for a project: the files linked to an artifact, the raw
 * bytes of one file revision, a sorted and filtered page of revisions, every revision of one file,
 * and a single revision by key. All five operations run the same sequence: log entry, reject
 * callers who are not authenticated or have no user id, parse the project id, confirm the project
 * is among the user's projects, load the user's membership and role, and require the role's source
 * code view permission. Only after those checks does each one build a SourceCodeManager for the
 * project, query it, and map each business object onto its remote data object through
 * PopulationFunctions. Errors raised after the checks are logged and rethrown through
 * ConvertExceptions, while failed checks leave as HTTP 401 faults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    public partial class RestService
    {
        /// <summary>
        /// Returns the files linked to one artifact on a branch, mapped to remote objects, or null
        /// when the manager returns null. project_id, artifact_type_id and artifact_id must parse
        /// as integers, while branch_id is handed to the manager unchanged.
        /// </summary>
        public List<RemoteSourceCodeFile> SourceCode_RetrieveFilesForArtifact(string project_id, string branch_id, string artifact_type_id, string artifact_id)
        {
            // Tags the entry, exit and error log events of this call so they can be matched up.
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::SourceCode_RetrieveFilesForArtifact";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First make sure that the user has authenticated
            if (!IsAuthenticated)
            {
                // The exit event is logged and flushed before throwing, so even a rejected request
                // leaves a matching entry and exit pair in the log.
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            // A session can pass IsAuthenticated and still have no user id; that case gets the
            // same bare 401 as an unauthenticated call.
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            // These conversions run before the try block, so any exception they raise reaches the
            // caller directly instead of going through ConvertExceptions.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            int artifactTypeId = RestUtils.ConvertToInt32(artifact_type_id, "artifact_type_id");
            int artifactId = RestUtils.ConvertToInt32(artifact_id, "artifact_id");

            //Check if project exists and user has permissions for that particular product.
            ProjectManager projectManager = new ProjectManager();
            // Loads every project the user can see and checks membership in memory. A project id
            // that does not exist and one the user cannot see produce the same fault, so callers
            // cannot tell the two apart.
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Get the user's role in the current project, then get the permissions for that role
            ProjectUserView projectUserView = projectManager.RetrieveUserMembershipById(projectId, userId.Value);
            // Being listed for the project is not enough: a missing membership record also yields
            // the project-level 401 with the project id in the message.
            if (projectUserView == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }
            int projectRoleId = projectUserView.ProjectRoleId;
            // A role whose permissions cannot be loaded (null) is treated the same as a role
            // without source code view rights.
            ProjectRole projectRole = projectManager.RetrieveRolePermissions(projectRoleId);

            //Make sure user has permissions to view this artifact
            bool authorized = false;
            if (projectRole != null && projectRole.IsSourceCodeView)
            {
                authorized = true;
            }
            if (!authorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                // This fault uses the artifact-view message instead of the project message, which
                // lets a caller see that it was the permission check that failed and not project
                // access.
                throw new System.ServiceModel.Web.WebFaultException<String>(Resources.Messages.Services_NotAuthorizedViewArtifact, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                //Retrieve the files
                SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);

                // A null filter table means no column filtering is applied to the artifact's
                // files.
                Hashtable filterHash = null;

                // The integer is cast straight to ArtifactTypeEnum without a range check, so, for
                // example, an artifact_type_id of "3" becomes enum value 3 whether or not that
                // value is defined.
                var filteredFiles = sourceCodeManager.RetrieveFilesForArtifact((DataModel.Artifact.ArtifactTypeEnum)artifactTypeId, artifactId, filterHash, branch_id);

                // A null from the manager is returned as null and is not turned into an empty
                // list, so callers must handle both.
                if (filteredFiles == null)
                {
                    return null;
                }
                else
                {
                    List<RemoteSourceCodeFile> remoteFiles = new List<RemoteSourceCodeFile>();
                    // Builds one remote object per file in the order the manager returned them.
                    foreach (var diskFile in filteredFiles)
                    {
                        //Convert to the remote object
                        RemoteSourceCodeFile remoteFile = new RemoteSourceCodeFile();
                        PopulationFunctions.PopulateSourceCodeFile(remoteFile, diskFile);
                        remoteFiles.Add(remoteFile);
                    }
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    return remoteFiles;
                }
            }
            catch (Exception exception)
            {
                // Covers manager construction, retrieval and mapping; each failure is logged and
                // flushed before ConvertExceptions turns it into the exception that is thrown.
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw this.ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Returns the full contents of one file at one revision on a branch as a byte array, or
        /// null when the manager finds no file stream. Only project_id is parsed; the file,
        /// revision and branch ids are opaque strings passed through as given.
        /// </summary>
        public byte[] SourceCode_OpenFileById(string project_id, string branch_id, string file_id, string revision_id)
        {
            // This label is what the entry, exit and error log events for this method carry.
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::SourceCode_RetrieveFileById";

            Logger.LogEnteringEvent(METHOD_NAME);

            //First make sure that the user has authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            // The project id is converted outside the try block, so a bad value does not pass
            // through ConvertExceptions.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            string branchId = branch_id;
            string fileId = file_id;
            string revisionId = revision_id;

            //Check if project exists and user has permissions for that particular product.
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            // A missing project and a project the user is not in are rejected the same way.
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Get the user's role in the current project, then get the permissions for that role
            ProjectUserView projectUserView = projectManager.RetrieveUserMembershipById(projectId, userId.Value);
            // The membership row supplies the role id needed for the permission lookup below, so
            // the method cannot go on without it.
            if (projectUserView == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }
            int projectRoleId = projectUserView.ProjectRoleId;
            ProjectRole projectRole = projectManager.RetrieveRolePermissions(projectRoleId);

            //Make sure user has permissions to view this artifact
            bool authorized = false;
            // Reading file contents needs only the source code view permission; no separate
            // download permission is checked here.
            if (projectRole != null && projectRole.IsSourceCodeView)
            {
                authorized = true;
            }
            if (!authorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<String>(Resources.Messages.Services_NotAuthorizedViewArtifact, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                //Retrieve the file
                SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);
                // OpenFile takes its arguments as file, revision, then branch, which is a
                // different order from this method's parameters.
                var fileStream = sourceCodeManager.OpenFile(fileId, revisionId, branchId);

                //Convert to the returned RemoteFile object as needed
                if (fileStream == null)
                {
                    return null;
                }
                else
                {
                    // The using block disposes the data stream once the bytes have been read, on
                    // both the normal return and any exception.
                    using (var dataStream = fileStream.DataStream)
                    {
                    // Reads the stream's reported Length in one call, so the stream must support
                    // Length. BinaryReader.ReadBytes returns a shorter array if the stream ends
                    // early, so the result holds only the bytes actually read.
                    byte[] bytes = new System.IO.BinaryReader(dataStream).ReadBytes((int)dataStream.Length);
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    return bytes;
                    }
                }
            }
            catch (Exception exception)
            {
                // Read or open failures are logged with this method's label before being converted
                // and rethrown.
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw this.ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Returns one page of revisions on a branch, sorted and filtered by the caller's options,
        /// or null when the manager returns null. The total row count the manager computes is not
        /// returned.
        /// </summary>
        public List<RemoteSourceCodeRevision> SourceCode_RetrieveRevisions(string project_id, string branch_id, string start_Row, string number_rows, string sort_property, string sort_direction, List<RemoteFilter> remoteFilters)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::SourceCode_RetrieveRevisions";

            // Entry is logged before authentication, so rejected calls appear in the log as well.
            Logger.LogEnteringEvent(METHOD_NAME);

            //First make sure that the user has authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            // An authenticated session with no resolvable user id is still rejected with 401.
            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            string branchId = branch_id;
            // start_Row and number_rows must parse as integers but are not range-checked here; the
            // manager receives them unchanged.
            int startRow = RestUtils.ConvertToInt32(start_Row, "start_Row");
            int numberRows = RestUtils.ConvertToInt32(number_rows, "number_rows");
            // With no sort property the page is ordered by CreationDate; a supplied name is
            // trimmed, so " Name " becomes "Name".
            string sortProperty = String.IsNullOrEmpty(sort_property) ? "CreationDate" : sort_property.Trim();
            // Ascending only when a direction is supplied and is not "desc" in any case. For
            // example, null gives false (descending), "DESC" gives false, while "asc" or an empty
            // string gives true.
            bool sortAscending = (sort_direction != null && sort_direction.ToLowerInvariant() != "desc");

            //Check if project exists and user has permissions for that particular product.
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            // The project must appear in the user's project list, matched on the parsed integer
            // id.
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Get the user's role in the current project, then get the permissions for that role
            ProjectUserView projectUserView = projectManager.RetrieveUserMembershipById(projectId, userId.Value);
            // A missing membership record means no role to check, so the request is refused with
            // the project message.
            if (projectUserView == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }
            int projectRoleId = projectUserView.ProjectRoleId;
            ProjectRole projectRole = projectManager.RetrieveRolePermissions(projectRoleId);

            //Make sure user has permissions to view this artifact
            bool authorized = false;
            // Revision listings are gated by the same source code view permission as file access.
            if (projectRole != null && projectRole.IsSourceCodeView)
            {
                authorized = true;
            }
            if (!authorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<String>(Resources.Messages.Services_NotAuthorizedViewArtifact, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                //Format the column filters
                Hashtable filterHash = DataObjects.PopulationFunctions.PopulateFilters(remoteFilters);

                //Retrieve the files
                SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);
                // Receives the manager's total matching row count; this method drops it and
                // returns only the page.
                int totalCount;
                var commitArtifacts = sourceCodeManager.RetrieveRevisions(branchId, sortProperty, sortAscending, startRow, numberRows, filterHash, out totalCount);

                //Now convert from the business object to the legacy webservices object
                if (commitArtifacts == null)
                {
                    return null;
                }
                else
                {
                    List<RemoteSourceCodeRevision> remoteCommitArtifacts = new List<RemoteSourceCodeRevision>();
                    // The explicit SourceCodeCommit type casts each element, so an element of
                    // another type would throw and be handled by the catch below.
                    foreach (SourceCodeCommit commitArtifact in commitArtifacts)
                    {
                        RemoteSourceCodeRevision remoteCommitArtifact = new RemoteSourceCodeRevision();
                        PopulationFunctions.PopulateSourceCodeRevision(remoteCommitArtifact, commitArtifact);
                        remoteCommitArtifacts.Add(remoteCommitArtifact);
                    }
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    return remoteCommitArtifacts;
                }
            }
            catch (Exception exception)
            {
                // Every failure after the permission checks ends here: logged, flushed, then
                // converted.
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw this.ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Returns every revision of one file on a branch, newest first by LastUpdated, or null
        /// when the manager returns null. The file and branch ids are passed as strings without
        /// conversion.
        /// </summary>
        public List<RemoteSourceCodeRevision> SourceCode_RetrieveRevisionsForFile(string project_id, string branch_id, string file_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::SourceCode_RetrieveRevisionsForFile";

            // Entry logging comes first so the permission faults below are bracketed by entry and
            // exit events.
            Logger.LogEnteringEvent(METHOD_NAME);

            //First make sure that the user has authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            // Only the project id becomes an integer; fileId and branchId keep the caller's raw
            // strings.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            string branchId = branch_id;
            string fileId = file_id;

            //Check if project exists and user has permissions for that particular product.
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            // Filters the user's visible projects for the requested id before any source code is
            // touched.
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Get the user's role in the current project, then get the permissions for that role
            ProjectUserView projectUserView = projectManager.RetrieveUserMembershipById(projectId, userId.Value);
            // Without a membership row the role id cannot be read, so the project-level 401 is
            // raised.
            if (projectUserView == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }
            int projectRoleId = projectUserView.ProjectRoleId;
            ProjectRole projectRole = projectManager.RetrieveRolePermissions(projectRoleId);

            //Make sure user has permissions to view this artifact
            bool authorized = false;
            // A null role counts as unauthorized just like a role lacking source code view rights.
            if (projectRole != null && projectRole.IsSourceCodeView)
            {
                authorized = true;
            }
            if (!authorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<String>(Resources.Messages.Services_NotAuthorizedViewArtifact, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                //Retrieve the revisions
                SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);
                // The call below asks for all rows: sort by LastUpdated descending (false), start
                // at row 1, row count Int32.MaxValue, and no filters (null). The total count it
                // returns is not used.
                int totalCount;
                //On this method we will retrieve all revisions
                var commitArtifacts = sourceCodeManager.RetrieveRevisionsForFile(fileId, branchId, "LastUpdated", false, 1, Int32.MaxValue, null, out totalCount);

                //Now convert from the business object to the legacy webservices object
                if (commitArtifacts == null)
                {
                    return null;
                }
                else
                {
                    List<RemoteSourceCodeRevision> remoteCommitArtifacts = new List<RemoteSourceCodeRevision>();
                    // Each revision is converted with the same mapping the paged listing uses, so
                    // both operations return matching fields.
                    foreach (SourceCodeCommit commitArtifact in commitArtifacts)
                    {
                        RemoteSourceCodeRevision remoteCommitArtifact = new RemoteSourceCodeRevision();
                        PopulationFunctions.PopulateSourceCodeRevision(remoteCommitArtifact, commitArtifact);
                        remoteCommitArtifacts.Add(remoteCommitArtifact);
                    }
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    return remoteCommitArtifacts;
                }
            }
            catch (Exception exception)
            {
                // Retrieval or mapping failures are logged under this method's label and rethrown
                // after conversion.
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw this.ConvertExceptions(exception);
            }
        }

        /// <summary>
        /// Looks up one revision by key on a branch and returns it as a single remote object, or
        /// null when the manager returns null.
        /// </summary>
        public RemoteSourceCodeRevision SourceCode_RetrieveRevisionById(string project_id, string branch_id, string revision_id)
        {
            const string METHOD_NAME = "Branonor.ElsaLix.Web.Services.v5_0.RestService::SourceCode_RetrieveRevisionById";

            // Logs entry before any checks run.
            Logger.LogEnteringEvent(METHOD_NAME);

            //First make sure that the user has authenticated
            if (!IsAuthenticated)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            int? userId = AuthenticatedUserId;
            if (!userId.HasValue)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException(System.Net.HttpStatusCode.Unauthorized);
            }

            // Only project_id is converted; revision_id and branch_id are passed on as strings.
            int projectId = RestUtils.ConvertToInt32(project_id, "project_id");
            string branchId = branch_id;
            string revisionId = revision_id;

            //Check if project exists and user has permissions for that particular product.
            ProjectManager projectManager = new ProjectManager();
            List<ProjectForUserView> projects = projectManager.RetrieveForUser(userId.Value);
            // An unknown project and one the user cannot access fail in the same way, with the
            // project id in the message.
            if (!projects.Any(p => p.ProjectId == projectId))
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }

            //Get the user's role in the current project, then get the permissions for that role
            ProjectUserView projectUserView = projectManager.RetrieveUserMembershipById(projectId, userId.Value);
            // A missing membership is refused with the same project message as the check above.
            if (projectUserView == null)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<String>(String.Format(Resources.Messages.WebPartBase_NotAuthorizedForProject, projectId), System.Net.HttpStatusCode.Unauthorized);
            }
            int projectRoleId = projectUserView.ProjectRoleId;
            ProjectRole projectRole = projectManager.RetrieveRolePermissions(projectRoleId);

            //Make sure user has permissions to view this artifact
            bool authorized = false;
            // Even one revision needs the source code view permission from the user's project
            // role.
            if (projectRole != null && projectRole.IsSourceCodeView)
            {
                authorized = true;
            }
            if (!authorized)
            {
                Logger.LogExitingEvent(METHOD_NAME);
                Logger.Flush();
                throw new System.ServiceModel.Web.WebFaultException<String>(Resources.Messages.Services_NotAuthorizedViewArtifact, System.Net.HttpStatusCode.Unauthorized);
            }

            try
            {
                //Retrieve the commit
                SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);

                // The key lookup takes the revision id first and the branch id second.
                var commitArtifact = sourceCodeManager.RetrieveRevisionByKey(revisionId, branchId);

                //Convert to the remote objects
                if (commitArtifact == null)
                {
                    return null;
                }
                else
                {
                    // Uses the same PopulateSourceCodeRevision mapping as the list methods, so a
                    // single revision has the same shape as a list entry.
                    RemoteSourceCodeRevision remoteCommitArtifact = new RemoteSourceCodeRevision();
                    PopulationFunctions.PopulateSourceCodeRevision(remoteCommitArtifact, commitArtifact);
                    Logger.LogExitingEvent(METHOD_NAME);
                    Logger.Flush();
                    return remoteCommitArtifact;
                }
            }
            catch (Exception exception)
            {
                // Any exception from the lookup or mapping is logged, flushed, and converted
                // before it is thrown.
                Logger.LogErrorEvent(METHOD_NAME, exception);
                Logger.Flush();
                throw this.ConvertExceptions(exception);
            }
        }
    }
}
