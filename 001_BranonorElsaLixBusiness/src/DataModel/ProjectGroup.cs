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

        public int ProjectGroupId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Website { get; set; }
        public bool IsActive { get; set; }
        public bool IsDefault { get; set; }
        public DateTime CreationDate { get; set; }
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

        public int ProjectGroupRoleId { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// The membership of a user in a project group (TST_PROJECT_GROUP_USER)
    /// </summary>
    public class ProjectGroupUser : Entity
    {
        public int ProjectGroupId { get; set; }
        public int UserId { get; set; }
        public int ProjectGroupRoleId { get; set; }
    }
}
