using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// A test automation engine (TST_AUTOMATION_ENGINE), known to the system by its token
    /// </summary>
    public class AutomationEngine : Entity
    {
        /// <summary>Automation engine id</summary>
        public int AutomationEngineId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Token</summary>
        public string Token { get; set; }
        /// <summary>Description</summary>
        public string Description { get; set; }
        /// <summary>Is active</summary>
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// A host that runs automated tests for a project (TST_AUTOMATION_HOST)
    /// </summary>
    public class AutomationHost : Artifact
    {
        /// <summary>Automation host id</summary>
        public int AutomationHostId { get; set; }
        /// <summary>Project id</summary>
        public int ProjectId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Token</summary>
        public string Token { get; set; }
        /// <summary>Description</summary>
        public string Description { get; set; }
        /// <summary>Is active</summary>
        public bool IsActive { get; set; }
        /// <summary>Is deleted</summary>
        public bool IsDeleted { get; set; }
        /// <summary>Is attachments</summary>
        public bool IsAttachments { get; set; }
        /// <summary>Tags</summary>
        public string Tags { get; set; }
        /// <summary>Last update date</summary>
        public DateTime LastUpdateDate { get; set; }
        /// <summary>Concurrency date</summary>
        public DateTime ConcurrencyDate { get; set; }
        /// <summary>Last contact date</summary>
        public DateTime? LastContactDate { get; set; }
    }

    /// <summary>
    /// An automation host as the lists show it (view VW_AUTOMATION_HOST_LIST)
    /// </summary>
    public class AutomationHostView : Entity
    {
        /// <summary>Automation host id</summary>
        public int AutomationHostId { get; set; }
        /// <summary>Project id</summary>
        public int ProjectId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Token</summary>
        public string Token { get; set; }
        /// <summary>Description</summary>
        public string Description { get; set; }
        /// <summary>Is active</summary>
        public bool IsActive { get; set; }
        /// <summary>Is deleted</summary>
        public bool IsDeleted { get; set; }
        /// <summary>Is attachments</summary>
        public bool IsAttachments { get; set; }
        /// <summary>Tags</summary>
        public string Tags { get; set; }
        /// <summary>Last update date</summary>
        public DateTime LastUpdateDate { get; set; }
        /// <summary>Concurrency date</summary>
        public DateTime ConcurrencyDate { get; set; }
        /// <summary>Last contact date</summary>
        public DateTime? LastContactDate { get; set; }

        /// <summary>
        /// The host the row shows, as the entity that is changed and saved (the columns of TST_AUTOMATION_HOST), so
        /// that a view a manager returns can be taken where a host is expected
        /// </summary>
        public static implicit operator AutomationHost(AutomationHostView view)
        {
            return ViewConversion.ToEntity<AutomationHost>(view);
        }
    }
}
