using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a name/value setting of the system
    /// </summary>
    public class RemoteSetting
    {
        /// <summary>
        /// The name of the setting
        /// </summary>
        public string Name;

        /// <summary>
        /// The value of the setting
        /// </summary>
        public string Value;
    }
}
