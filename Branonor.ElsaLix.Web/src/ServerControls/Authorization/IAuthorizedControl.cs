using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.ServerControls.Authorization
{
    /// <summary>
    /// Implemented by controls that are only displayed when the user has the required permission
    /// </summary>
    public interface IAuthorizedControl
    {
        /// <summary>
        /// Together with Authorized_Permission, this names the permission a user needs for the
        /// control to show.
        /// </summary>
        Artifact.ArtifactTypeEnum Authorized_ArtifactType
        {
            get;
            set;
        }

        Project.PermissionEnum Authorized_Permission
        {
            get;
            set;
        }
    }
}
