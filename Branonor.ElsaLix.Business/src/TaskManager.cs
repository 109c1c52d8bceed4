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
    /// The tasks of a project, their folders, and the task lookups (statuses, types, priorities)
    /// </summary>
    public class TaskManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.TaskManager::";

        #region Lookups

        /// <summary>
        /// Retrieves the task statuses
        /// </summary>
        /// <returns>The active statuses in order</returns>
        public List<TaskStatus> RetrieveStatuses()
        {
            return Query<TaskStatus>("SELECT * FROM TST_TASK_STATUS WHERE IS_ACTIVE ORDER BY POSITION, TASK_STATUS_ID");
        }

        /// <summary>
        /// Retrieves the task types of a project template
        /// </summary>
        /// <param name="projectTemplateId">The project template</param>
        /// <param name="activeOnly">Only the active ones</param>
        /// <returns>The types in order</returns>
        public List<TaskType> TaskType_Retrieve(int projectTemplateId, bool activeOnly)
        {
            return Query<TaskType>(
                "SELECT * FROM TST_TASK_TYPE WHERE PROJECT_TEMPLATE_ID = @ProjectTemplateId AND (IS_ACTIVE OR NOT @ActiveOnly) ORDER BY POSITION, NAME, TASK_TYPE_ID",
                new { ProjectTemplateId = projectTemplateId, ActiveOnly = activeOnly });
        }

        /// <summary>
        /// Retrieves the task priorities of a project template
        /// </summary>
        /// <param name="projectTemplateId">The project template</param>
        /// <param name="activeOnly">Only the active ones</param>
        /// <returns>The priorities by score</returns>
        public List<TaskPriority> TaskPriority_Retrieve(int projectTemplateId, bool activeOnly)
        {
            return Query<TaskPriority>(
                "SELECT * FROM TST_TASK_PRIORITY WHERE PROJECT_TEMPLATE_ID = @ProjectTemplateId AND (IS_ACTIVE OR NOT @ActiveOnly) ORDER BY SCORE, TASK_PRIORITY_ID",
                new { ProjectTemplateId = projectTemplateId, ActiveOnly = activeOnly });
        }

        #endregion

        #region Tasks

        /// <summary>
        /// Retrieves a task for updating
        /// </summary>
        /// <param name="taskId">The task</param>
        /// <param name="includeDeleted">Also if it is deleted</param>
        /// <returns>The task</returns>
        /// <exception cref="ArtifactNotExistsException">No such task</exception>
        public Task RetrieveById(int taskId, bool includeDeleted = false)
        {
            Task task = QueryFirst<Task>("SELECT * FROM TST_TASK WHERE TASK_ID = @TaskId AND (NOT IS_DELETED OR @IncludeDeleted)",
                new { TaskId = taskId, IncludeDeleted = includeDeleted });
            if (task == null)
            {
                throw new ArtifactNotExistsException("Task " + taskId + " does not exist");
            }
            return task;
        }

        /// <summary>
        /// Retrieves a task (list view)
        /// </summary>
        /// <param name="taskId">The task</param>
        /// <param name="includeDeleted">Also if it is deleted</param>
        /// <returns>The task</returns>
        /// <exception cref="ArtifactNotExistsException">No such task</exception>
        public TaskView TaskView_RetrieveById(int taskId, bool includeDeleted = false)
        {
            TaskView task = QueryFirst<TaskView>("SELECT * FROM VW_TASK_LIST WHERE TASK_ID = @TaskId AND (NOT IS_DELETED OR @IncludeDeleted)",
                new { TaskId = taskId, IncludeDeleted = includeDeleted });
            if (task == null)
            {
                throw new ArtifactNotExistsException("Task " + taskId + " does not exist");
            }
            return task;
        }

        /// <summary>
        /// Retrieves a sorted, filtered page of the tasks of a project
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="sortProperty">The TaskView property to sort by</param>
        /// <param name="sortAscending">Ascending</param>
        /// <param name="startRow">The first row (from 1)</param>
        /// <param name="numberOfRows">The number of rows</param>
        /// <param name="filters">The filters (by TaskView property)</param>
        /// <param name="utcOffset">The user's offset from UTC in hours (for date filters)</param>
        /// <param name="folderId">Only the tasks of this folder (null: see includeAllFolders)</param>
        /// <param name="includeDeleted">Include the deleted tasks</param>
        /// <param name="includeAllFolders">With no folder: the tasks of all the folders (else those in no folder)</param>
        /// <returns>The tasks</returns>
        public List<TaskView> Retrieve(int projectId, string sortProperty, bool sortAscending, int startRow, int numberOfRows, Hashtable filters,
            double utcOffset = 0, int? folderId = null, bool includeDeleted = false, bool includeAllFolders = true)
        {
            const string METHOD_NAME = "Retrieve";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            NpgsqlCommand command = new NpgsqlCommand();
            string where = TaskWhere(command, projectId, filters, utcOffset, folderId, includeDeleted, includeAllFolders);
            string sortColumn = ArtifactQueryHelper.SortColumn(sortProperty, typeof(TaskView)) ?? "TASK_ID";
            command.CommandText = "SELECT TSK.* FROM VW_TASK_LIST TSK" + where + " ORDER BY TSK." + sortColumn + (sortAscending ? " ASC" : " DESC") +
                ", TSK.TASK_ID OFFSET @Offset LIMIT @Limit";
            command.Parameters.AddWithValue("Offset", Math.Max(0, startRow - 1));
            command.Parameters.AddWithValue("Limit", Math.Max(0, numberOfRows));
            List<TaskView> tasks = ArtifactQueryHelper.Query<TaskView>(command);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return tasks;
        }

        /// <summary>
        /// Counts the tasks of a project that match the filters
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="filters">The filters (by TaskView property)</param>
        /// <param name="utcOffset">The user's offset from UTC in hours (for date filters)</param>
        /// <param name="folderId">Only the tasks of this folder (null: see includeAllFolders)</param>
        /// <param name="includeDeleted">Include the deleted tasks</param>
        /// <param name="includeAllFolders">With no folder: the tasks of all the folders (else those in no folder)</param>
        /// <returns>The count</returns>
        public long Count(int projectId, Hashtable filters, double utcOffset = 0, int? folderId = null, bool includeDeleted = false, bool includeAllFolders = true)
        {
            NpgsqlCommand command = new NpgsqlCommand();
            string where = TaskWhere(command, projectId, filters, utcOffset, folderId, includeDeleted, includeAllFolders);
            command.CommandText = "SELECT COUNT(*) FROM VW_TASK_LIST TSK" + where;
            return ArtifactQueryHelper.Count(command);
        }

        private static string TaskWhere(NpgsqlCommand command, int projectId, Hashtable filters, double utcOffset, int? folderId, bool includeDeleted, bool includeAllFolders)
        {
            string where = " WHERE TSK.PROJECT_ID = @ProjectId AND (NOT TSK.IS_DELETED OR @IncludeDeleted)";
            command.Parameters.AddWithValue("ProjectId", projectId);
            command.Parameters.AddWithValue("IncludeDeleted", includeDeleted);
            if (folderId.HasValue)
            {
                where += " AND TSK.TASK_FOLDER_ID = @FolderId";
                command.Parameters.AddWithValue("FolderId", folderId.Value);
            }
            else if (!includeAllFolders)
            {
                where += " AND TSK.TASK_FOLDER_ID IS NULL";
            }
            return where + ArtifactQueryHelper.FilterClause(filters, typeof(TaskView), "TSK", command, utcOffset);
        }

        /// <summary>
        /// Retrieves the tasks a user owns
        /// </summary>
        /// <param name="ownerId">The owner</param>
        /// <param name="projectId">Only in this project (null for all)</param>
        /// <param name="releaseId">Only in this release (null for all)</param>
        /// <param name="includeDeleted">Include the deleted tasks</param>
        /// <param name="includeInactiveProjects">Include the tasks of inactive projects</param>
        /// <returns>The tasks by project and end date</returns>
        public List<TaskView> RetrieveByOwnerId(int? ownerId, int? projectId = null, int? releaseId = null, bool includeDeleted = false, bool includeInactiveProjects = false)
        {
            return Query<TaskView>(
                "SELECT TSK.* FROM VW_TASK_LIST TSK INNER JOIN TST_PROJECT PRJ ON PRJ.PROJECT_ID = TSK.PROJECT_ID " +
                "WHERE TSK.OWNER_ID = @OwnerId AND (PRJ.IS_ACTIVE OR @IncludeInactive) AND (@ProjectId::INTEGER IS NULL OR TSK.PROJECT_ID = @ProjectId) " +
                "AND (@ReleaseId::INTEGER IS NULL OR TSK.RELEASE_ID = @ReleaseId) AND (NOT TSK.IS_DELETED OR @IncludeDeleted) " +
                "ORDER BY PRJ.NAME, TSK.PROJECT_ID, TSK.END_DATE NULLS LAST, TSK.TASK_ID",
                new { OwnerId = ownerId, IncludeInactive = includeInactiveProjects, ProjectId = projectId, ReleaseId = releaseId, IncludeDeleted = includeDeleted });
        }

        /// <summary>
        /// Inserts a task
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="creatorId">Its creator</param>
        /// <param name="taskStatus">Its status</param>
        /// <param name="taskTypeId">Its type (null for the template's default type)</param>
        /// <param name="taskFolderId">Its folder (null for none)</param>
        /// <param name="requirementId">Its requirement</param>
        /// <param name="releaseId">Its release</param>
        /// <param name="ownerId">Its owner</param>
        /// <param name="taskPriorityId">Its priority</param>
        /// <param name="name">Its name</param>
        /// <param name="description">Its description</param>
        /// <param name="startDate">Its start</param>
        /// <param name="endDate">Its end</param>
        /// <param name="estimatedEffort">Its estimate (minutes)</param>
        /// <param name="actualEffort">The effort so far (minutes)</param>
        /// <param name="remainingEffort">The effort left (minutes, null: the estimate less the actual effort)</param>
        /// <param name="userId">The user inserting it (null: the creator)</param>
        /// <param name="copyStatusChanges">Take the status as given (else a new task starts as not started)</param>
        /// <param name="riskId">Its risk</param>
        /// <returns>The id of the new task</returns>
        public int Insert(int projectId, int creatorId, Task.TaskStatusEnum taskStatus, int? taskTypeId, int? taskFolderId, int? requirementId, int? releaseId,
            int? ownerId, int? taskPriorityId, string name, string description, DateTime? startDate, DateTime? endDate, int? estimatedEffort, int? actualEffort,
            int? remainingEffort, int? userId = null, bool copyStatusChanges = true, int? riskId = null)
        {
            const string METHOD_NAME = "Insert";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            if (String.IsNullOrWhiteSpace(name))
            {
                throw new DataValidationException("The name of the task is required");
            }
            if (startDate.HasValue && endDate.HasValue && endDate.Value < startDate.Value)
            {
                throw new DataValidationException("The end date of a task cannot be before its start date");
            }
            if (!taskTypeId.HasValue)
            {
                taskTypeId = Scalar<int?>(
                    "SELECT TYP.TASK_TYPE_ID FROM TST_TASK_TYPE TYP INNER JOIN TST_PROJECT PRJ ON PRJ.PROJECT_TEMPLATE_ID = TYP.PROJECT_TEMPLATE_ID " +
                    "WHERE PRJ.PROJECT_ID = @ProjectId AND TYP.IS_ACTIVE ORDER BY TYP.IS_DEFAULT DESC, TYP.POSITION, TYP.TASK_TYPE_ID LIMIT 1", new { ProjectId = projectId });
                if (!taskTypeId.HasValue)
                {
                    throw new DataValidationException("The project has no task type");
                }
            }
            if (taskFolderId.HasValue)
            {
                TaskFolder folder = TaskFolder_GetById(taskFolderId.Value);
                if (folder.ProjectId != projectId)
                {
                    throw new ArtifactNotExistsException("Task folder " + taskFolderId.Value + " is not in project " + projectId);
                }
            }

            DateTime now = DateTime.UtcNow;
            Task task = new Task
            {
                ProjectId = projectId,
                TaskStatusId = copyStatusChanges ? (int)taskStatus : (int)Task.TaskStatusEnum.NotStarted,
                TaskTypeId = taskTypeId.Value,
                TaskFolderId = taskFolderId,
                RequirementId = requirementId,
                RiskId = riskId,
                ReleaseId = releaseId,
                TaskPriorityId = taskPriorityId,
                CreatorId = creatorId,
                OwnerId = ownerId,
                Name = name.Trim(),
                Description = description,
                StartDate = startDate,
                EndDate = endDate,
                EstimatedEffort = estimatedEffort,
                ActualEffort = actualEffort,
                RemainingEffort = remainingEffort ?? (estimatedEffort.HasValue ? Math.Max(0, estimatedEffort.Value - (actualEffort ?? 0)) : (int?)null),
                CreationDate = now,
                LastUpdateDate = now,
                ConcurrencyDate = now
            };
            int taskId = ManagerBase.Insert(task, "TST_TASK", "TASK_ID");
            new HistoryManager().RecordChangeSet(projectId, userId ?? creatorId, Artifact.ArtifactTypeEnum.Task, taskId, task.Name, HistoryChangeSet.ChangeSetTypeEnum.Added);
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return taskId;
        }

        /// <summary>
        /// Updates a task
        /// </summary>
        /// <param name="task">The task</param>
        /// <param name="userId">The user making the change</param>
        /// <param name="rollbackId">The history change set this update undoes (null if none)</param>
        /// <param name="updHistory">Record the change</param>
        public void Update(Task task, int userId, long? rollbackId = null, bool updHistory = true)
        {
            const string METHOD_NAME = "Update";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            if (String.IsNullOrWhiteSpace(task.Name))
            {
                throw new DataValidationException("The name of the task is required");
            }
            if (task.StartDate.HasValue && task.EndDate.HasValue && task.EndDate.Value < task.StartDate.Value)
            {
                throw new DataValidationException("The end date of a task cannot be before its start date");
            }
            ArtifactQueryHelper.CheckConcurrency("TST_TASK", "TASK_ID", task.TaskId, task.ConcurrencyDate);
            if (updHistory)
            {
                //The fields changed since the caller started tracking the task
                new HistoryManager().RecordChanges(task.ProjectId, userId, Artifact.ArtifactTypeEnum.Task, task.TaskId, task.Name, task);
            }
            task.LastUpdateDate = DateTime.UtcNow;
            task.ConcurrencyDate = task.LastUpdateDate;
            if (ManagerBase.Update(task, "TST_TASK", "TASK_ID") == 0)
            {
                throw new ArtifactNotExistsException("Task " + task.TaskId + " does not exist");
            }
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Marks a task as deleted
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="taskId">The task</param>
        /// <param name="userId">The user deleting it</param>
        public void MarkAsDeleted(int projectId, int taskId, int userId)
        {
            if (Execute("UPDATE TST_TASK SET IS_DELETED = TRUE, LAST_UPDATE_DATE = @Now, CONCURRENCY_DATE = @Now WHERE TASK_ID = @TaskId AND PROJECT_ID = @ProjectId",
                new { Now = DateTime.UtcNow, TaskId = taskId, ProjectId = projectId }) == 0)
            {
                throw new ArtifactNotExistsException("Task " + taskId + " does not exist in project " + projectId);
            }
            new HistoryManager().RecordChangeSet(projectId, userId, Artifact.ArtifactTypeEnum.Task, taskId, RetrieveById(taskId, true).Name, HistoryChangeSet.ChangeSetTypeEnum.Deleted);
        }

        /// <summary>
        /// Tells the owner of a new task by e-mail that it was created
        /// </summary>
        /// <param name="taskId">The task</param>
        /// <param name="artifactCustomProperty">Its custom property values (or null)</param>
        /// <param name="newComment">A comment to add (or null)</param>
        public void SendCreationNotification(int taskId, ArtifactCustomProperty artifactCustomProperty, string newComment = null)
        {
            const string METHOD_NAME = "SendCreationNotification";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);
            try
            {
                TaskView task = TaskView_RetrieveById(taskId);
                ArtifactCreationMail.Send(task, task.ProjectId, task.OwnerId, task.Name, task.Description, artifactCustomProperty, newComment);
            }
            catch (Exception exception)
            {
                //A notification that cannot go out does not undo the creation
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
            }
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        #endregion

        #region Folders

        /// <summary>
        /// Retrieves a task folder
        /// </summary>
        /// <param name="taskFolderId">The folder</param>
        /// <returns>The folder</returns>
        /// <exception cref="ArtifactNotExistsException">No such folder</exception>
        public TaskFolder TaskFolder_GetById(int taskFolderId)
        {
            TaskFolder folder = QueryFirst<TaskFolder>("SELECT * FROM TST_TASK_FOLDER WHERE TASK_FOLDER_ID = @TaskFolderId", new { TaskFolderId = taskFolderId });
            if (folder == null)
            {
                throw new ArtifactNotExistsException("Task folder " + taskFolderId + " does not exist");
            }
            return folder;
        }

        /// <summary>
        /// Retrieves the folders of a project as a tree (in display order, with their indent levels)
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <returns>The folders</returns>
        public List<TaskFolderHierarchyView> TaskFolder_GetList(int projectId)
        {
            return Query<TaskFolderHierarchyView>("SELECT * FROM VW_TASK_FOLDER_HIERARCHY WHERE PROJECT_ID = @ProjectId ORDER BY INDENT_LEVEL", new { ProjectId = projectId });
        }

        /// <summary>
        /// Retrieves the folders in a folder (at the top if none)
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="parentTaskFolderId">The parent folder (null for the top)</param>
        /// <param name="sortProperty">The TaskFolder property to sort by (null: by name)</param>
        /// <param name="sortAscending">Ascending</param>
        /// <param name="filters">The filters (by TaskFolder property)</param>
        /// <param name="utcOffset">The user's offset from UTC in hours</param>
        /// <returns>The folders</returns>
        public List<TaskFolder> TaskFolder_GetByParentId(int projectId, int? parentTaskFolderId, string sortProperty = null, bool sortAscending = true,
            Hashtable filters = null, double utcOffset = 0)
        {
            NpgsqlCommand command = new NpgsqlCommand();
            string where = " WHERE FLD.PROJECT_ID = @ProjectId AND " + (parentTaskFolderId.HasValue ? "FLD.PARENT_TASK_FOLDER_ID = @ParentId" : "FLD.PARENT_TASK_FOLDER_ID IS NULL")
                + ArtifactQueryHelper.FilterClause(filters, typeof(TaskFolder), "FLD", command, utcOffset);
            string sortColumn = ArtifactQueryHelper.SortColumn(sortProperty, typeof(TaskFolder)) ?? "NAME";
            command.CommandText = "SELECT FLD.* FROM TST_TASK_FOLDER FLD" + where + " ORDER BY FLD." + sortColumn + (sortAscending ? " ASC" : " DESC") + ", FLD.TASK_FOLDER_ID";
            command.Parameters.AddWithValue("ProjectId", projectId);
            if (parentTaskFolderId.HasValue)
            {
                command.Parameters.AddWithValue("ParentId", parentTaskFolderId.Value);
            }
            return ArtifactQueryHelper.Query<TaskFolder>(command);
        }

        /// <summary>
        /// Creates a task folder
        /// </summary>
        /// <param name="name">Its name</param>
        /// <param name="projectId">The project</param>
        /// <param name="parentTaskFolderId">Its parent (null for the top)</param>
        /// <returns>The new folder</returns>
        public TaskFolder TaskFolder_Create(string name, int projectId, int? parentTaskFolderId)
        {
            if (String.IsNullOrWhiteSpace(name))
            {
                throw new DataValidationException("The name of the folder is required");
            }
            if (parentTaskFolderId.HasValue && TaskFolder_GetById(parentTaskFolderId.Value).ProjectId != projectId)
            {
                throw new ArtifactNotExistsException("Task folder " + parentTaskFolderId.Value + " is not in project " + projectId);
            }
            TaskFolder folder = new TaskFolder { Name = name.Trim(), ProjectId = projectId, ParentTaskFolderId = parentTaskFolderId };
            ManagerBase.Insert(folder, "TST_TASK_FOLDER", "TASK_FOLDER_ID");
            return folder;
        }

        /// <summary>
        /// Updates a task folder (its name, its parent; a folder cannot go inside itself)
        /// </summary>
        /// <param name="taskFolder">The folder</param>
        public void TaskFolder_Update(TaskFolder taskFolder)
        {
            if (String.IsNullOrWhiteSpace(taskFolder.Name))
            {
                throw new DataValidationException("The name of the folder is required");
            }
            if (taskFolder.ParentTaskFolderId.HasValue)
            {
                //The new parent may not be the folder or one of its subfolders
                for (int? parentId = taskFolder.ParentTaskFolderId; parentId.HasValue; parentId = TaskFolder_GetById(parentId.Value).ParentTaskFolderId)
                {
                    if (parentId.Value == taskFolder.TaskFolderId)
                    {
                        throw new DataValidationException("A folder cannot be moved inside itself");
                    }
                }
                if (TaskFolder_GetById(taskFolder.ParentTaskFolderId.Value).ProjectId != taskFolder.ProjectId)
                {
                    throw new ArtifactNotExistsException("Task folder " + taskFolder.ParentTaskFolderId.Value + " is not in project " + taskFolder.ProjectId);
                }
            }
            if (Execute("UPDATE TST_TASK_FOLDER SET NAME = @Name, PARENT_TASK_FOLDER_ID = @ParentId WHERE TASK_FOLDER_ID = @TaskFolderId",
                new { Name = taskFolder.Name.Trim(), ParentId = taskFolder.ParentTaskFolderId, TaskFolderId = taskFolder.TaskFolderId }) == 0)
            {
                throw new ArtifactNotExistsException("Task folder " + taskFolder.TaskFolderId + " does not exist");
            }
            taskFolder.AcceptChanges();
        }

        /// <summary>
        /// Deletes a task folder with its subfolders; their tasks go to the folder's parent
        /// </summary>
        /// <param name="taskFolderId">The folder</param>
        public void TaskFolder_Delete(int taskFolderId)
        {
            TaskFolder folder = TaskFolder_GetById(taskFolderId);
            List<int> folderIds = QueryValues<int>(
                "WITH RECURSIVE SUB (TASK_FOLDER_ID) AS (SELECT @TaskFolderId UNION ALL SELECT FLD.TASK_FOLDER_ID FROM TST_TASK_FOLDER FLD INNER JOIN SUB ON FLD.PARENT_TASK_FOLDER_ID = SUB.TASK_FOLDER_ID) " +
                "SELECT TASK_FOLDER_ID FROM SUB", new { TaskFolderId = taskFolderId });
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                using (NpgsqlCommand command = new NpgsqlCommand(
                    "UPDATE TST_TASK SET TASK_FOLDER_ID = @ParentId WHERE TASK_FOLDER_ID = ANY(@FolderIds); " +
                    "UPDATE TST_TASK_FOLDER SET PARENT_TASK_FOLDER_ID = NULL WHERE TASK_FOLDER_ID = ANY(@FolderIds); " +
                    "DELETE FROM TST_TASK_FOLDER WHERE TASK_FOLDER_ID = ANY(@FolderIds)", connection, transaction))
                {
                    command.Parameters.AddWithValue("ParentId", (object)folder.ParentTaskFolderId ?? DBNull.Value);
                    command.Parameters.AddWithValue("FolderIds", folderIds.ToArray());
                    command.ExecuteNonQuery();
                }
                transaction.Commit();
            }
        }

        #endregion
    }
}
