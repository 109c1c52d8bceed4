using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Npgsql;

namespace Branonor.ElsaLix.Common
{
    /// <summary>
    /// Gives access to the application's configuration: the database connection string (from the
    /// web.config/app.config connectionStrings) and the persisted settings (see <see cref="Common.ConfigurationSettings"/>)
    /// </summary>
    public static class Configuration
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Common.Configuration::";

        /// <summary>The name of the connection string of the database in the configuration file</summary>
        private const string CONNECTION_STRING_NAME = "ElsaLixDatabase";

        /// <summary>
        /// One setting as stored in the database (a row of TST_GLOBAL_SETTING)
        /// </summary>
        public class ConfigurationSetting
        {
            /// <summary>The name of the setting</summary>
            public string Name { get; set; }

            /// <summary>The value of the setting, as text</summary>
            public string Value { get; set; }
        }

        /// <summary>
        /// The settings stored in the database
        /// </summary>
        public class ConfigurationSettings : List<ConfigurationSetting>
        {
        }

        /// <summary>
        /// The persisted settings of the application
        /// </summary>
        private static Common.ConfigurationSettings Settings
        {
            get
            {
                return Common.ConfigurationSettings.Default;
            }
        }

        /// <summary>
        /// Returns the connection string of the database (connectionStrings entry 'ElsaLixDatabase')
        /// </summary>
        /// <returns>The connection string</returns>
        /// <exception cref="ConfigurationErrorsException">The configuration file has no such entry</exception>
        public static string GetConnectionStringSetting()
        {
            // Kept once read: on Mono, a non-web process that touches System.Web loses its app.config connection strings
            if (connectionStringSetting == null)
            {
                ConnectionStringSettings connectionString = ConfigurationManager.ConnectionStrings[CONNECTION_STRING_NAME];
                if (connectionString == null || String.IsNullOrWhiteSpace(connectionString.ConnectionString))
                {
                    throw new ConfigurationErrorsException("The configuration file has no connection string named '" + CONNECTION_STRING_NAME + "'.");
                }
                connectionStringSetting = connectionString.ConnectionString;

                //A site started with start.sh's ELSALIX_DATABASE uses that database
                string database = Environment.GetEnvironmentVariable("ELSALIX_DATABASE");
                if (!String.IsNullOrEmpty(database))
                {
                    connectionStringSetting = new NpgsqlConnectionStringBuilder(connectionStringSetting) { Database = database }.ConnectionString;
                }
            }
            return connectionStringSetting;
        }

        private static string connectionStringSetting;

