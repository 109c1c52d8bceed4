using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// A build of a release (table TST_BUILD)
    /// </summary>
    public partial class Build : Entity
    {
        /// <summary>
        /// The build statuses (TST_BUILD_STATUS.BUILD_STATUS_ID), numbered as RemoteBuild.BuildStatusId documents them
        /// </summary>
        public enum BuildStatusEnum
        {
            InProgress = 5,
            Succeeded = 6,
            Failed = 7,
            Abandoned = 8
        }

        /// <summary>The id of the build</summary>
        public int BuildId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the release</summary>
        public int ReleaseId { get; set; }
        /// <summary>The id of the status (see BuildStatusEnum)</summary>
        public int BuildStatusId { get; set; }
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
    }

    /// <summary>
    /// A build with the names of its lookups (view VW_BUILD_LIST)
    /// </summary>
    public class BuildView : Entity
    {
        /// <summary>The id of the build</summary>
        public int BuildId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The id of the release</summary>
        public int ReleaseId { get; set; }
        /// <summary>The id of the status</summary>
        public int BuildStatusId { get; set; }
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
        /// <summary>The name of the status</summary>
        public string BuildStatusName { get; set; }
        /// <summary>The version number of the release</summary>
        public string ReleaseVersionNumber { get; set; }
    }

    /// <summary>
    /// A source code revision that went into a build (table TST_BUILD_SOURCE_CODE)
    /// </summary>
    public class BuildSourceCode : Entity
    {
        /// <summary>The id of the build</summary>
        public int BuildId { get; set; }
        /// <summary>The key of the revision</summary>
        public string RevisionKey { get; set; }
        /// <summary>When it was recorded</summary>
        public DateTime? CreationDate { get; set; }
    }

    /// <summary>
    /// A component of a project (table TST_COMPONENT)
    /// </summary>
    public class Component : Entity
    {
        /// <summary>The id of the component</summary>
        public int ComponentId { get; set; }
        /// <summary>The id of the project</summary>
        public int ProjectId { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>Is it in use</summary>
        public bool IsActive { get; set; }
        /// <summary>Is it in the recycle bin</summary>
        public bool IsDeleted { get; set; }
    }
}
