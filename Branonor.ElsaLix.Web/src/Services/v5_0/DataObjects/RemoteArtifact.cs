using Branonor.ElsaLix.Web.Services.Utils;
using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents an artifact in the system.
    /// </summary>
    public class RemoteArtifact
    {
        /// <summary>
        /// The parent project (if applicable for the artifact)
        /// </summary>
        /// <remarks>
        /// Should be omitted for global LOOKUP and GLOBAL USER artifacts
        /// </remarks>
        public Nullable<int> ProjectId;

        /// <summary>
        /// The type of the artifact. Read-only
        /// </summary>
        [ReadOnly]
        public int ArtifactTypeId;

        /// <summary>
        /// Used to detect collisions when updating
        /// </summary>
        public DateTime ConcurrencyDate;

        /// <summary>
        /// Holds any custom property values for the artifact.
        /// </summary>
        /// <remarks>
        /// Do not specify exact order of items in this list, set the appropriate propertyNumber and allow the system to sort them
        /// </remarks>
        public List<RemoteArtifactCustomProperty> CustomProperties;

        /// <summary>
        /// Holds whether the artifact has any document attachments or not
        /// </summary>
        [ReadOnly]
        public bool IsAttachments = false;
    }
}
