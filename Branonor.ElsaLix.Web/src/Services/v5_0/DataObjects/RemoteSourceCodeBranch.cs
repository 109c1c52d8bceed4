namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a Source-Code branch in the SCM repository
    /// </summary>
    public class RemoteSourceCodeBranch
    {
        /// <summary>
        /// The id of the branch
        /// </summary>
        public string Id;

        /// <summary>
        /// The name of the branch
        /// </summary>
        public string Name;

        /// <summary>
        /// Is it the default branch
        /// </summary>
        public bool IsDefault;
    }
}
