using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a user's subscription to changes of an artifact
    /// </summary>
    public class RemoteArtifactSubscription
    {
        /// <summary>
        /// The id of the subscribed artifact
        /// </summary>
        public int ArtifactId;

        /// <summary>
        /// The type of the subscribed artifact
        /// </summary>
        public int ArtifactTypeId;

        /// <summary>
        /// The name of the subscribed artifact
        /// </summary>
        public string ArtifactName;

        /// <summary>
        /// The description of the subscribed artifact
        /// </summary>
        public string ArtifactDescription;

        /// <summary>
        /// The name of the artifact type
        /// </summary>
        public string ArtifactTypeName;

        /// <summary>
        /// The date the artifact was last updated
        /// </summary>
        public DateTime LastUpdateDate;

        /// <summary>
        /// The id of the project of the artifact
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// The name of the project of the artifact
        /// </summary>
        public string ProjectName;

        /// <summary>
        /// The id of the subscribed user
        /// </summary>
        public int UserId;

        /// <summary>
        /// The full name of the subscribed user
        /// </summary>
        public string UserFullName;
    }
}
