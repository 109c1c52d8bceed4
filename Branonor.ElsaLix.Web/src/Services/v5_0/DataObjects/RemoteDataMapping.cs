namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a import data mapping
    /// </summary>
    public class RemoteDataMapping
    {
        /// <summary>
        /// The id of the project
        /// </summary>
        public int? ProjectId;

        /// <summary>
        /// The internal id of the object in Spira. Not used during create operations
        /// </summary>
        public int InternalId = -1;

        /// <summary>
        /// The external key of the object sent from the system connected to Spira
        /// </summary>
        public string ExternalKey = "";

        /// <summary>
        /// Is this the primary connection (not used for incident mappings)
        /// </summary>
        public bool Primary = true;
    }
}
