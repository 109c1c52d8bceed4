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
    /// The releases and iterations of a project: their hierarchy (INDENT_LEVEL, three letters a level; a release
    /// with children is a summary), statuses and types
    /// </summary>
    public class ReleaseManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.ReleaseManager::";

        #region Lookups

        /// <summary>
        /// Retrieves the release statuses
        /// </summary>
        /// <returns>The active statuses in order</returns>
        public List<ReleaseStatus> RetrieveStatuses()
        {
            return Query<ReleaseStatus>("SELECT * FROM TST_RELEASE_STATUS WHERE IS_ACTIVE ORDER BY POSITION, RELEASE_STATUS_ID");
        }

        /// <summary>
        /// Retrieves the release types
        /// </summary>
        /// <returns>The active types in order</returns>
        public List<ReleaseType> RetrieveTypes()
        {
            return Query<ReleaseType>("SELECT * FROM TST_RELEASE_TYPE WHERE IS_ACTIVE ORDER BY POSITION, RELEASE_TYPE_ID");
        }

        #endregion

        #region Retrieves

        /// <summary>
        /// Retrieves a release (list view)
        /// </summary>
        /// <param name="userId">The user viewing it</param>
        /// <param name="projectId">Its project</param>
        /// <param name="releaseId">The release</param>
        /// <param name="includeDeleted">Also if it is deleted</param>
        /// <returns>The release</returns>
        /// <exception cref="ArtifactNotExistsException">No such release</exception>
        public ReleaseView RetrieveById(int userId, int? projectId, int releaseId, bool includeDeleted = false)
        {
            return RetrieveById2(projectId, releaseId, includeDeleted);
        }

        /// <summary>
        /// Retrieves a release (list view)
        /// </summary>
        /// <param name="projectId">Its project (null for any)</param>
        /// <param name="releaseId">The release</param>
        /// <param name="includeDeleted">Also if it is deleted</param>
        /// <returns>The release</returns>
        /// <exception cref="ArtifactNotExistsException">No such release</exception>
        public ReleaseView RetrieveById2(int? projectId, int releaseId, bool includeDeleted = false)
        {
            ReleaseView release = QueryFirst<ReleaseView>(
                "SELECT * FROM VW_RELEASE_LIST WHERE RELEASE_ID = @ReleaseId AND (@ProjectId::INTEGER IS NULL OR PROJECT_ID = @ProjectId) AND (NOT IS_DELETED OR @IncludeDeleted)",
                new { ReleaseId = releaseId, ProjectId = projectId, IncludeDeleted = includeDeleted });
            if (release == null)
            {
                throw new ArtifactNotExistsException("Release " + releaseId + " does not exist");
            }
            return release;
        }

        /// <summary>
        /// Retrieves a release for updating
        /// </summary>
        /// <param name="projectId">Its project (null for any)</param>
        /// <param name="releaseId">The release</param>
        /// <param name="includeDeleted">Also if it is deleted</param>
        /// <returns>The release</returns>
        /// <exception cref="ArtifactNotExistsException">No such release</exception>
        public Release RetrieveById3(int? projectId, int releaseId, bool includeDeleted = false)
        {
            Release release = QueryFirst<Release>(
                "SELECT * FROM TST_RELEASE WHERE RELEASE_ID = @ReleaseId AND (@ProjectId::INTEGER IS NULL OR PROJECT_ID = @ProjectId) AND (NOT IS_DELETED OR @IncludeDeleted)",
                new { ReleaseId = releaseId, ProjectId = projectId, IncludeDeleted = includeDeleted });
            if (release == null)
            {
                throw new ArtifactNotExistsException("Release " + releaseId + " does not exist");
            }
            return release;
        }

        /// <summary>
        /// Retrieves the releases of a project in hierarchy order
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="activeOnly">Only the active ones (planned or in progress)</param>
        /// <param name="includeIterations">Include the iterations</param>
        /// <param name="includeDeleted">Include the deleted ones</param>
        /// <returns>The releases</returns>
        public List<ReleaseView> RetrieveByProjectId(int projectId, bool activeOnly, bool includeIterations = true, bool includeDeleted = false)
        {
            return Query<ReleaseView>(
                "SELECT * FROM VW_RELEASE_LIST WHERE PROJECT_ID = @ProjectId AND (NOT IS_DELETED OR @IncludeDeleted) " +
                "AND (NOT @ActiveOnly OR RELEASE_STATUS_ID IN (@Planned, @InProgress)) AND (@IncludeIterations OR RELEASE_TYPE_ID <> @Iteration) " +
                "ORDER BY INDENT_LEVEL, RELEASE_ID",
                new
                {
                    ProjectId = projectId,
                    IncludeDeleted = includeDeleted,
                    ActiveOnly = activeOnly,
                    Planned = (int)Release.ReleaseStatusEnum.Planned,
                    InProgress = (int)Release.ReleaseStatusEnum.InProgress,
                    IncludeIterations = includeIterations,
                    Iteration = (int)Release.ReleaseTypeEnum.Iteration
                });
        }

        /// <summary>
        /// Retrieves a page of the releases of a project in hierarchy order
        /// </summary>
        /// <param name="userId">The user viewing them</param>
        /// <param name="projectId">The project</param>
        /// <param name="startRow">The first row (from 1)</param>
        /// <param name="numberOfRows">The number of rows</param>
        /// <param name="filters">The filters (by ReleaseView property)</param>
        /// <param name="utcOffset">The user's offset from UTC in hours (for date filters)</param>
        /// <param name="includeDeleted">Include the deleted ones</param>
        /// <returns>The releases</returns>
        public List<ReleaseView> RetrieveByProjectId(int userId, int projectId, int startRow, int numberOfRows, Hashtable filters, double utcOffset, bool includeDeleted = false)
        {
            NpgsqlCommand command = new NpgsqlCommand();
            string where = ArtifactQueryHelper.FilterClause(filters, typeof(ReleaseView), "REL", command, utcOffset);
            command.CommandText = "SELECT REL.* FROM VW_RELEASE_LIST REL WHERE REL.PROJECT_ID = @ProjectId AND (NOT REL.IS_DELETED OR @IncludeDeleted)" + where +
                " ORDER BY REL.INDENT_LEVEL, REL.RELEASE_ID OFFSET @Offset LIMIT @Limit";
            command.Parameters.AddWithValue("ProjectId", projectId);
            command.Parameters.AddWithValue("IncludeDeleted", includeDeleted);
            command.Parameters.AddWithValue("Offset", Math.Max(0, startRow - 1));
            command.Parameters.AddWithValue("Limit", Math.Max(0, numberOfRows));
            return ArtifactQueryHelper.Query<ReleaseView>(command);
        }

        /// <summary>
        /// Counts the releases of a project that match the filters
        /// </summary>
        /// <param name="userId">The user viewing them</param>
        /// <param name="projectId">The project</param>
        /// <param name="filters">The filters (by ReleaseView property)</param>
        /// <param name="utcOffset">The user's offset from UTC in hours (for date filters)</param>
        /// <param name="includeDeleted">Include the deleted ones</param>
        /// <returns>The count</returns>
        public long Count(int userId, int projectId, Hashtable filters, double utcOffset = 0, bool includeDeleted = false)
        {
            NpgsqlCommand command = new NpgsqlCommand();
            string where = ArtifactQueryHelper.FilterClause(filters, typeof(ReleaseView), "REL", command, utcOffset);
            command.CommandText = "SELECT COUNT(*) FROM VW_RELEASE_LIST REL WHERE REL.PROJECT_ID = @ProjectId AND (NOT REL.IS_DELETED OR @IncludeDeleted)" + where;
            command.Parameters.AddWithValue("ProjectId", projectId);
            command.Parameters.AddWithValue("IncludeDeleted", includeDeleted);
            return ArtifactQueryHelper.Count(command);
        }

        /// <summary>
        /// Retrieves the children of a release (by its indent level)
        /// </summary>
        /// <param name="userId">The user viewing them</param>
        /// <param name="projectId">The project</param>
        /// <param name="indentLevel">The indent level of the parent</param>
        /// <param name="includeDeleted">Include the deleted ones</param>
        /// <param name="allDescendants">All the descendants, not only the direct children</param>
        /// <returns>The children in order</returns>
        public List<ReleaseView> RetrieveChildren(int userId, int projectId, string indentLevel, bool includeDeleted = false, bool allDescendants = false)
        {
            return Query<ReleaseView>(
                "SELECT * FROM VW_RELEASE_LIST WHERE PROJECT_ID = @ProjectId AND LEFT(INDENT_LEVEL, LENGTH(@IndentLevel)) = @IndentLevel " +
                "AND LENGTH(INDENT_LEVEL) > LENGTH(@IndentLevel) AND (@AllDescendants OR LENGTH(INDENT_LEVEL) = LENGTH(@IndentLevel) + @Segment) " +
                "AND (NOT IS_DELETED OR @IncludeDeleted) ORDER BY INDENT_LEVEL, RELEASE_ID",
                new { ProjectId = projectId, IndentLevel = indentLevel ?? "", AllDescendants = allDescendants, Segment = IndentHierarchy.SEGMENT_LENGTH, IncludeDeleted = includeDeleted });
        }

        #endregion

        #region Inserts and updates

        /// <summary>
        /// Inserts a release at an indent level (the releases from there on move down), or at the end of the list
        /// </summary>
        /// <param name="userId">The user inserting it</param>
        /// <param name="projectId">The project</param>
        /// <param name="creatorId">Its creator</param>
        /// <param name="name">Its name</param>
        /// <param name="description">Its description</param>
        /// <param name="versionNumber">Its version number</param>
        /// <param name="indentLevel">The place to insert it (null for the end of the list)</param>
        /// <param name="status">Its status</param>
        /// <param name="releaseType">Its type</param>
        /// <param name="startDate">Its start</param>
        /// <param name="endDate">Its end</param>
        /// <param name="resourceCount">The number of people working on it</param>
        /// <param name="daysNonWorking">The days off in it</param>
        /// <param name="ownerId">Its owner</param>
        /// <param name="sendNotification">Notify the owner</param>
        /// <param name="logHistory">Record the change</param>
        /// <returns>The id of the new release</returns>
        public int Insert(int userId, int projectId, int creatorId, string name, string description, string versionNumber, string indentLevel,
            Release.ReleaseStatusEnum status, Release.ReleaseTypeEnum releaseType, DateTime startDate, DateTime endDate, decimal resourceCount,
            int daysNonWorking, int? ownerId, bool sendNotification = true, bool logHistory = true)
        {
            const string METHOD_NAME = "Insert";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            if (String.IsNullOrWhiteSpace(name))
            {
                throw new DataValidationException("The name of the release is required");
            }
            if (String.IsNullOrWhiteSpace(versionNumber))
            {
                throw new DataValidationException("The version number of the release is required");
            }
            if (endDate < startDate)
            {
                throw new DataValidationException("The end date of a release cannot be before its start date");
            }

            int releaseId;
            using (IndentHierarchy hierarchy = new IndentHierarchy("TST_RELEASE", "RELEASE_ID", projectId))
            {
                DateTime now = DateTime.UtcNow;
                Release release = new Release
                {
                    ProjectId = projectId,
                    CreatorId = creatorId,
                    OwnerId = ownerId,
                    ReleaseStatusId = (int)status,
                    ReleaseTypeId = (int)releaseType,
                    IndentLevel = hierarchy.NextTopLevel,
                    Name = name.Trim(),
                    Description = description,
                    VersionNumber = versionNumber.Trim(),
                    StartDate = startDate,
                    EndDate = endDate,
                    ResourceCount = resourceCount,
                    DaysNonWorking = daysNonWorking,
                    CreationDate = now,
                    LastUpdateDate = now,
                    ConcurrencyDate = now
                };
                releaseId = ManagerBase.Insert(release, "TST_RELEASE", "RELEASE_ID");
                IndentHierarchy.Node node = hierarchy.AddNew(releaseId, release.IndentLevel);
                if (!String.IsNullOrEmpty(indentLevel))
                {
                    hierarchy.MoveToIndentLevel(node, indentLevel);
                }
                hierarchy.Save();
            }
            if (logHistory)
            {
                new HistoryManager().RecordChangeSet(projectId, userId, Artifact.ArtifactTypeEnum.Release, releaseId, name, HistoryChangeSet.ChangeSetTypeEnum.Added);
            }
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return releaseId;
        }

        /// <summary>
        /// Updates releases (their fields; the hierarchy is changed by Indent, Outdent and Move)
        /// </summary>
        /// <param name="releases">The releases</param>
        /// <param name="userId">The user making the change</param>
        /// <param name="projectId">The project</param>
        /// <param name="rollbackId">The history change set this update undoes (null if none)</param>
        public void Update(List<Release> releases, int userId, int projectId, long? rollbackId = null)
        {
            const string METHOD_NAME = "Update";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            foreach (Release release in releases)
            {
                if (release.ProjectId != projectId)
                {
                    throw new ArtifactNotExistsException("Release " + release.ReleaseId + " is not in project " + projectId);
                }
                if (String.IsNullOrWhiteSpace(release.Name) || String.IsNullOrWhiteSpace(release.VersionNumber))
                {
                    throw new DataValidationException("The name and version number of the release are required");
                }
                if (release.EndDate < release.StartDate)
                {
                    throw new DataValidationException("The end date of a release cannot be before its start date");
                }
                Release stored = QueryFirst<Release>("SELECT * FROM TST_RELEASE WHERE RELEASE_ID = @ReleaseId AND PROJECT_ID = @ProjectId",
                    new { ReleaseId = release.ReleaseId, ProjectId = projectId });
                if (stored == null)
                {
                    throw new ArtifactNotExistsException("Release " + release.ReleaseId + " does not exist");
                }
                ArtifactQueryHelper.CheckConcurrency("TST_RELEASE", "RELEASE_ID", release.ReleaseId, release.ConcurrencyDate);
                new HistoryManager().RecordChanges(projectId, userId, Artifact.ArtifactTypeEnum.Release, release.ReleaseId, release.Name, release);
                release.IndentLevel = stored.IndentLevel;
                release.IsSummary = stored.IsSummary;
                release.LastUpdateDate = DateTime.UtcNow;
                release.ConcurrencyDate = release.LastUpdateDate;
                ManagerBase.Update(release, "TST_RELEASE", "RELEASE_ID");
                if (stored.IsDeleted != release.IsDeleted)
                {
                    using (IndentHierarchy hierarchy = new IndentHierarchy("TST_RELEASE", "RELEASE_ID", projectId))
                    {
                        hierarchy.Find(release.ReleaseId).IsDeleted = release.IsDeleted;
                        hierarchy.Save();
                    }
                }
            }
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Marks a release and its children (iterations) as deleted
        /// </summary>
        /// <param name="userId">The user deleting it</param>
        /// <param name="projectId">The project</param>
        /// <param name="releaseId">The release</param>
        public void MarkAsDeleted(int userId, int projectId, int releaseId)
        {
            const string METHOD_NAME = "MarkAsDeleted";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            using (IndentHierarchy hierarchy = new IndentHierarchy("TST_RELEASE", "RELEASE_ID", projectId))
            {
                DateTime now = DateTime.UtcNow;
                foreach (IndentHierarchy.Node node in IndentHierarchy.Subtree(hierarchy.Find(releaseId)).Where(n => !n.IsDeleted))
                {
                    node.IsDeleted = true;
                    hierarchy.Execute("UPDATE TST_RELEASE SET IS_DELETED = TRUE, LAST_UPDATE_DATE = @Now, CONCURRENCY_DATE = @Now WHERE RELEASE_ID = @ReleaseId",
                        new { Now = now, ReleaseId = node.Id });
                }
                hierarchy.Save();
            }
            ReleaseView deleted = RetrieveById2(projectId, releaseId, true);
            new HistoryManager().RecordChangeSet(projectId, userId, Artifact.ArtifactTypeEnum.Release, releaseId, deleted.Name, HistoryChangeSet.ChangeSetTypeEnum.Deleted);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        #endregion

        #region Hierarchy

        /// <summary>
        /// Indents a release: it becomes the last child of the release above it (with its own children)
        /// </summary>
        /// <param name="userId">The user</param>
        /// <param name="projectId">The project</param>
        /// <param name="releaseId">The release</param>
        public void Indent(int userId, int projectId, int releaseId)
        {
            using (IndentHierarchy hierarchy = new IndentHierarchy("TST_RELEASE", "RELEASE_ID", projectId))
            {
                if (hierarchy.Indent(hierarchy.Find(releaseId)))
                {
                    hierarchy.Save();
                }
            }
        }

        /// <summary>
        /// Outdents a release: it becomes the sibling after its parent (with its own children)
        /// </summary>
        /// <param name="userId">The user</param>
        /// <param name="projectId">The project</param>
        /// <param name="releaseId">The release</param>
        public void Outdent(int userId, int projectId, int releaseId)
        {
            using (IndentHierarchy hierarchy = new IndentHierarchy("TST_RELEASE", "RELEASE_ID", projectId))
            {
                if (hierarchy.Outdent(hierarchy.Find(releaseId)))
                {
                    hierarchy.Save();
                }
            }
        }

        /// <summary>
        /// Moves a release (with its children) before another one, as its sibling, or to the end of the list
        /// </summary>
        /// <param name="userId">The user</param>
        /// <param name="projectId">The project</param>
        /// <param name="releaseId">The release</param>
        /// <param name="destinationReleaseId">The release to move it before (null for the end)</param>
        public void Move(int userId, int projectId, int releaseId, int? destinationReleaseId)
        {
            if (destinationReleaseId == releaseId)
            {
                return;
            }
            using (IndentHierarchy hierarchy = new IndentHierarchy("TST_RELEASE", "RELEASE_ID", projectId))
            {
                hierarchy.MoveBefore(hierarchy.Find(releaseId), destinationReleaseId.HasValue ? hierarchy.Find(destinationReleaseId.Value) : null);
                hierarchy.Save();
            }
        }

        #endregion
    }
}
