using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Npgsql;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// The builds of the releases and the source code revisions each build contains
    /// </summary>
    public class BuildManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.BuildManager::";

        /// <summary>
        /// Inserts a build of a release
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="releaseId">The release</param>
        /// <param name="name">Its name</param>
        /// <param name="description">Its description</param>
        /// <param name="creationDate">When it was made</param>
        /// <param name="buildStatus">Its status</param>
        /// <param name="userId">The user recording it</param>
        /// <returns>The new build</returns>
        public Build Insert(int projectId, int releaseId, string name, string description, DateTime creationDate, Build.BuildStatusEnum buildStatus, int userId)
        {
            const string METHOD_NAME = "Insert";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            if (String.IsNullOrWhiteSpace(name))
            {
                throw new DataValidationException("The name of the build is required");
            }
            if (Scalar<long>("SELECT COUNT(*) FROM TST_RELEASE WHERE RELEASE_ID = @ReleaseId AND PROJECT_ID = @ProjectId AND NOT IS_DELETED",
                new { ReleaseId = releaseId, ProjectId = projectId }) == 0)
            {
                throw new ArtifactNotExistsException("Release " + releaseId + " does not exist in project " + projectId);
            }
            Build build = new Build
            {
                ProjectId = projectId,
                ReleaseId = releaseId,
                BuildStatusId = (int)buildStatus,
                Name = name.Trim(),
                Description = description,
                CreationDate = creationDate,
                LastUpdateDate = DateTime.UtcNow
            };
            ManagerBase.Insert(build, "TST_BUILD", "BUILD_ID");
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return build;
        }

        /// <summary>
        /// Adds a source code revision to a build
        /// </summary>
        /// <param name="buildId">The build</param>
        /// <param name="revisionKey">The revision</param>
        /// <param name="creationDate">When the revision was made</param>
        public void InsertSourceCodeRevision(int buildId, string revisionKey, DateTime creationDate)
        {
            if (String.IsNullOrWhiteSpace(revisionKey))
            {
                throw new DataValidationException("The revision key is required");
            }
            Execute("INSERT INTO TST_BUILD_SOURCE_CODE (BUILD_ID, REVISION_KEY, CREATION_DATE) VALUES (@BuildId, @RevisionKey, @CreationDate) " +
                "ON CONFLICT (BUILD_ID, REVISION_KEY) DO UPDATE SET CREATION_DATE = EXCLUDED.CREATION_DATE",
                new { BuildId = buildId, RevisionKey = revisionKey.Trim(), CreationDate = creationDate });
        }

        /// <summary>
        /// Retrieves a build
        /// </summary>
        /// <param name="buildId">The build</param>
        /// <param name="includeDeleted">Also if it is deleted</param>
        /// <returns>The build</returns>
        /// <exception cref="ArtifactNotExistsException">No such build</exception>
        public Build RetrieveById(int buildId, bool includeDeleted = false)
        {
            Build build = QueryFirst<Build>("SELECT * FROM TST_BUILD WHERE BUILD_ID = @BuildId AND (NOT IS_DELETED OR @IncludeDeleted)",
                new { BuildId = buildId, IncludeDeleted = includeDeleted });
            if (build == null)
            {
                throw new ArtifactNotExistsException("Build " + buildId + " does not exist");
            }
            return build;
        }

        /// <summary>
        /// Retrieves the source code revisions of a build
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="buildId">The build</param>
        /// <returns>The revisions, newest first</returns>
        public List<BuildSourceCode> RetrieveRevisionsForBuild(int projectId, int buildId)
        {
            return Query<BuildSourceCode>(
                "SELECT BSC.* FROM TST_BUILD_SOURCE_CODE BSC INNER JOIN TST_BUILD BLD ON BLD.BUILD_ID = BSC.BUILD_ID " +
                "WHERE BSC.BUILD_ID = @BuildId AND BLD.PROJECT_ID = @ProjectId ORDER BY BSC.CREATION_DATE DESC NULLS LAST, BSC.REVISION_KEY",
                new { BuildId = buildId, ProjectId = projectId });
        }

        /// <summary>
        /// Retrieves the build that contains a source code revision (the earliest one)
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="revisionKey">The revision</param>
        /// <returns>The build</returns>
        /// <exception cref="ArtifactNotExistsException">No build contains it</exception>
        public Build RetrieveForRevision(int projectId, string revisionKey)
        {
            Build build = QueryFirst<Build>(
                "SELECT BLD.* FROM TST_BUILD BLD INNER JOIN TST_BUILD_SOURCE_CODE BSC ON BSC.BUILD_ID = BLD.BUILD_ID " +
                "WHERE BLD.PROJECT_ID = @ProjectId AND BSC.REVISION_KEY = @RevisionKey AND NOT BLD.IS_DELETED ORDER BY BLD.CREATION_DATE, BLD.BUILD_ID LIMIT 1",
                new { ProjectId = projectId, RevisionKey = revisionKey });
            if (build == null)
            {
                throw new ArtifactNotExistsException("No build contains revision " + revisionKey);
            }
            return build;
        }

        /// <summary>
        /// Retrieves the builds of the projects of a project group, newest first
        /// </summary>
        /// <param name="projectGroupId">The project group</param>
        /// <param name="activeProjectsOnly">Only the builds of the active projects</param>
        /// <returns>The builds</returns>
        public List<BuildView> RetrieveForProjectGroup(int projectGroupId, bool activeProjectsOnly)
        {
            return Query<BuildView>(
                "SELECT BLD.* FROM VW_BUILD_LIST BLD INNER JOIN TST_PROJECT PRJ ON PRJ.PROJECT_ID = BLD.PROJECT_ID " +
                "WHERE PRJ.PROJECT_GROUP_ID = @ProjectGroupId AND (PRJ.IS_ACTIVE OR NOT @ActiveOnly) AND NOT BLD.IS_DELETED ORDER BY BLD.CREATION_DATE DESC, BLD.BUILD_ID DESC",
                new { ProjectGroupId = projectGroupId, ActiveOnly = activeProjectsOnly });
        }

        /// <summary>
        /// Retrieves the builds of a release (of all the releases if none), newest first
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="releaseId">The release (null for all)</param>
        /// <param name="utcOffset">The user's offset from UTC in hours</param>
        /// <param name="includeDeleted">Include the deleted builds</param>
        /// <returns>The builds</returns>
        public List<BuildView> RetrieveForRelease(int projectId, int? releaseId, double utcOffset, bool includeDeleted = false)
        {
            int totalCount;
            return RetrieveForRelease(projectId, releaseId, null, 0, Int32.MaxValue, null, utcOffset, out totalCount, includeDeleted);
        }

        /// <summary>
        /// Retrieves a sorted, filtered page of the builds of a release (of all the releases if none)
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="releaseId">The release (null for all)</param>
        /// <param name="sortFields">The sort: "Property [ASC|DESC]", comma separated (empty: newest first)</param>
        /// <param name="startRow">The first row (from 0)</param>
        /// <param name="numberOfRows">The number of rows</param>
        /// <param name="filters">The filters (by BuildView property)</param>
        /// <param name="utcOffset">The user's offset from UTC in hours (for date filters)</param>
        /// <param name="totalCount">The number of builds that match</param>
        /// <param name="includeDeleted">Include the deleted builds</param>
        /// <returns>The builds</returns>
        public List<BuildView> RetrieveForRelease(int projectId, int? releaseId, string sortFields, int startRow, int numberOfRows, Hashtable filters, double utcOffset,
            out int totalCount, bool includeDeleted = false)
        {
            NpgsqlCommand countCommand = new NpgsqlCommand();
            string where = " WHERE BLD.PROJECT_ID = @ProjectId AND (@ReleaseId::INTEGER IS NULL OR BLD.RELEASE_ID = @ReleaseId) AND (NOT BLD.IS_DELETED OR @IncludeDeleted)" +
                ArtifactQueryHelper.FilterClause(filters, typeof(BuildView), "BLD", countCommand, utcOffset);
            countCommand.CommandText = "SELECT COUNT(*) FROM VW_BUILD_LIST BLD" + where;
            countCommand.Parameters.AddWithValue("ProjectId", projectId);
            countCommand.Parameters.AddWithValue("ReleaseId", (object)releaseId ?? DBNull.Value);
            countCommand.Parameters.AddWithValue("IncludeDeleted", includeDeleted);
            totalCount = (int)ArtifactQueryHelper.Count(countCommand);

            //The sort, from the known columns only
            List<string> orderBy = new List<string>();
            foreach (string sortField in (sortFields ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = sortField.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                string column = (parts.Length == 0) ? null : ArtifactQueryHelper.SortColumn(parts[0].Replace("_", ""), typeof(BuildView));
                if (column != null)
                {
                    bool descending = parts.Length > 1 && parts[1].StartsWith("DESC", StringComparison.OrdinalIgnoreCase);
                    orderBy.Add("BLD." + column + (descending ? " DESC" : " ASC"));
                }
            }
            orderBy.Add("BLD.CREATION_DATE DESC");
            orderBy.Add("BLD.BUILD_ID DESC");

            NpgsqlCommand command = new NpgsqlCommand();
            ArtifactQueryHelper.FilterClause(filters, typeof(BuildView), "BLD", command, utcOffset);
            command.CommandText = "SELECT BLD.* FROM VW_BUILD_LIST BLD" + where + " ORDER BY " + string.Join(", ", orderBy) + " OFFSET @Offset LIMIT @Limit";
            command.Parameters.AddWithValue("ProjectId", projectId);
            command.Parameters.AddWithValue("ReleaseId", (object)releaseId ?? DBNull.Value);
            command.Parameters.AddWithValue("IncludeDeleted", includeDeleted);
            command.Parameters.AddWithValue("Offset", Math.Max(0, startRow));
            command.Parameters.AddWithValue("Limit", Math.Max(0, numberOfRows));
            return ArtifactQueryHelper.Query<BuildView>(command);
        }
    }
}
