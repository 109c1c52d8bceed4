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
    /// The requirements of a project: their hierarchy (INDENT_LEVEL, three letters a level; summary requirements
    /// have children), their steps, their coverage by test steps and their lookups
    /// </summary>
    public partial class RequirementManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.RequirementManager::";

        #region Lookups

        /// <summary>
        /// Retrieves the requirement statuses
        /// </summary>
        /// <returns>The active statuses, in order</returns>
        public List<RequirementStatus> RetrieveStatuses()
        {
            return Query<RequirementStatus>("SELECT * FROM TST_REQUIREMENT_STATUS WHERE IS_ACTIVE ORDER BY POSITION, REQUIREMENT_STATUS_ID");
        }

        /// <summary>
        /// Retrieves the requirement types of a project template
        /// </summary>
        /// <param name="projectTemplateId">The project template</param>
        /// <param name="defaultFirst">List the default type first</param>
        /// <param name="activeOnly">Only the active types</param>
        /// <returns>The types</returns>
        public List<RequirementType> RequirementType_Retrieve(int projectTemplateId, bool defaultFirst, bool activeOnly = true)
        {
            return Query<RequirementType>(
                "SELECT * FROM TST_REQUIREMENT_TYPE WHERE PROJECT_TEMPLATE_ID = @ProjectTemplateId AND (IS_ACTIVE OR NOT @ActiveOnly) " +
                "ORDER BY CASE WHEN @DefaultFirst AND IS_DEFAULT THEN 0 ELSE 1 END, NAME, REQUIREMENT_TYPE_ID",
                new { ProjectTemplateId = projectTemplateId, ActiveOnly = activeOnly, DefaultFirst = defaultFirst });
        }

        /// <summary>
        /// Retrieves the requirement importances of a project template
        /// </summary>
        /// <param name="projectTemplateId">The project template</param>
        /// <param name="activeOnly">Only the active ones</param>
        /// <returns>The importances by score</returns>
        public List<Importance> RequirementImportance_Retrieve(int projectTemplateId, bool activeOnly)
        {
            return Query<Importance>(
                "SELECT * FROM TST_REQUIREMENT_IMPORTANCE WHERE PROJECT_TEMPLATE_ID = @ProjectTemplateId AND (IS_ACTIVE OR NOT @ActiveOnly) ORDER BY SCORE, IMPORTANCE_ID",
                new { ProjectTemplateId = projectTemplateId, ActiveOnly = activeOnly });
        }

        /// <summary>
        /// Converts an effort (in minutes) into story points, with the project's effort of one point
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="effort">The effort in minutes (null for none)</param>
        /// <returns>The points (one decimal), null if no effort</returns>
        public decimal? GetEstimatePointsFromEffort(int projectId, int? effort)
        {
            if (!effort.HasValue)
            {
                return null;
            }
            int? pointEffort = Scalar<int?>("SELECT REQ_POINT_EFFORT FROM TST_PROJECT WHERE PROJECT_ID = @ProjectId", new { ProjectId = projectId });
            if (!pointEffort.HasValue)
            {
                throw new ArtifactNotExistsException("Project " + projectId + " does not exist");
            }
            if (pointEffort.Value <= 0)
            {
                return null;
            }
            return Math.Round((decimal)effort.Value / pointEffort.Value, 1);
        }

        #endregion

        #region Retrieves

        /// <summary>
        /// Retrieves a requirement (list view)
        /// </summary>
        /// <param name="projectId">Its project (null for any)</param>
        /// <param name="requirementId">The requirement</param>
        /// <param name="includeDeleted">Also if it is deleted</param>
        /// <returns>The requirement</returns>
        /// <exception cref="ArtifactNotExistsException">No such requirement</exception>
        public RequirementView RetrieveById2(int? projectId, int requirementId, bool includeDeleted = false)
        {
            RequirementView requirement = QueryFirst<RequirementView>(
                "SELECT * FROM VW_REQUIREMENT_LIST WHERE REQUIREMENT_ID = @RequirementId AND (@ProjectId::INTEGER IS NULL OR PROJECT_ID = @ProjectId) AND (NOT IS_DELETED OR @IncludeDeleted)",
                new { RequirementId = requirementId, ProjectId = projectId, IncludeDeleted = includeDeleted });
            if (requirement == null)
            {
                throw new ArtifactNotExistsException("Requirement " + requirementId + " does not exist");
            }
            return requirement;
        }

        /// <summary>
        /// Retrieves a requirement for updating
        /// </summary>
        /// <param name="projectId">Its project (null for any)</param>
        /// <param name="requirementId">The requirement</param>
        /// <param name="includeDeleted">Also if it is deleted</param>
        /// <returns>The requirement</returns>
        /// <exception cref="ArtifactNotExistsException">No such requirement</exception>
        public Requirement RetrieveById3(int? projectId, int requirementId, bool includeDeleted = false)
        {
            Requirement requirement = QueryFirst<Requirement>(
                "SELECT * FROM TST_REQUIREMENT WHERE REQUIREMENT_ID = @RequirementId AND (@ProjectId::INTEGER IS NULL OR PROJECT_ID = @ProjectId) AND (NOT IS_DELETED OR @IncludeDeleted)",
                new { RequirementId = requirementId, ProjectId = projectId, IncludeDeleted = includeDeleted });
            if (requirement == null)
            {
                throw new ArtifactNotExistsException("Requirement " + requirementId + " does not exist");
            }
            requirement.StartTracking();
            return requirement;
        }

        /// <summary>
        /// Retrieves a page of the requirements of a project in hierarchy order
        /// </summary>
        /// <param name="currentUserId">The user viewing them</param>
        /// <param name="projectId">The project</param>
        /// <param name="startRow">The first row (from 1)</param>
        /// <param name="numberOfRows">The number of rows</param>
        /// <param name="filters">The filters (by RequirementView property)</param>
        /// <param name="utcOffset">The user's offset from UTC in hours (for date filters)</param>
        /// <param name="includeDeleted">Include the deleted requirements</param>
        /// <returns>The requirements</returns>
        public List<RequirementView> Retrieve(int currentUserId, int projectId, int startRow, int numberOfRows, Hashtable filters, double utcOffset = 0, bool includeDeleted = false)
        {
            const string METHOD_NAME = "Retrieve";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            NpgsqlCommand command = new NpgsqlCommand();
            string where = ArtifactQueryHelper.FilterClause(filters, typeof(RequirementView), "REQ", command, utcOffset);
            command.CommandText = "SELECT REQ.* FROM VW_REQUIREMENT_LIST REQ WHERE REQ.PROJECT_ID = @ProjectId AND (NOT REQ.IS_DELETED OR @IncludeDeleted)" + where +
                " ORDER BY REQ.INDENT_LEVEL, REQ.REQUIREMENT_ID OFFSET @Offset LIMIT @Limit";
            command.Parameters.AddWithValue("ProjectId", projectId);
            command.Parameters.AddWithValue("IncludeDeleted", includeDeleted);
            command.Parameters.AddWithValue("Offset", Math.Max(0, startRow - 1));
            command.Parameters.AddWithValue("Limit", Math.Max(0, numberOfRows));
            List<RequirementView> requirements = ArtifactQueryHelper.Query<RequirementView>(command);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return requirements;
        }

        /// <summary>
        /// Counts the requirements of a project that match the filters
        /// </summary>
        /// <param name="userId">The user viewing them</param>
        /// <param name="projectId">The project</param>
        /// <param name="filters">The filters (by RequirementView property)</param>
        /// <param name="utcOffset">The user's offset from UTC in hours (for date filters)</param>
        /// <param name="includeDeleted">Include the deleted requirements</param>
        /// <returns>The count</returns>
        public long Count(int userId, int projectId, Hashtable filters, double utcOffset = 0, bool includeDeleted = false)
        {
            NpgsqlCommand command = new NpgsqlCommand();
            string where = ArtifactQueryHelper.FilterClause(filters, typeof(RequirementView), "REQ", command, utcOffset);
            command.CommandText = "SELECT COUNT(*) FROM VW_REQUIREMENT_LIST REQ WHERE REQ.PROJECT_ID = @ProjectId AND (NOT REQ.IS_DELETED OR @IncludeDeleted)" + where;
            command.Parameters.AddWithValue("ProjectId", projectId);
            command.Parameters.AddWithValue("IncludeDeleted", includeDeleted);
            return ArtifactQueryHelper.Count(command);
        }

        /// <summary>
        /// Retrieves the requirements a user owns
        /// </summary>
        /// <param name="ownerId">The owner</param>
        /// <param name="projectId">Only in this project (null for all)</param>
        /// <param name="releaseId">Only in this release (null for all)</param>
        /// <param name="includeDeleted">Include the deleted ones</param>
        /// <param name="includeSummary">Include the summary requirements</param>
        /// <returns>The requirements by project and hierarchy</returns>
        public List<RequirementView> RetrieveByOwnerId(int? ownerId, int? projectId = null, int? releaseId = null, bool includeDeleted = false, bool includeSummary = false)
        {
            return Query<RequirementView>(
                "SELECT REQ.* FROM VW_REQUIREMENT_LIST REQ INNER JOIN TST_PROJECT PRJ ON PRJ.PROJECT_ID = REQ.PROJECT_ID " +
                "WHERE REQ.OWNER_ID = @OwnerId AND PRJ.IS_ACTIVE AND (@ProjectId::INTEGER IS NULL OR REQ.PROJECT_ID = @ProjectId) " +
                "AND (@ReleaseId::INTEGER IS NULL OR REQ.RELEASE_ID = @ReleaseId) AND (NOT REQ.IS_DELETED OR @IncludeDeleted) AND (NOT REQ.IS_SUMMARY OR @IncludeSummary) " +
                "ORDER BY PRJ.NAME, REQ.PROJECT_ID, REQ.INDENT_LEVEL",
                new { OwnerId = ownerId, ProjectId = projectId, ReleaseId = releaseId, IncludeDeleted = includeDeleted, IncludeSummary = includeSummary });
        }

        #endregion

        #region Inserts and updates

        /// <summary>
        /// Inserts a requirement at the top level: before an existing requirement (as its sibling), or at the end
        /// of the list
        /// </summary>
        /// <param name="userId">The user inserting it</param>
        /// <param name="projectId">The project</param>
        /// <param name="releaseId">Its release</param>
        /// <param name="componentId">Its component</param>
        /// <param name="existingRequirementId">The requirement to insert it before (null for the end)</param>
        /// <param name="status">Its status</param>
        /// <param name="requirementTypeId">Its type (null for the template's default type)</param>
        /// <param name="authorId">Its author</param>
        /// <param name="ownerId">Its owner</param>
        /// <param name="importanceId">Its importance</param>
        /// <param name="name">Its name</param>
        /// <param name="description">Its description</param>
        /// <param name="estimatePoints">Its estimate in points</param>
        /// <param name="creatorId">The user recorded as making the change</param>
        /// <param name="isSummary">Is it a summary (it gets one when it has children)</param>
        /// <param name="logHistory">Record the change</param>
        /// <returns>The id of the new requirement</returns>
        public int Insert(int userId, int projectId, int? releaseId, int? componentId, int? existingRequirementId, Requirement.RequirementStatusEnum status,
            int? requirementTypeId, int authorId, int? ownerId, int? importanceId, string name, string description, decimal? estimatePoints, int creatorId,
            bool isSummary = false, bool logHistory = true)
        {
            const string METHOD_NAME = "Insert";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            int requirementId = InsertInHierarchy(projectId, releaseId, componentId, status, requirementTypeId, authorId, ownerId, importanceId, name, description,
                estimatePoints, isSummary, (hierarchy, node) =>
                {
                    if (existingRequirementId.HasValue)
                    {
                        hierarchy.MoveBefore(node, hierarchy.Find(existingRequirementId.Value));
                    }
                });
            if (logHistory)
            {
                new HistoryManager().RecordChangeSet(projectId, creatorId, Artifact.ArtifactTypeEnum.Requirement, requirementId, name, HistoryChangeSet.ChangeSetTypeEnum.Added);
            }
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return requirementId;
        }

        /// <summary>
        /// Inserts a requirement as the last child of another
        /// </summary>
        /// <param name="userId">The user inserting it</param>
        /// <param name="projectId">The project</param>
        /// <param name="releaseId">Its release</param>
        /// <param name="componentId">Its component</param>
        /// <param name="parentRequirementId">Its parent (null: it goes at the end of the top level)</param>
        /// <param name="status">Its status</param>
        /// <param name="requirementTypeId">Its type (null for the template's default type)</param>
        /// <param name="authorId">Its author</param>
        /// <param name="ownerId">Its owner</param>
        /// <param name="importanceId">Its importance</param>
        /// <param name="name">Its name</param>
        /// <param name="description">Its description</param>
        /// <param name="estimatePoints">Its estimate in points</param>
        /// <param name="creatorId">The user recorded as making the change</param>
        /// <returns>The id of the new requirement</returns>
        public int InsertChild(int userId, int projectId, int? releaseId, int? componentId, int? parentRequirementId, Requirement.RequirementStatusEnum status,
            int? requirementTypeId, int authorId, int? ownerId, int? importanceId, string name, string description, decimal? estimatePoints, int creatorId)
        {
            const string METHOD_NAME = "InsertChild";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            if (parentRequirementId.HasValue)
            {
                RetrieveById2(projectId, parentRequirementId.Value);
            }
            int requirementId = InsertInHierarchy(projectId, releaseId, componentId, status, requirementTypeId, authorId, ownerId, importanceId, name, description,
                estimatePoints, false, (hierarchy, node) =>
                {
                    if (parentRequirementId.HasValue)
                    {
                        hierarchy.MoveUnder(node, hierarchy.Find(parentRequirementId.Value));
                    }
                });
            new HistoryManager().RecordChangeSet(projectId, creatorId, Artifact.ArtifactTypeEnum.Requirement, requirementId, name, HistoryChangeSet.ChangeSetTypeEnum.Added);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return requirementId;
        }

        /// <summary>Inserts a requirement at the end of the top level, then places it</summary>
        private int InsertInHierarchy(int projectId, int? releaseId, int? componentId, Requirement.RequirementStatusEnum status, int? requirementTypeId,
            int authorId, int? ownerId, int? importanceId, string name, string description, decimal? estimatePoints, bool isSummary,
            Action<IndentHierarchy, IndentHierarchy.Node> place)
        {
            if (String.IsNullOrWhiteSpace(name))
            {
                throw new DataValidationException("The name of the requirement is required");
            }
            if (!requirementTypeId.HasValue)
            {
                requirementTypeId = Scalar<int?>(
                    "SELECT TYP.REQUIREMENT_TYPE_ID FROM TST_REQUIREMENT_TYPE TYP INNER JOIN TST_PROJECT PRJ ON PRJ.PROJECT_TEMPLATE_ID = TYP.PROJECT_TEMPLATE_ID " +
                    "WHERE PRJ.PROJECT_ID = @ProjectId AND TYP.IS_ACTIVE ORDER BY TYP.IS_DEFAULT DESC, TYP.REQUIREMENT_TYPE_ID LIMIT 1", new { ProjectId = projectId });
                if (!requirementTypeId.HasValue)
                {
                    throw new DataValidationException("The project has no requirement type");
                }
            }

            using (IndentHierarchy hierarchy = new IndentHierarchy("TST_REQUIREMENT", "REQUIREMENT_ID", projectId))
            {
                DateTime now = DateTime.UtcNow;
                Requirement requirement = new Requirement
                {
                    ProjectId = projectId,
                    ReleaseId = releaseId,
                    ComponentId = componentId,
                    RequirementStatusId = (int)status,
                    RequirementTypeId = requirementTypeId.Value,
                    ImportanceId = importanceId,
                    AuthorId = authorId,
                    OwnerId = ownerId,
                    IndentLevel = hierarchy.NextTopLevel,
                    Name = name.Trim(),
                    Description = description,
                    IsSummary = isSummary,
                    EstimatePoints = estimatePoints,
                    CreationDate = now,
                    LastUpdateDate = now,
                    ConcurrencyDate = now
                };
                ManagerBase.Insert(requirement, "TST_REQUIREMENT", "REQUIREMENT_ID");
                IndentHierarchy.Node node = hierarchy.AddNew(requirement.RequirementId, requirement.IndentLevel);
                place(hierarchy, node);
                hierarchy.Save();
                return requirement.RequirementId;
            }
        }

        /// <summary>
        /// Updates requirements (their fields; the hierarchy is changed by Indent, Outdent and Move)
        /// </summary>
        /// <param name="userId">The user making the change</param>
        /// <param name="projectId">The project</param>
        /// <param name="requirements">The requirements</param>
        /// <param name="rollbackId">The history change set this update undoes (null if none)</param>
        /// <param name="updHistory">Record the change</param>
        public void Update(int userId, int projectId, List<Requirement> requirements, long? rollbackId = null, bool updHistory = true)
        {
            const string METHOD_NAME = "Update";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            foreach (Requirement requirement in requirements)
            {
                if (requirement.ProjectId != projectId)
                {
                    throw new ArtifactNotExistsException("Requirement " + requirement.RequirementId + " is not in project " + projectId);
                }
                if (String.IsNullOrWhiteSpace(requirement.Name))
                {
                    throw new DataValidationException("The name of the requirement is required");
                }

                //The hierarchy is kept as the database has it
                Requirement stored = QueryFirst<Requirement>("SELECT * FROM TST_REQUIREMENT WHERE REQUIREMENT_ID = @RequirementId AND PROJECT_ID = @ProjectId",
                    new { RequirementId = requirement.RequirementId, ProjectId = projectId });
                if (stored == null)
                {
                    throw new ArtifactNotExistsException("Requirement " + requirement.RequirementId + " does not exist");
                }
                ArtifactQueryHelper.CheckConcurrency("TST_REQUIREMENT", "REQUIREMENT_ID", requirement.RequirementId, requirement.ConcurrencyDate);
                if (updHistory)
                {
                    //The fields changed since the caller started tracking the requirement
                    new HistoryManager().RecordChanges(projectId, userId, Artifact.ArtifactTypeEnum.Requirement, requirement.RequirementId, requirement.Name, requirement);
                }
                requirement.IndentLevel = stored.IndentLevel;
                requirement.IsSummary = stored.IsSummary;
                requirement.LastUpdateDate = DateTime.UtcNow;
                requirement.ConcurrencyDate = requirement.LastUpdateDate;
                ManagerBase.Update(requirement, "TST_REQUIREMENT", "REQUIREMENT_ID");

                //A change of the deleted flag also changes its parent's summary flag
                if (stored.IsDeleted != requirement.IsDeleted)
                {
                    using (IndentHierarchy hierarchy = new IndentHierarchy("TST_REQUIREMENT", "REQUIREMENT_ID", projectId))
                    {
                        hierarchy.Find(requirement.RequirementId).IsDeleted = requirement.IsDeleted;
                        hierarchy.Save();
                    }
                }
            }
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Marks a requirement and its children as deleted
        /// </summary>
        /// <param name="userId">The user deleting it</param>
        /// <param name="projectId">The project</param>
        /// <param name="requirementId">The requirement</param>
        public void MarkAsDeleted(int userId, int projectId, int requirementId)
        {
            const string METHOD_NAME = "MarkAsDeleted";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            using (IndentHierarchy hierarchy = new IndentHierarchy("TST_REQUIREMENT", "REQUIREMENT_ID", projectId))
            {
                DateTime now = DateTime.UtcNow;
                foreach (IndentHierarchy.Node node in IndentHierarchy.Subtree(hierarchy.Find(requirementId)).Where(n => !n.IsDeleted))
                {
                    node.IsDeleted = true;
                    hierarchy.Execute("UPDATE TST_REQUIREMENT SET IS_DELETED = TRUE, LAST_UPDATE_DATE = @Now, CONCURRENCY_DATE = @Now WHERE REQUIREMENT_ID = @RequirementId",
                        new { Now = now, RequirementId = node.Id });
                }
                hierarchy.Save();
            }
            RequirementView deleted = RetrieveById2(projectId, requirementId, true);
            new HistoryManager().RecordChangeSet(projectId, userId, Artifact.ArtifactTypeEnum.Requirement, requirementId, deleted.Name, HistoryChangeSet.ChangeSetTypeEnum.Deleted);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        #endregion

        #region Hierarchy

        /// <summary>
        /// Indents a requirement: it becomes the last child of the requirement above it (with its own children)
        /// </summary>
        /// <param name="userId">The user</param>
        /// <param name="projectId">The project</param>
        /// <param name="requirementId">The requirement</param>
        public void Indent(int userId, int projectId, int requirementId)
        {
            using (IndentHierarchy hierarchy = new IndentHierarchy("TST_REQUIREMENT", "REQUIREMENT_ID", projectId))
            {
                if (hierarchy.Indent(hierarchy.Find(requirementId)))
                {
                    hierarchy.Save();
                }
            }
        }

        /// <summary>
        /// Outdents a requirement: it becomes the sibling after its parent (with its own children)
        /// </summary>
        /// <param name="userId">The user</param>
        /// <param name="projectId">The project</param>
        /// <param name="requirementId">The requirement</param>
        public void Outdent(int userId, int projectId, int requirementId)
        {
            using (IndentHierarchy hierarchy = new IndentHierarchy("TST_REQUIREMENT", "REQUIREMENT_ID", projectId))
            {
                if (hierarchy.Outdent(hierarchy.Find(requirementId)))
                {
                    hierarchy.Save();
                }
            }
        }

        /// <summary>
        /// Moves a requirement (with its children) before another one, as its sibling, or to the end of the list
        /// </summary>
        /// <param name="userId">The user</param>
        /// <param name="projectId">The project</param>
        /// <param name="requirementId">The requirement</param>
        /// <param name="destinationRequirementId">The requirement to move it before (null for the end)</param>
        public void Move(int userId, int projectId, int requirementId, int? destinationRequirementId)
        {
            if (destinationRequirementId == requirementId)
            {
                return;
            }
            using (IndentHierarchy hierarchy = new IndentHierarchy("TST_REQUIREMENT", "REQUIREMENT_ID", projectId))
            {
                hierarchy.MoveBefore(hierarchy.Find(requirementId), destinationRequirementId.HasValue ? hierarchy.Find(destinationRequirementId.Value) : null);
                hierarchy.Save();
            }
        }

        #endregion

        #region Notifications

        /// <summary>
        /// Tells the owner of a new requirement by e-mail that it was created
        /// </summary>
        /// <param name="requirementId">The requirement</param>
        /// <param name="artifactCustomProperty">Its custom property values (or null)</param>
        /// <param name="newComment">A comment to add (or null)</param>
        public void SendCreationNotification(int requirementId, ArtifactCustomProperty artifactCustomProperty, string newComment = null)
        {
            const string METHOD_NAME = "SendCreationNotification";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            try
            {
                RequirementView requirement = RetrieveById2(null, requirementId);
                ArtifactCreationMail.Send(requirement, requirement.ProjectId, requirement.OwnerId, requirement.Name, requirement.Description, artifactCustomProperty, newComment);
            }
            catch (Exception exception)
            {
                //A notification that cannot go out does not undo the creation
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
            }
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        #endregion
    }
}
