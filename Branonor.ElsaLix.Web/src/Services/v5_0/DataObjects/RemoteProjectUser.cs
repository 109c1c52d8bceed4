namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a user on the system
    /// </summary>
    /// <remarks>
    /// Artifact Type Id: 22
    /// </remarks>
    public class RemoteProjectUser : RemoteUser
    {
        /// <summary>
        /// Holds the ID of the project the user belongs to
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// Holds the id of the project role the user belongs to
        /// </summary>
        public int ProjectRoleId;

        /// <summary>
        /// Holds the name of the project role the user belongs to
        /// </summary>
        public string ProjectRoleName;
    }
}
