using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Defines a project role and its properties.
    /// </summary>
    /// <remarks>
    /// Artifact Type Id: 3
    /// </remarks>
    public class RemoteProjectRole
    {
        /// <summary>
        /// The id of the project role. DO NOT specify on create operations
        /// </summary>
        public Nullable<int> ProjectRoleId;

        /// <summary>
        /// The name of the project role, required. Editable.
        /// </summary>
        public string Name;

        /// <summary>
        /// The description of the project role. Editable.
        /// </summary>
        public string Description;

        /// <summary>
        /// Is the role active or not? Editable.
        /// </summary>
        public bool Active;

        /// <summary>
        /// Does the role grant administrative access to the project? Editable.
        /// </summary>
        public bool Admin;

        /// <summary>
        /// Does the role grant permission to add discussion entries? Editable.
        /// </summary>
        public bool DiscussionsAdd;

        /// <summary>
        /// Does the role grant permission to view source code changesets? Editable.
        /// </summary>
        public bool SourceCodeView;

        /// <summary>
        /// The list of role permissions, indexed by artifact type.
        /// </summary>
        public List<RemoteRolePermission> Permissions;
    }
}
