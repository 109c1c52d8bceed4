using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// A requirement of a project (table TST_REQUIREMENT)
    /// </summary>
    public partial class Requirement : Artifact
    {
        /// <summary>
        /// The requirement statuses (TST_REQUIREMENT_STATUS.REQUIREMENT_STATUS_ID)
        /// </summary>
        public enum RequirementStatusEnum
        {
            Requested = 1
        }

        /// <summary>
        /// The permissions a role can have on requirements (same numbers as the project permissions)
        /// </summary>
        public enum PermissionEnum
        {
            Create = Project.PermissionEnum.Create,
            Edit = Project.PermissionEnum.Modify,
            View = Project.PermissionEnum.View
        }

        /// <summary>The id of the requirement</summary>
        public int RequirementId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the release or iteration it is planned for</summary>
        public int? ReleaseId { get; set; }
        /// <summary>The id of the component</summary>
        public int? ComponentId { get; set; }
        /// <summary>The id of the status (see RequirementStatusEnum)</summary>
        public int RequirementStatusId { get; set; }
        /// <summary>The id of the type</summary>
        public int RequirementTypeId { get; set; }
        /// <summary>The id of the importance</summary>
        public int? ImportanceId { get; set; }
        /// <summary>The id of the user who wrote it</summary>
        public int AuthorId { get; set; }
        /// <summary>The id of the user who owns it</summary>
        public int? OwnerId { get; set; }
        /// <summary>The position in the hierarchy (three letters a level, e.g. "AAAAAB")</summary>
        public string IndentLevel { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The description</summary>
        public string Description { get; set; }
        /// <summary>Does it have child requirements</summary>
        public bool IsSummary { get; set; }
        /// <summary>Is it in the recycle bin</summary>
        public bool IsDeleted { get; set; }
        /// <summary>Does it have attachments</summary>
        public bool IsAttachments { get; set; }
        /// <summary>The estimate in points</summary>
        public decimal? EstimatePoints { get; set; }
        /// <summary>The estimated effort (minutes)</summary>
        public int? EstimatedEffort { get; set; }
        /// <summary>When it was created</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>When it was last changed</summary>
        public DateTime LastUpdateDate { get; set; }
        /// <summary>The date used to detect concurrent changes</summary>
        public DateTime ConcurrencyDate { get; set; }
    }

    /// <summary>
    /// A requirement with the names of its lookups (view VW_REQUIREMENT_LIST)
    /// </summary>
    public partial class RequirementView : ArtifactListView
    {
        /// <summary>
        /// The requirement of a list row: the callers take a row of the list as the requirement itself (its columns are
        /// the requirement's own)
        /// </summary>
        public static implicit operator Requirement(RequirementView view)
        {
            if (view == null)
            {
                return null;
            }
            Requirement item = new Requirement();
            foreach (System.Reflection.PropertyInfo property in SimpleProperties(typeof(Requirement)))
            {
                System.Reflection.PropertyInfo source = SimpleProperty(typeof(RequirementView), property.Name);
                if (source != null && source.PropertyType == property.PropertyType)
                {
                    property.SetValue(item, source.GetValue(view, null), null);
                }
            }
            item.AcceptChanges();
            return item;
        }

        /// <summary>The type of the artifact the row shows</summary>
        public override ArtifactTypeEnum ArtifactType
        {
            get { return ArtifactTypeEnum.Requirement; }
        }

        /// <summary>The id of the artifact the row shows</summary>
        public override int ArtifactId
        {
            get { return RequirementId; }
        }

        /// <summary>The id of the requirement</summary>
        public int RequirementId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the release</summary>
        public int? ReleaseId { get; set; }
        /// <summary>The id of the component</summary>
        public int? ComponentId { get; set; }
        /// <summary>The id of the status</summary>
        public int RequirementStatusId { get; set; }
        /// <summary>The id of the type</summary>
        public int RequirementTypeId { get; set; }
        /// <summary>The id of the importance</summary>
        public int? ImportanceId { get; set; }
        /// <summary>The id of the author</summary>
        public int AuthorId { get; set; }
        /// <summary>The id of the owner</summary>
        public int? OwnerId { get; set; }
        /// <summary>The position in the hierarchy</summary>
        public string IndentLevel { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The description</summary>
        public string Description { get; set; }
        /// <summary>Does it have child requirements</summary>
        public bool IsSummary { get; set; }
        /// <summary>Is it in the recycle bin</summary>
        public bool IsDeleted { get; set; }
        /// <summary>Does it have attachments</summary>
        public bool IsAttachments { get; set; }
        /// <summary>The estimate in points</summary>
        public decimal? EstimatePoints { get; set; }
        /// <summary>The estimated effort (minutes)</summary>
        public int? EstimatedEffort { get; set; }
        /// <summary>When it was created</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>When it was last changed</summary>
        public DateTime LastUpdateDate { get; set; }
        /// <summary>The date used to detect concurrent changes</summary>
        public DateTime ConcurrencyDate { get; set; }
        /// <summary>The name of the status</summary>
        public string RequirementStatusName { get; set; }
        /// <summary>The name of the type</summary>
        public string RequirementTypeName { get; set; }
        /// <summary>The name of the importance</summary>
        public string ImportanceName { get; set; }
        /// <summary>The full name of the author</summary>
        public string AuthorName { get; set; }
        /// <summary>The full name of the owner</summary>
        public string OwnerName { get; set; }
        /// <summary>The version number of the release</summary>
        public string ReleaseVersionNumber { get; set; }
        /// <summary>The name of the component</summary>
        public string ComponentName { get; set; }
    }

    /// <summary>
    /// A requirement status (table TST_REQUIREMENT_STATUS)
    /// </summary>
    public class RequirementStatus : Entity
    {
        /// <summary>The id (see Requirement.RequirementStatusEnum)</summary>
        public int RequirementStatusId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>Is it in use</summary>
        public bool IsActive { get; set; }
        /// <summary>The display order</summary>
        public int Position { get; set; }
    }

    /// <summary>
    /// A requirement type of a project template (table TST_REQUIREMENT_TYPE)
    /// </summary>
    public class RequirementType : Entity
    {
        /// <summary>The id</summary>
        public int RequirementTypeId { get; set; }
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
        /// <summary>Do requirements of the type have steps</summary>
        public bool IsSteps { get; set; }
    }

    /// <summary>
    /// A step of a requirement (table TST_REQUIREMENT_STEP, read through VW_REQUIREMENT_STEP_LIST)
    /// </summary>
    public class RequirementStep : Artifact
    {
        /// <summary>The id of the step</summary>
        public int RequirementStepId { get; set; }
        /// <summary>The id of the requirement</summary>
        public int RequirementId { get; set; }
        /// <summary>The id of the project (of the requirement)</summary>
        public int ProjectId { get; set; }
        /// <summary>The position of the step</summary>
        public int Position { get; set; }
        /// <summary>The text of the step</summary>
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
    /// A requirement importance of a project template (table TST_REQUIREMENT_IMPORTANCE)
    /// </summary>
    public class Importance : Entity
    {
        /// <summary>The id</summary>
        public int ImportanceId { get; set; }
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
}
