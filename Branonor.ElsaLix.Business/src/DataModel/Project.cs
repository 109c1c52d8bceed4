using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// A project (TST_PROJECT)
    /// </summary>
    public class Project : Entity
    {
        /// <summary>
        /// The permissions that an operation can need on a type of artifact. Create, Modify, Delete and View are
        /// the numbers of the first commit's Project.Permission and the PERMISSION_ID values of TST_PERMISSION.
        /// The other names the callers use are aliases of these four, except:
        /// None (0) = being a member of the project is enough; ProjectAdmin (-1) = the project role must be
        /// an administrator role (or the user a system administrator).
        /// </summary>
        public enum PermissionEnum
        {
            /// <summary>Only membership of the project is needed</summary>
            None = 0,
            Create = 1,
            Modify = 2,
            Delete = 3,
            View = 4,

            /// <summary>The project role must be an administrator role</summary>
            ProjectAdmin = -1,
            Administrator = -1,
            Administrate = -1,
            ManageProjectStructure = -1,
            ManageParameterLists = -1,
            All = -1,

            Add = 1,
            AddView = 1,
            Edit = 2,
            AddEdit = 2,
            AddEditView = 2,
            Contribute = 2,
            Full = 2,
            AllBasic = 2,
            Create_Edit_Delete = 3,
            DeleteEditView = 3,
            Read = 4,
            Browse = 4,
            BrowseView = 4,
            Open = 4,
            AllowView = 4,
            Authorized_View = 4,
            Inquire = 4,
            Inquirer = 4,
            ViewEditDetails = 4,
            ViewViewEditList = 4
        }

        /// <summary>
        /// The four permissions of TST_PERMISSION, as the first commit's Project.Permission numbered them
        /// </summary>
        public enum Permission
        {
            Create = 1,
            Modify = 2,
            Edit = 2,
            Delete = 3,
            View = 4
        }

        /// <summary>
        /// The outcome of an authorization check
        /// </summary>
        public enum AuthorizationState
        {
            Prohibited = 0,
            Authorized = 1,
            /// <summary>Authorized to read only (the artifact is protected against changes)</summary>
            ReadonlyAllTamperProtected = 2
        }

        /// <summary>
        /// The built-in project roles (same numbers as ProjectRole.RoleEnum)
        /// </summary>
        public enum ProjectRoleEnum
        {
            ProjectOwner = 1,
            Administrator = 1,
            Manager = 2,
            Developer = 3,
            Tester = 4,
            Observer = 5,
            IncidentUser = 6
        }

        /// <summary>PERMISSION_ID of the Create permission</summary>
        public const int PERMISSION_CREATE = 1;
        /// <summary>PERMISSION_ID of the Modify permission</summary>
        public const int PERMISSION_MODIFY = 2;
        /// <summary>PERMISSION_ID of the Delete permission</summary>
        public const int PERMISSION_DELETE = 3;
        /// <summary>PERMISSION_ID of the View permission</summary>
        public const int PERMISSION_VIEW = 4;
        /// <summary>PERMISSION_ID of the Create permission</summary>
        public const int Permission_Create = 1;
        /// <summary>PERMISSION_ID of the View permission</summary>
        public const int Permission_View = 4;

        /// <summary>Project id</summary>
        public int ProjectId { get; set; }
        /// <summary>Project group id</summary>
        public int ProjectGroupId { get; set; }
        /// <summary>Project template id</summary>
        public int ProjectTemplateId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Description</summary>
        public string Description { get; set; }
        /// <summary>Website</summary>
        public string Website { get; set; }
        /// <summary>Creation date</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>Is active</summary>
        public bool IsActive { get; set; }
        /// <summary>Working hours</summary>
        public int WorkingHours { get; set; }
        /// <summary>Working days</summary>
        public int WorkingDays { get; set; }
        /// <summary>Non working hours</summary>
        public int NonWorkingHours { get; set; }
        /// <summary>Start date</summary>
        public DateTime? StartDate { get; set; }
        /// <summary>End date</summary>
        public DateTime? EndDate { get; set; }
        /// <summary>Percent complete</summary>
        public int PercentComplete { get; set; }

        /// <summary>The group (program) of the project</summary>
        public ProjectGroup Group { get; set; }

        /// <summary>The users that are members of the project</summary>
        public TrackableCollection<ProjectUser> ProjectUsers { get; set; }

        public Project()
        {
            ProjectUsers = new TrackableCollection<ProjectUser>();
        }
    }

    /// <summary>
    /// A project that a user is a member of, with the user's role (view VW_PROJECT_FOR_USER)
    /// </summary>
    public class ProjectForUserView : Entity
    {
        /// <summary>Project id</summary>
        public int ProjectId { get; set; }
        /// <summary>User id</summary>
        public int UserId { get; set; }
        /// <summary>Project role id</summary>
        public int ProjectRoleId { get; set; }
        /// <summary>Project role name</summary>
        public string ProjectRoleName { get; set; }
        /// <summary>Project group id</summary>
        public int ProjectGroupId { get; set; }
        /// <summary>Project group name</summary>
        public string ProjectGroupName { get; set; }
        /// <summary>Project template id</summary>
        public int ProjectTemplateId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Description</summary>
        public string Description { get; set; }
        /// <summary>Website</summary>
        public string Website { get; set; }
        /// <summary>Creation date</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>Is active</summary>
        public bool IsActive { get; set; }
        /// <summary>Working hours</summary>
        public int WorkingHours { get; set; }
        /// <summary>Working days</summary>
        public int WorkingDays { get; set; }
        /// <summary>Non working hours</summary>
        public int NonWorkingHours { get; set; }
        /// <summary>Start date</summary>
        public DateTime? StartDate { get; set; }
        /// <summary>End date</summary>
        public DateTime? EndDate { get; set; }
        /// <summary>Percent complete</summary>
        public int PercentComplete { get; set; }
    }

    /// <summary>
    /// The membership of a user in a project, with the user's project role (TST_PROJECT_USER)
    /// </summary>
    public class ProjectUser : Entity
    {
        /// <summary>Project id</summary>
        public int ProjectId { get; set; }
        /// <summary>User id</summary>
        public int UserId { get; set; }
        /// <summary>Project role id</summary>
        public int ProjectRoleId { get; set; }

        /// <summary>The project</summary>
        public Project Project { get; set; }

        /// <summary>The user</summary>
        public User User { get; set; }

        /// <summary>The project role</summary>
        public ProjectRole Role { get; set; }
    }

    /// <summary>
    /// A member of a project with the user's details and role (view VW_PROJECT_USER)
    /// </summary>
    public class ProjectUserView : Entity
    {
        /// <summary>Project id</summary>
        public int ProjectId { get; set; }
        /// <summary>Project name</summary>
        public string ProjectName { get; set; }
        /// <summary>User id</summary>
        public int UserId { get; set; }
        /// <summary>User name</summary>
        public string UserName { get; set; }
        /// <summary>First name</summary>
        public string FirstName { get; set; }
        /// <summary>Last name</summary>
        public string LastName { get; set; }
        /// <summary>Middle initial</summary>
        public string MiddleInitial { get; set; }
        /// <summary>Full name</summary>
        public string FullName { get; set; }
        /// <summary>Email address</summary>
        public string EmailAddress { get; set; }
        /// <summary>Department</summary>
        public string Department { get; set; }
        /// <summary>Is admin</summary>
        public bool IsAdmin { get; set; }
        /// <summary>Is active</summary>
        public bool IsActive { get; set; }
        /// <summary>Project role id</summary>
        public int ProjectRoleId { get; set; }
        /// <summary>Project role name</summary>
        public string ProjectRoleName { get; set; }
    }

    /// <summary>
    /// A project role (TST_PROJECT_ROLE)
    /// </summary>
    public class ProjectRole : Entity
    {
        /// <summary>
        /// The built-in project roles, with the ids of the first commit's Project class
        /// (ProjectRoleProjectOwner = 1 ... ProjectRoleIncidentUser = 6)
        /// </summary>
        public enum RoleEnum
        {
            ProjectOwner = 1,
            Administrator = 1,
            Manager = 2,
            Developer = 3,
            Tester = 4,
            Observer = 5,
            IncidentUser = 6
        }

        /// <summary>Project role id</summary>
        public int ProjectRoleId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Description</summary>
        public string Description { get; set; }
        /// <summary>Is active</summary>
        public bool IsActive { get; set; }
        /// <summary>Is admin</summary>
        public bool IsAdmin { get; set; }
        /// <summary>Is discussions add</summary>
        public bool IsDiscussionsAdd { get; set; }
        /// <summary>Is source code view</summary>
        public bool IsSourceCodeView { get; set; }
        /// <summary>Is source code edit</summary>
        public bool IsSourceCodeEdit { get; set; }

        /// <summary>The permissions of the role, by artifact type</summary>
        public TrackableCollection<ProjectRolePermission> RolePermissions { get; set; }

        public ProjectRole()
        {
            RolePermissions = new TrackableCollection<ProjectRolePermission>();
        }
    }

    /// <summary>
    /// A permission that a project role has on a type of artifact (TST_PROJECT_ROLE_PERMISSION)
    /// </summary>
    public class ProjectRolePermission : Entity
    {
        /// <summary>Project role id</summary>
        public int ProjectRoleId { get; set; }
        /// <summary>Artifact type id</summary>
        public int ArtifactTypeId { get; set; }
        /// <summary>Permission id</summary>
        public int PermissionId { get; set; }
    }

    /// <summary>
    /// Looks up the permissions of project roles
    /// </summary>
    public static class ProjectRolePermissionExtensions
    {
        /// <summary>
        /// Finds the permission that a project role has on a type of artifact
        /// </summary>
        /// <param name="rolePermissions">The permissions of the roles</param>
        /// <param name="projectRoleId">The id of the project role</param>
        /// <param name="artifactTypeId">The id of the artifact type</param>
        /// <param name="permissionId">The id of the permission (Create = 1, Modify = 2, Delete = 3, View = 4)</param>
        /// <returns>The permission, null if the role does not have it</returns>
        public static ProjectRolePermission FindByProjectRoleIdArtifactTypeIdPermissionId(this List<ProjectRolePermission> rolePermissions, int projectRoleId, int artifactTypeId, int permissionId)
        {
            if (rolePermissions == null)
            {
                return null;
            }
            return rolePermissions.Find(p => p.ProjectRoleId == projectRoleId && p.ArtifactTypeId == artifactTypeId && p.PermissionId == permissionId);
        }
    }

    /// <summary>
    /// A project template: the workflows, custom properties and lists that projects share (TST_PROJECT_TEMPLATE)
    /// </summary>
    public class ProjectTemplate : Entity
    {
        /// <summary>Project template id</summary>
        public int ProjectTemplateId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Description</summary>
        public string Description { get; set; }
        /// <summary>Is active</summary>
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// The template of a project, as the services read it to find the project's template id (the same row of TST_PROJECT_TEMPLATE)
    /// </summary>
    public class ProjectView : ProjectTemplate
    {
    }

    /// <summary>
    /// A project template, as the template manager returns it (the same row of TST_PROJECT_TEMPLATE)
    /// </summary>
    public class Template : ProjectView
    {
    }
}
