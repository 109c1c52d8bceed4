using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents an artifact that can have custom properties
    /// </summary>
    public class RemoteArtifact
    {
        /// <summary>
        /// The id of the project the artifact belongs to
        /// </summary>
        public int? ProjectId;

        /// <summary>
        /// The custom property values of the artifact
        /// </summary>
        public List<RemoteArtifactCustomProperty> CustomProperties;
    }
}
