using System.Web;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Grants one permission on one artifact type to one project role, all by id.
    /// </summary>
    public class RemoteRolePermission
    {
        /// <summary>
        /// The id of the artifact type
        /// </summary>
        public int ArtifactTypeId;
        /// <summary>
        /// The id of the permission
        /// </summary>
        public int PermissionId;
        /// <summary>
        /// The id of the project role
        /// </summary>
        public int ProjectRoleId;
    }
}
