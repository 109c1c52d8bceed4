using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a test configuration set
    /// </summary>
    public class RemoteTestConfigurationSet
    {
        /// <summary>
        /// Holds the id of the configuration set
        /// </summary>
        public int TestConfigurationSetId;
        /// <summary>
        /// Contains the is active flag
        /// </summary>
        public bool IsActive;
        /// <summary>
        /// Holds the date the configuration set was created
        /// </summary>
        public DateTime CreationDate;
        /// <summary>
        /// Holds the date the configuration set properties were last updated
        /// </summary>
        public DateTime LastUpdatedDate;
        /// <summary>
        /// Holds the concurrency date of the configuration set
        /// </summary>
        public DateTime ConcurrencyDate;
        /// <summary>
        /// Holds the ID of the project the configuration set belongs to
        /// </summary>
        public int ProjectId;
        /// <summary>
        /// Holds the name of the configuration set
        /// </summary>
        public string Name;
        /// <summary>
        /// Holds the description of the configuration set
        /// </summary>
        public string Description;
        /// <summary>
        /// Holds the list of configuration set entries
        /// </summary>
        public List<RemoteTestConfigurationEntry> Entries;
    }
}
