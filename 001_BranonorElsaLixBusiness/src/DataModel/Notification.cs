using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// The subscription of a user to the changes of an artifact (TST_NOTIFICATION_USER_SUBSCRIPTION)
    /// </summary>
    public class NotificationUserSubscription : Entity
    {
        public int UserId { get; set; }
        public int ArtifactTypeId { get; set; }
        public int ArtifactId { get; set; }

        /// <summary>The subscribed user</summary>
        public User User { get; set; }
    }

    /// <summary>
    /// A subscription of a user with the artifact's name, description and project (view VW_NOTIFICATION_USER_SUBSCRIPTION)
    /// </summary>
    public class NotificationUserSubscriptionView : Entity
    {
        public int UserId { get; set; }
        public int ArtifactTypeId { get; set; }
        public string ArtifactTypeName { get; set; }
        public int ArtifactId { get; set; }
        public string ArtifactName { get; set; }
        public string ArtifactDescription { get; set; }
        public DateTime? LastUpdateDate { get; set; }
        public int ProjectId { get; set; }
        public string ProjectName { get; set; }
    }
}
