namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a custom Task status
    /// </summary>
    public class RemoteTaskStatus
    {
        /// <summary>
        /// The id of the status. Do not specify on create operations
        /// </summary>
        public int TaskStatusId;

        /// <summary>
        /// The name of the status
        /// </summary>
        public string Name;

        /// <summary>
        /// Is the status active
        /// </summary>
        public bool Active;

        /// <summary>
        /// Its position relative to the others. Do not specify on create operations
        /// </summary>
        public int Position;
    }
}
