namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a product/project component in the system
    /// </summary>
    /// <remarks>
    /// Defined as having a artifact-type of 1
    /// </remarks>
    public class RemoteComponent
    {
        /// <summary>
        /// The id of the component
        /// </summary>
        /// <remarks>
        /// Null for create operations
        /// </remarks>
        public int? ComponentId;

        /// <summary>
        /// The id of the project the component belongs to
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// The name of the component
        /// </summary>
        public string Name;

        /// <summary>
        /// Has the component been deleted?
        /// </summary>
        public bool IsDeleted;

        /// <summary>
        /// Is the component active?
        /// </summary>
        public bool IsActive = true;
    }
}
