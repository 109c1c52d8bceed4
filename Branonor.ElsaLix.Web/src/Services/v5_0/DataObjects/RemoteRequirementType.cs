namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a custom requirement type
    /// </summary>
    public class RemoteRequirementType
    {
        /// <summary>
        /// The id of the type. Do not specify on create operations
        /// </summary>
        public int RequirementTypeId;

        /// <summary>
        /// The name of the type
        /// </summary>
        public string Name;

        /// <summary>
        /// The id of the workflow. Do not specify on create operation
        /// </summary>
        public int? WorkflowId;

        /// <summary>
        /// Is the status active
        /// </summary>
        public bool Active;
    }
}
