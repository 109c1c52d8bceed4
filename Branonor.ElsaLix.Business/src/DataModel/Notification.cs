using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// The subscription of a user to the changes of an artifact (TST_NOTIFICATION_USER_SUBSCRIPTION)
    /// </summary>
    public class NotificationUserSubscription : Entity
    {
        /// <summary>User id</summary>
        public int UserId { get; set; }
        /// <summary>Artifact type id</summary>
        public int ArtifactTypeId { get; set; }
        /// <summary>Artifact id</summary>
        public int ArtifactId { get; set; }

        /// <summary>The subscribed user</summary>
        public User User { get; set; }
    }

    /// <summary>
    /// A subscription of a user with the artifact's name, description and project (view VW_NOTIFICATION_USER_SUBSCRIPTION)
    /// </summary>
    public class NotificationUserSubscriptionView : Entity
    {
        /// <summary>User id</summary>
        public int UserId { get; set; }
        /// <summary>Artifact type id</summary>
        public int ArtifactTypeId { get; set; }
        /// <summary>Artifact type name</summary>
        public string ArtifactTypeName { get; set; }
        /// <summary>Artifact id</summary>
        public int ArtifactId { get; set; }
        /// <summary>Artifact name</summary>
        public string ArtifactName { get; set; }
        /// <summary>Artifact description</summary>
        public string ArtifactDescription { get; set; }
        /// <summary>Last update date</summary>
        public DateTime? LastUpdateDate { get; set; }
        /// <summary>Project id</summary>
        public int ProjectId { get; set; }
        /// <summary>Project name</summary>
        public string ProjectName { get; set; }
    }
}
