using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents the mapping of an internal id to the key of an external system
    /// </summary>
    public class RemoteDataMapping
    {
        /// <summary>
        /// The id of the project (null for mappings that are not project specific)
        /// </summary>
        public int? ProjectId;

        /// <summary>
        /// The internal id
        /// </summary>
        public int InternalId;

        /// <summary>
        /// The key in the external system
        /// </summary>
        public string ExternalKey;
    }
}
