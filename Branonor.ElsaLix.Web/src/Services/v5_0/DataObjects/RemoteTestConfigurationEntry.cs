using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents an entry in a test configuration set
    /// </summary>
    public class RemoteTestConfigurationEntry
    {
        /// <summary>
        /// Holds the id of the configuration set entry
        /// </summary>
        public int TestConfigurationEntryId;
        /// <summary>
        /// Holds all the parameter values that make up the entry (in correct sequence)
        /// </summary>
        public List<RemoteTestConfigurationParameterValue> ParameterValues;
    }
}
