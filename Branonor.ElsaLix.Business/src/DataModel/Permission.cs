using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// A permission that a project role can have on a type of artifact (TST_PERMISSION). The ids are those of
    /// the first commit's Project.Permission: Create = 1, Modify = 2, Delete = 3, View = 4. The enumerations
    /// below are the names the callers use for the same four ids.
    /// </summary>
    public class Permission : Entity
    {
        public enum PermissionEnum
        {
            Create = 1,
            Modify = 2,
            Edit = 2,
            Delete = 3,
            View = 4
        }

        public enum PermissionIdEnum
        {
            Create = 1,
            Modify = 2,
            Edit = 2,
            Delete = 3,
            View = 4
        }

        public enum Permissions
        {
            Create = 1,
            Modify = 2,
            Edit = 2,
            Delete = 3,
            View = 4
        }

        public enum PermissionTypeEnum
        {
            Create = 1,
            Modify = 2,
            Edit = 2,
            Delete = 3,
            View = 4
        }

        /// <summary>PERMISSION CREATE ID</summary>
        public const int PERMISSION_CREATE_ID = 1;
        /// <summary>PERMISSION MODIFY ID</summary>
        public const int PERMISSION_MODIFY_ID = 2;
        /// <summary>PERMISSION DELETE ID</summary>
        public const int PERMISSION_DELETE_ID = 3;
        /// <summary>PERMISSION VIEW ID</summary>
        public const int PERMISSION_VIEW_ID = 4;
        /// <summary>PERMISSION CREATE</summary>
        public const int PERMISSION_CREATE = 1;
        /// <summary>PERMISSION MODIFY</summary>
        public const int PERMISSION_MODIFY = 2;
        /// <summary>PERMISSION DELETE</summary>
        public const int PERMISSION_DELETE = 3;
        /// <summary>PERMISSION VIEW</summary>
        public const int PERMISSION_VIEW = 4;
        /// <summary>Permission create</summary>
        public const int Permission_Create = 1;
        /// <summary>Permission modify</summary>
        public const int Permission_Modify = 2;
        /// <summary>Permission delete</summary>
        public const int Permission_Delete = 3;
        /// <summary>Permission view</summary>
        public const int Permission_View = 4;

        /// <summary>Permission id</summary>
        public int PermissionId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
    }
}