        /// <summary>
        /// Reads all the settings stored in the database
        /// </summary>
        /// <returns>The stored settings</returns>
        internal static ConfigurationSettings ReadStoredSettings()
        {
            ConfigurationSettings settings = new ConfigurationSettings();
            using (NpgsqlConnection connection = new NpgsqlConnection(GetConnectionStringSetting()))
            {
                connection.Open();
                using (NpgsqlCommand command = new NpgsqlCommand("SELECT NAME, VALUE FROM TST_GLOBAL_SETTING", connection))
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ConfigurationSetting setting = new ConfigurationSetting();
                        setting.Name = reader.GetString(0);
                        setting.Value = reader.IsDBNull(1) ? null : reader.GetString(1);
                        settings.Add(setting);
                    }
                }
            }
            return settings;
        }

        /// <summary>
        /// Returns the folder holding the DataSet schema (*.xsd) files
        /// </summary>
        public static string GetDataSetSchemasSetting()
        {
            string folder = Settings.General_DataSetSchemasFolder;
            if (String.IsNullOrWhiteSpace(folder))
            {
                folder = AppDomain.CurrentDomain.RelativeSearchPath;
                if (String.IsNullOrEmpty(folder))
                {
                    folder = AppDomain.CurrentDomain.BaseDirectory;
                }
            }
            return folder;
        }

        /// <summary>
        /// Returns the name of the product type (the licensed product)
        /// </summary>
        public static string GetProductType()
        {
            return Settings.License_ProductType;
        }

        /// <summary>
        /// Stores the name of the product type (the licensed product)
        /// </summary>
        public static void SetProductType(string productType)
        {
            Settings.License_ProductType = productType;
            Settings.Save();
        }

        /// <summary>
        /// Stores the organization the licence was issued to
        /// </summary>
        public static void SetOrganizationSetting(string organization)
        {
            Settings.License_Organization = organization;
            Settings.Save();
        }

        /// <summary>
        /// Stores the licence key
        /// </summary>
        public static void SetLicenseKeySetting(string licenseKey)
        {
            Settings.License_LicenseKey = licenseKey;
            Settings.Save();
        }

        /// <summary>
        /// Returns the address of the web site used in notifications
        /// </summary>
        public static string GetWebServerUrlSetting()
        {
            return Settings.General_WebServerUrl;
        }

        /// <summary>
        /// Stores the address of the web site used in notifications
        /// </summary>
        public static void SetWebServerUrlSetting(string webServerUrl)
        {
            Settings.General_WebServerUrl = webServerUrl;
            Settings.Save();
        }

        /// <summary>
        /// Returns the host name of the mail server
        /// </summary>
        public static string GetMailServerSetting()
        {
            return Settings.EmailSettings_MailServer;
        }

        /// <summary>
        /// Stores the host name of the mail server
        /// </summary>
        public static void SetMailServerSetting(string mailServer)
        {
            Settings.EmailSettings_MailServer = mailServer;
            Settings.Save();
        }

        /// <summary>
        /// Returns the port of the mail server
        /// </summary>
        public static string GetMailServerPortSetting()
        {
            return Settings.EmailSettings_MailServerPort;
        }

        /// <summary>
        /// Stores the port of the mail server
        /// </summary>
        public static void SetMailServerPortSetting(string mailServerPort)
        {
            Settings.EmailSettings_MailServerPort = mailServerPort;
            Settings.Save();
        }

        /// <summary>
        /// Returns the user name for the mail server
        /// </summary>
        public static string GetSmtpUserSetting()
        {
            return Settings.EmailSettings_SmtpUser;
        }

        /// <summary>
        /// Stores the user name for the mail server
        /// </summary>
        public static void SetSmtpUserSetting(string smtpUser)
        {
            Settings.EmailSettings_SmtpUser = smtpUser;
            Settings.Save();
        }

        /// <summary>
        /// Returns the password for the mail server
        /// </summary>
        public static string GetSmtpPasswordSetting()
        {
            return Settings.EmailSettings_SmtpPassword;
        }

        /// <summary>
        /// Stores the password for the mail server
        /// </summary>
        public static void SetSmtpPasswordSetting(string smtpPassword)
        {
            Settings.EmailSettings_SmtpPassword = smtpPassword;
            Settings.Save();
        }

        /// <summary>
        /// Returns the folder where attachments are stored: the one set by the administrator, else the
        /// Attachments folder in the application's data folder
        /// </summary>
        public static string GetAttachmentFolderSetting()
        {
            string folder = Settings.General_AttachmentFolder;
            if (String.IsNullOrWhiteSpace(folder))
            {
                folder = Path.Combine(GlobalFunctions.GetDataFolder(), "Attachments");
            }
            return folder;
        }

        /// <summary>
        /// Stores the folder where attachments are stored
        /// </summary>
        public static void SetAttachmentFolderSetting(string attachmentFolder)
        {
            Settings.General_AttachmentFolder = attachmentFolder;
            Settings.Save();
        }

        /// <summary>
        /// Returns whether artifact descriptions are edited as rich text (Y/N)
        /// </summary>
        public static string GetRichTextArtifactDesc()
        {
            return Settings.General_RichTextArtifactDesc;
        }

        /// <summary>
        /// Stores whether artifact descriptions are edited as rich text (Y/N)
        /// </summary>
        public static void SetRichTextArtifactDesc(string richTextArtifactDesc)
        {
            Settings.General_RichTextArtifactDesc = richTextArtifactDesc;
            Settings.Save();
        }

        /// <summary>
        /// Returns whether test steps are edited as rich text (Y/N)
        /// </summary>
        public static string GetRichTextTestSteps()
        {
            return Settings.General_RichTextTestSteps;
        }

        /// <summary>
        /// Stores whether test steps are edited as rich text (Y/N)
        /// </summary>
        public static void SetRichTextTestSteps(string richTextTestSteps)
        {
            Settings.General_RichTextTestSteps = richTextTestSteps;
            Settings.Save();
        }

        /// <summary>
        /// The address notifications are sent from
        /// </summary>
        public static string NotificationFromAddress
        {
            get
            {
                return Settings.EmailSettings_FromAddress;
            }
        }

        /// <summary>
        /// The reply-to address of notifications
        /// </summary>
        public static string NotificationReplyToAddress
        {
            get
            {
                return Settings.EmailSettings_ReplyToAddress;
            }
        }

        /// <summary>
        /// Can each user turn his notifications on and off
        /// </summary>
        public static bool NotificationAllowUserControl
        {
            get
            {
                return Settings.EmailSettings_AllowUserControl;
            }
        }
    }
}
