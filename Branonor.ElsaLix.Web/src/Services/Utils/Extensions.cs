using System;
using System.Collections.Generic;

using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.Utils
{
    /// <summary>
    /// Helper extensions used by the web services
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Finds the permission that a project role has on a type of artifact in the role-permission list of a session
        /// </summary>
        /// <param name="rolePermissions">The role permissions (null if the session has none)</param>
        /// <param name="projectRoleId">The id of the project role</param>
        /// <param name="artifactTypeId">The id of the artifact type</param>
        /// <param name="permissionId">The id of the permission</param>
        /// <returns>The matching permission, or null if the role lacks it</returns>
        public static ProjectRolePermission FindByProjectRoleIdArtifactTypeIdPermissionId(List<ProjectRolePermission> rolePermissions, int projectRoleId, int artifactTypeId, int permissionId)
        {
            return ProjectRolePermissionExtensions.FindByProjectRoleIdArtifactTypeIdPermissionId(rolePermissions, projectRoleId, artifactTypeId, permissionId);
        }
    }
}
