using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// A release or iteration of a project (table TST_RELEASE)
    /// </summary>
    public partial class Release : Artifact
    {
        /// <summary>
        /// The release statuses (TST_RELEASE_STATUS.RELEASE_STATUS_ID)
        /// </summary>
        public enum ReleaseStatusEnum
        {
            Planned = 1,
            InProgress = 2,
            Completed = 3
        }

        /// <summary>
        /// The release types (TST_RELEASE_TYPE.RELEASE_TYPE_ID)
        /// </summary>
        public enum ReleaseTypeEnum
        {
            MajorRelease = 1,
            Release = 2,
            Iteration = 3
        }

        /// <summary>The id of the release</summary>
        public int ReleaseId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the user who created it</summary>
        public int CreatorId { get; set; }
        /// <summary>The id of the user who owns it</summary>
        public int? OwnerId { get; set; }
        /// <summary>The id of the status (see ReleaseStatusEnum)</summary>
        public int ReleaseStatusId { get; set; }
        /// <summary>The id of the type (see ReleaseTypeEnum)</summary>
        public int ReleaseTypeId { get; set; }
        /// <summary>The position in the hierarchy (three letters a level)</summary>
        public string IndentLevel { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The description</summary>
        public string Description { get; set; }
        /// <summary>The version number</summary>
        public string VersionNumber { get; set; }
        /// <summary>Does it have child releases</summary>
        public bool IsSummary { get; set; }
        /// <summary>Is it in the recycle bin</summary>
        public bool IsDeleted { get; set; }
        /// <summary>Does it have attachments</summary>
        public bool IsAttachments { get; set; }
        /// <summary>The first day</summary>
        public DateTime StartDate { get; set; }
        /// <summary>The last day</summary>
        public DateTime EndDate { get; set; }
        /// <summary>The number of people working on it</summary>
        public decimal ResourceCount { get; set; }
        /// <summary>The number of non-working days</summary>
        public int DaysNonWorking { get; set; }
        /// <summary>When it was created</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>When it was last changed</summary>
        public DateTime LastUpdateDate { get; set; }
        /// <summary>The date used to detect concurrent changes</summary>
        public DateTime ConcurrencyDate { get; set; }
    }

    /// <summary>
    /// A release with the names of its lookups (view VW_RELEASE_LIST)
    /// </summary>
    public partial class ReleaseView : Artifact
    {
        /// <summary>
        /// The release of a list row: the callers take a row of the list as the release itself (its columns are
        /// the release's own)
        /// </summary>
        public static implicit operator Release(ReleaseView view)
        {
            if (view == null)
            {
                return null;
            }
            Release item = new Release();
            foreach (System.Reflection.PropertyInfo property in SimpleProperties(typeof(Release)))
            {
                System.Reflection.PropertyInfo source = SimpleProperty(typeof(ReleaseView), property.Name);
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
            get { return ArtifactTypeEnum.Release; }
        }

        /// <summary>The id of the artifact the row shows</summary>
        public override int ArtifactId
        {
            get { return ReleaseId; }
        }

        /// <summary>The id of the release</summary>
        public int ReleaseId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the creator</summary>
        public int CreatorId { get; set; }
        /// <summary>The id of the owner</summary>
        public int? OwnerId { get; set; }
        /// <summary>The id of the status</summary>
        public int ReleaseStatusId { get; set; }
        /// <summary>The id of the type</summary>
        public int ReleaseTypeId { get; set; }
        /// <summary>The position in the hierarchy</summary>
        public string IndentLevel { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The description</summary>
        public string Description { get; set; }
        /// <summary>The version number</summary>
        public string VersionNumber { get; set; }
        /// <summary>Does it have child releases</summary>
        public bool IsSummary { get; set; }
        /// <summary>Is it in the recycle bin</summary>
        public bool IsDeleted { get; set; }
        /// <summary>Does it have attachments</summary>
        public bool IsAttachments { get; set; }
        /// <summary>The first day</summary>
        public DateTime StartDate { get; set; }
        /// <summary>The last day</summary>
        public DateTime EndDate { get; set; }
        /// <summary>The number of people working on it</summary>
        public decimal ResourceCount { get; set; }
        /// <summary>The number of non-working days</summary>
        public int DaysNonWorking { get; set; }
        /// <summary>When it was created</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>When it was last changed</summary>
        public DateTime LastUpdateDate { get; set; }
        /// <summary>The date used to detect concurrent changes</summary>
        public DateTime ConcurrencyDate { get; set; }
        /// <summary>The name of the status</summary>
        public string ReleaseStatusName { get; set; }
        /// <summary>The name of the type</summary>
        public string ReleaseTypeName { get; set; }
        /// <summary>The full name of the creator</summary>
        public string CreatorName { get; set; }
        /// <summary>The full name of the owner</summary>
        public string OwnerName { get; set; }
        /// <summary>Is it an iteration</summary>
        public bool IsIteration { get; set; }
        /// <summary>The version number and name, as lists show it</summary>
        public string FullName { get; set; }
    }

    /// <summary>
    /// A release status (table TST_RELEASE_STATUS)
    /// </summary>
    public class ReleaseStatus : Entity
    {
        /// <summary>The id (see Release.ReleaseStatusEnum)</summary>
        public int ReleaseStatusId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>Is it in use</summary>
        public bool IsActive { get; set; }
        /// <summary>The display order</summary>
        public int Position { get; set; }
    }

    /// <summary>
    /// A release type (table TST_RELEASE_TYPE)
    /// </summary>
    public class ReleaseType : Entity
    {
        /// <summary>The id (see Release.ReleaseTypeEnum)</summary>
        public int ReleaseTypeId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>Is it in use</summary>
        public bool IsActive { get; set; }
        /// <summary>The display order</summary>
        public int Position { get; set; }
    }
}
