using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a project role
    /// </summary>
    public class RemoteProjectRole
    {
        /// <summary>
        /// The id of the role (null when creating a new one)
        /// </summary>
        public int? ProjectRoleId;

        /// <summary>
        /// The name of the role
        /// </summary>
        public string Name;

        /// <summary>
        /// The description of the role
        /// </summary>
        public string Description;

        /// <summary>
        /// Is the role active
        /// </summary>
        public bool Active;

        /// <summary>
        /// Is this a project administrator role
        /// </summary>
        public bool Admin;

        /// <summary>
        /// Can the role add documents
        /// </summary>
        public bool DocumentsAdd;

        /// <summary>
        /// Can the role edit documents
        /// </summary>
        public bool DocumentsEdit;

        /// <summary>
        /// Can the role delete documents
        /// </summary>
        public bool DocumentsDelete;

        /// <summary>
        /// Can the role add comments
        /// </summary>
        public bool DiscussionsAdd;

        /// <summary>
        /// Can the role view source code
        /// </summary>
        public bool SourceCodeView;
    }
}
