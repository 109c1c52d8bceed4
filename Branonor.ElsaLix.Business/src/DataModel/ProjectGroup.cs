using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// A group (program) of projects (TST_PROJECT_GROUP)
    /// </summary>
    public class ProjectGroup : Entity
    {
        /// <summary>
        /// The permissions that an operation can need, as the project group callers name them; the numbers are
        /// those of TST_PERMISSION (Open is View)
        /// </summary>
        public enum PermissionEnum
        {
            Create = 1,
            Modify = 2,
            Delete = 3,
            Open = 4
        }

        /// <summary>Project group id</summary>
        public int ProjectGroupId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Description</summary>
        public string Description { get; set; }
        /// <summary>Website</summary>
        public string Website { get; set; }
        /// <summary>Is active</summary>
        public bool IsActive { get; set; }
        /// <summary>Is default</summary>
        public bool IsDefault { get; set; }
        /// <summary>Creation date</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>Project template id</summary>
        public int? ProjectTemplateId { get; set; }

        /// <summary>The users of the group</summary>
        public TrackableCollection<ProjectGroupUser> Users { get; set; }

        public ProjectGroup()
        {
            Users = new TrackableCollection<ProjectGroupUser>();
        }
    }

    /// <summary>
    /// A role in a project group (TST_PROJECT_GROUP_ROLE), numbered as the first commit's ProjectGroup.ProjectGroupRole
    /// </summary>
    public class ProjectGroupRole : Entity
    {
        public enum ProjectGroupRoleEnum
        {
            GroupOwner = 1,
            Executive = 2
        }

        /// <summary>Project group role id</summary>
        public int ProjectGroupRoleId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Is active</summary>
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// The membership of a user in a project group (TST_PROJECT_GROUP_USER)
    /// </summary>
    public class ProjectGroupUser : Entity
    {
        /// <summary>Project group id</summary>
        public int ProjectGroupId { get; set; }
        /// <summary>User id</summary>
        public int UserId { get; set; }
        /// <summary>Project group role id</summary>
        public int ProjectGroupRoleId { get; set; }
    }
}
