using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// A task of a project (table TST_TASK)
    /// </summary>
    public partial class Task : Artifact
    {
        /// <summary>
        /// The task statuses (TST_TASK_STATUS.TASK_STATUS_ID)
        /// </summary>
        public enum TaskStatusEnum
        {
            NotStarted = 1
        }

        /// <summary>
        /// The progress filters of the task lists (late in starting, late in finishing)
        /// </summary>
        public enum TaskProgressEnum
        {
            LateStarting = 1,
            LateFinishing = 2
        }

        /// <summary>The id of the task</summary>
        public int TaskId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the status (see TaskStatusEnum)</summary>
        public int TaskStatusId { get; set; }
        /// <summary>The id of the type</summary>
        public int TaskTypeId { get; set; }
        /// <summary>The id of the folder</summary>
        public int? TaskFolderId { get; set; }
        /// <summary>The id of the requirement it belongs to</summary>
        public int? RequirementId { get; set; }
        /// <summary>The id of the risk it belongs to</summary>
        public int? RiskId { get; set; }
        /// <summary>The id of the release or iteration</summary>
        public int? ReleaseId { get; set; }
        /// <summary>The id of the priority</summary>
        public int? TaskPriorityId { get; set; }
        /// <summary>The id of the user who created it</summary>
        public int CreatorId { get; set; }
        /// <summary>The id of the user who owns it</summary>
        public int? OwnerId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The description</summary>
        public string Description { get; set; }
        /// <summary>Is it in the recycle bin</summary>
        public bool IsDeleted { get; set; }
        /// <summary>Does it have attachments</summary>
        public bool IsAttachments { get; set; }
        /// <summary>The planned start</summary>
        public DateTime? StartDate { get; set; }
        /// <summary>The planned end</summary>
        public DateTime? EndDate { get; set; }
        /// <summary>The estimated effort (minutes)</summary>
        public int? EstimatedEffort { get; set; }
        /// <summary>The effort spent (minutes)</summary>
        public int? ActualEffort { get; set; }
        /// <summary>The effort remaining (minutes)</summary>
        public int? RemainingEffort { get; set; }
        /// <summary>When it was created</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>When it was last changed</summary>
        public DateTime LastUpdateDate { get; set; }
        /// <summary>The date used to detect concurrent changes</summary>
        public DateTime ConcurrencyDate { get; set; }
    }

    /// <summary>
    /// A task with the names of its lookups (view VW_TASK_LIST)
    /// </summary>
    public partial class TaskView : ArtifactListView
    {
        /// <summary>The type of the artifact the row shows</summary>
        public override ArtifactTypeEnum ArtifactType
        {
            get { return ArtifactTypeEnum.Task; }
        }

        /// <summary>The id of the artifact the row shows</summary>
        public override int ArtifactId
        {
            get { return TaskId; }
        }

        /// <summary>The id of the task</summary>
        public int TaskId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the status</summary>
        public int TaskStatusId { get; set; }
        /// <summary>The id of the type</summary>
        public int TaskTypeId { get; set; }
        /// <summary>The id of the folder</summary>
        public int? TaskFolderId { get; set; }
        /// <summary>The id of the requirement</summary>
        public int? RequirementId { get; set; }
        /// <summary>The id of the risk</summary>
        public int? RiskId { get; set; }
        /// <summary>The id of the release</summary>
        public int? ReleaseId { get; set; }
        /// <summary>The id of the priority</summary>
        public int? TaskPriorityId { get; set; }
        /// <summary>The id of the creator</summary>
        public int CreatorId { get; set; }
        /// <summary>The id of the owner</summary>
        public int? OwnerId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The description</summary>
        public string Description { get; set; }
        /// <summary>Is it in the recycle bin</summary>
        public bool IsDeleted { get; set; }
        /// <summary>Does it have attachments</summary>
        public bool IsAttachments { get; set; }
        /// <summary>The planned start</summary>
        public DateTime? StartDate { get; set; }
        /// <summary>The planned end</summary>
        public DateTime? EndDate { get; set; }
        /// <summary>The estimated effort (minutes)</summary>
        public int? EstimatedEffort { get; set; }
        /// <summary>The effort spent (minutes)</summary>
        public int? ActualEffort { get; set; }
        /// <summary>The effort remaining (minutes)</summary>
        public int? RemainingEffort { get; set; }
        /// <summary>When it was created</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>When it was last changed</summary>
        public DateTime LastUpdateDate { get; set; }
        /// <summary>The date used to detect concurrent changes</summary>
        public DateTime ConcurrencyDate { get; set; }
        /// <summary>The name of the status</summary>
        public string TaskStatusName { get; set; }
        /// <summary>The name of the type</summary>
        public string TaskTypeName { get; set; }
        /// <summary>The name of the priority</summary>
        public string TaskPriorityName { get; set; }
        /// <summary>The full name of the creator</summary>
        public string CreatorName { get; set; }
        /// <summary>The full name of the owner</summary>
        public string OwnerName { get; set; }
        /// <summary>The name of the requirement</summary>
        public string RequirementName { get; set; }
        /// <summary>The version number of the release</summary>
        public string ReleaseVersionNumber { get; set; }
    }

    /// <summary>
    /// A folder of tasks (table TST_TASK_FOLDER)
    /// </summary>
    public class TaskFolder : Entity
    {
        /// <summary>The id of the folder</summary>
        public int TaskFolderId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the parent folder (null at the top)</summary>
        public int? ParentTaskFolderId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// A task folder with its place in the folder tree (view VW_TASK_FOLDER_HIERARCHY)
    /// </summary>
    public class TaskFolderHierarchyView : Entity
    {
        /// <summary>The id of the folder</summary>
        public int TaskFolderId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the parent folder</summary>
        public int? ParentTaskFolderId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The position in the tree (three letters a level)</summary>
        public string IndentLevel { get; set; }
    }

    /// <summary>
    /// A task priority of a project template (table TST_TASK_PRIORITY)
    /// </summary>
    public class TaskPriority : Entity
    {
        /// <summary>The id</summary>
        public int TaskPriorityId { get; set; }
        /// <summary>The id of the project template</summary>
        public int ProjectTemplateId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The colour (hex, without #)</summary>
        public string Color { get; set; }
        /// <summary>Is it in use</summary>
        public bool IsActive { get; set; }
        /// <summary>The score (1 = highest)</summary>
        public int Score { get; set; }
    }

    /// <summary>
    /// A task status (table TST_TASK_STATUS)
    /// </summary>
    public class TaskStatus : Entity
    {
        /// <summary>The id (see Task.TaskStatusEnum)</summary>
        public int TaskStatusId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>Is it in use</summary>
        public bool IsActive { get; set; }
        /// <summary>The display order</summary>
        public int Position { get; set; }
    }

    /// <summary>
    /// A task type of a project template (table TST_TASK_TYPE)
    /// </summary>
    public class TaskType : Entity
    {
        /// <summary>The id</summary>
        public int TaskTypeId { get; set; }
        /// <summary>The id of the project template</summary>
        public int ProjectTemplateId { get; set; }
        /// <summary>The id of the workflow used by the type</summary>
        public int? WorkflowId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>Is it in use</summary>
        public bool IsActive { get; set; }
        /// <summary>Is it the default type</summary>
        public bool IsDefault { get; set; }
        /// <summary>The display order</summary>
        public int Position { get; set; }
    }

    /// <summary>
    /// A risk of a project (table TST_RISK)
    /// </summary>
    public partial class Risk : Artifact
    {
        /// <summary>The id of the risk</summary>
        public int RiskId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the status</summary>
        public int RiskStatusId { get; set; }
        /// <summary>The id of the user who created it</summary>
        public int CreatorId { get; set; }
        /// <summary>The id of the user who owns it</summary>
        public int? OwnerId { get; set; }
        /// <summary>The id of the release</summary>
        public int? ReleaseId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The description</summary>
        public string Description { get; set; }
        /// <summary>Is it in the recycle bin</summary>
        public bool IsDeleted { get; set; }
        /// <summary>When it was created</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>When it was last changed</summary>
        public DateTime LastUpdateDate { get; set; }
        /// <summary>The date used to detect concurrent changes</summary>
        public DateTime ConcurrencyDate { get; set; }
    }

    /// <summary>
    /// A risk status of a project template (table TST_RISK_STATUS)
    /// </summary>
    public class RiskStatus : Entity
    {
        /// <summary>The id</summary>
        public int RiskStatusId { get; set; }
        /// <summary>The id of the project template</summary>
        public int ProjectTemplateId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>Is it in use</summary>
        public bool IsActive { get; set; }
        /// <summary>The display order</summary>
        public int Position { get; set; }
    }
}
