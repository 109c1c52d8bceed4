using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a user that is a member of a project
    /// </summary>
    public class RemoteProjectUser : RemoteUser
    {
        /// <summary>
        /// The id of the project
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// The role of the user in the project
        /// </summary>
        public int ProjectRoleId;

        /// <summary>
        /// The name of the role of the user in the project
        /// </summary>
        public string ProjectRoleName;
    }
}
