using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents a project role. Only available for user-defined project rolse
    /// </summary>
    public class RemoteProjectRole
    {
        public int? ProjectRoleId;

        public string Name;

        public string Description;

        public bool Active;

        /// <summary>
        /// Each permission is a plain bool, so any flag a caller omits reads as false.
        /// </summary>
        public bool Admin;

        public bool DocumentsAdd;

        public bool DocumentsEdit;

        public bool DocumentsDelete;

        public bool DiscussionsAdd;

        public bool SourceCodeView;
    }
}
