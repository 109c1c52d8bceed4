using System;
using System.Configuration;

namespace Branonor.ElsaLix.Common.Properties
{
    /// <summary>
    /// The settings of the web host (single sign-on header, base URL of the services), persisted in
    /// the database like <see cref="Branonor.ElsaLix.Common.ConfigurationSettings"/>
    /// </summary>
    public sealed class Settings : DatabaseSettingsBase
    {
        private static readonly Settings defaultInstance = new Settings();

        /// <summary>
        /// The settings of the web host
        /// </summary>
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>The HTTP header that carries the user name of a single sign-on (empty when not used)</summary>
        [DefaultSettingValue("")]
        public string SsoHeader
        {
            get { return (string)this["SsoHeader"]; }
            set { this["SsoHeader"] = value; }
        }

        /// <summary>The base URL the services publish in their WSDL (empty for the address of the request)</summary>
        [DefaultSettingValue("")]
        public string WcfBaseUrl
        {
            get { return (string)this["WcfBaseUrl"]; }
            set { this["WcfBaseUrl"] = value; }
        }
    }
}
