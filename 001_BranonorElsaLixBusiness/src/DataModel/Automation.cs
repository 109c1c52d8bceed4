using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// A test automation engine (TST_AUTOMATION_ENGINE), known to the system by its token
    /// </summary>
    public class AutomationEngine : Entity
    {
        public int AutomationEngineId { get; set; }
        public string Name { get; set; }
        public string Token { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// A host that runs automated tests for a project (TST_AUTOMATION_HOST)
    /// </summary>
    public class AutomationHost : Artifact
    {
        public int AutomationHostId { get; set; }
        public int ProjectId { get; set; }
        public string Name { get; set; }
        public string Token { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsAttachments { get; set; }
        public string Tags { get; set; }
        public DateTime LastUpdateDate { get; set; }
        public DateTime ConcurrencyDate { get; set; }
        public DateTime? LastContactDate { get; set; }
    }

    /// <summary>
    /// An automation host as the lists show it (view VW_AUTOMATION_HOST_LIST)
    /// </summary>
    public class AutomationHostView : Entity
    {
        public int AutomationHostId { get; set; }
        public int ProjectId { get; set; }
        public string Name { get; set; }
        public string Token { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsAttachments { get; set; }
        public string Tags { get; set; }
        public DateTime LastUpdateDate { get; set; }
        public DateTime ConcurrencyDate { get; set; }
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
