using System;
using System.Configuration;

namespace Branonor.ElsaLix.Common
{
    /// <summary>
    /// The application-wide settings that the administrators change from the web pages, persisted in
    /// the database (table TST_GLOBAL_SETTING); see <see cref="DatabaseSettingsBase"/>
    /// </summary>
    public sealed class ConfigurationSettings : DatabaseSettingsBase
    {
        private static readonly ConfigurationSettings defaultInstance = new ConfigurationSettings();

        /// <summary>
        /// The settings of the application
        /// </summary>
        public static ConfigurationSettings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>The revision of the database schema that is installed</summary>
        [DefaultSettingValue("0")]
        public int Database_Revision
        {
            get { return (int)this["Database_Revision"]; }
            set { this["Database_Revision"] = value; }
        }

        /// <summary>The name of the licensed product (the product type)</summary>
        [DefaultSettingValue("ElsaLix")]
        public string License_ProductType
        {
            get { return (string)this["License_ProductType"]; }
            set { this["License_ProductType"] = value; }
        }

        /// <summary>The organization the licence was issued to</summary>
        [DefaultSettingValue("")]
        public string License_Organization
        {
            get { return (string)this["License_Organization"]; }
            set { this["License_Organization"] = value; }
        }

        /// <summary>The licence key entered by the administrator</summary>
        [DefaultSettingValue("")]
        public string License_LicenseKey
        {
            get { return (string)this["License_LicenseKey"]; }
            set { this["License_LicenseKey"] = value; }
        }

        /// <summary>The message shown to everyone on the login page (empty for none)</summary>
        [DefaultSettingValue("")]
        public string General_AdminMessage
        {
            get { return (string)this["General_AdminMessage"]; }
            set { this["General_AdminMessage"] = value; }
        }

        /// <summary>The notice shown on the login page (empty for none)</summary>
        [DefaultSettingValue("")]
        public string General_LoginNotice
        {
            get { return (string)this["General_LoginNotice"]; }
            set { this["General_LoginNotice"] = value; }
        }

        /// <summary>The address of the web site, used in the links that notifications contain</summary>
        [DefaultSettingValue("")]
        public string General_WebServerUrl
        {
            get { return (string)this["General_WebServerUrl"]; }
            set { this["General_WebServerUrl"] = value; }
        }

        /// <summary>The folder where attachments are stored (empty for the Attachments folder in the application's data folder)</summary>
        [DefaultSettingValue("")]
        public string General_AttachmentFolder
        {
            get { return (string)this["General_AttachmentFolder"]; }
            set { this["General_AttachmentFolder"] = value; }
        }

        /// <summary>
        /// The folder of the local git repository the source code pages read ({ProjectId} in it stands for the id of
        /// the project, for a repository per project); empty when no repository is set
        /// </summary>
        [DefaultSettingValue("")]
        public string SourceCode_RepositoryPath
        {
            get { return (string)this["SourceCode_RepositoryPath"]; }
            set { this["SourceCode_RepositoryPath"] = value; }
        }

        /// <summary>The folder holding the DataSet schema (*.xsd) files (empty for the application's binaries folder)</summary>
        [DefaultSettingValue("")]
        public string General_DataSetSchemasFolder
        {
            get { return (string)this["General_DataSetSchemasFolder"]; }
            set { this["General_DataSetSchemasFolder"] = value; }
        }

        /// <summary>Are artifact descriptions edited as rich text (Y/N)</summary>
        [DefaultSettingValue("Y")]
        public string General_RichTextArtifactDesc
        {
            get { return (string)this["General_RichTextArtifactDesc"]; }
            set { this["General_RichTextArtifactDesc"] = value; }
        }

        /// <summary>Are test steps edited as rich text (Y/N)</summary>
        [DefaultSettingValue("Y")]
        public string General_RichTextTestSteps
        {
            get { return (string)this["General_RichTextTestSteps"]; }
            set { this["General_RichTextTestSteps"] = value; }
        }

        /// <summary>Is the build shown during test execution</summary>
        [DefaultSettingValue("True")]
        public bool General_DisplayBuild
        {
            get { return (bool)this["General_DisplayBuild"]; }
            set { this["General_DisplayBuild"] = value; }
        }

        /// <summary>Can people register a new account from the login page</summary>
        [DefaultSettingValue("False")]
        public bool Membership_AllowUserRegistration
        {
            get { return (bool)this["Membership_AllowUserRegistration"]; }
            set { this["Membership_AllowUserRegistration"] = value; }
        }

        /// <summary>Has anyone logged in yet</summary>
        [DefaultSettingValue("False")]
        public bool Membership_SomeoneHasLoggedInOnce
        {
            get { return (bool)this["Membership_SomeoneHasLoggedInOnce"]; }
            set { this["Membership_SomeoneHasLoggedInOnce"] = value; }
        }

        /// <summary>For how many days the instant messages are kept</summary>
        [DefaultSettingValue("7")]
        public int Message_RetentionPeriod
        {
            get { return (int)this["Message_RetentionPeriod"]; }
            set { this["Message_RetentionPeriod"] = value; }
        }

        /// <summary>When (UTC) the old instant messages were last purged</summary>
        [DefaultSettingValue("2000-01-01T00:00:00.0000000Z")]
        public DateTime Message_LastPurgeAttempt
        {
            get { return (DateTime)this["Message_LastPurgeAttempt"]; }
            set { this["Message_LastPurgeAttempt"] = value; }
        }

        /// <summary>Does passing a test case unassign it from its owner</summary>
        [DefaultSettingValue("False")]
        public bool Testing_PassingTestCaseUnassigns
        {
            get { return (bool)this["Testing_PassingTestCaseUnassigns"]; }
            set { this["Testing_PassingTestCaseUnassigns"] = value; }
        }

        /// <summary>Does completing a test set unassign it from its owner</summary>
        [DefaultSettingValue("False")]
        public bool Testing_CompletingTestSetUnassigns
        {
            get { return (bool)this["Testing_CompletingTestSetUnassigns"]; }
            set { this["Testing_CompletingTestSetUnassigns"] = value; }
        }

        /// <summary>Is a first test step created with each new test case</summary>
        [DefaultSettingValue("False")]
        public bool Testing_CreateDefaultTestStep
        {
            get { return (bool)this["Testing_CreateDefaultTestStep"]; }
            set { this["Testing_CreateDefaultTestStep"] = value; }
        }

        /// <summary>Is the WorX test execution add-on enabled</summary>
        [DefaultSettingValue("False")]
        public bool WorX_Enabled
        {
            get { return (bool)this["WorX_Enabled"]; }
            set { this["WorX_Enabled"] = value; }
        }

        /// <summary>The host name of the mail (SMTP) server</summary>
        [DefaultSettingValue("")]
        public string EmailSettings_MailServer
        {
            get { return (string)this["EmailSettings_MailServer"]; }
            set { this["EmailSettings_MailServer"] = value; }
        }

        /// <summary>The port of the mail (SMTP) server</summary>
        [DefaultSettingValue("25")]
        public string EmailSettings_MailServerPort
        {
            get { return (string)this["EmailSettings_MailServerPort"]; }
            set { this["EmailSettings_MailServerPort"] = value; }
        }

        /// <summary>The user name for the mail server (empty for none)</summary>
        [DefaultSettingValue("")]
        public string EmailSettings_SmtpUser
        {
            get { return (string)this["EmailSettings_SmtpUser"]; }
            set { this["EmailSettings_SmtpUser"] = value; }
        }

        /// <summary>The password for the mail server</summary>
        [DefaultSettingValue("")]
        public string EmailSettings_SmtpPassword
        {
            get { return (string)this["EmailSettings_SmtpPassword"]; }
            set { this["EmailSettings_SmtpPassword"] = value; }
        }

        /// <summary>The address notifications are sent from</summary>
        [DefaultSettingValue("")]
        public string EmailSettings_FromAddress
        {
            get { return (string)this["EmailSettings_FromAddress"]; }
            set { this["EmailSettings_FromAddress"] = value; }
        }

        /// <summary>The reply-to address of notifications</summary>
        [DefaultSettingValue("")]
        public string EmailSettings_ReplyToAddress
        {
            get { return (string)this["EmailSettings_ReplyToAddress"]; }
            set { this["EmailSettings_ReplyToAddress"] = value; }
        }

        /// <summary>Can each user turn his notifications on and off</summary>
        [DefaultSettingValue("True")]
        public bool EmailSettings_AllowUserControl
        {
            get { return (bool)this["EmailSettings_AllowUserControl"]; }
            set { this["EmailSettings_AllowUserControl"] = value; }
        }

        /// <summary>The host (and port) of the LDAP server</summary>
        [DefaultSettingValue("")]
        public string Ldap_Host
        {
            get { return (string)this["Ldap_Host"]; }
            set { this["Ldap_Host"] = value; }
        }

        /// <summary>The base DN of the LDAP searches</summary>
        [DefaultSettingValue("")]
        public string Ldap_BaseDn
        {
            get { return (string)this["Ldap_BaseDn"]; }
            set { this["Ldap_BaseDn"] = value; }
        }

        /// <summary>The DN used to bind to the LDAP server</summary>
        [DefaultSettingValue("")]
        public string Ldap_BindDn
        {
            get { return (string)this["Ldap_BindDn"]; }
            set { this["Ldap_BindDn"] = value; }
        }

        /// <summary>The password used to bind to the LDAP server</summary>
        [DefaultSettingValue("")]
        public string Ldap_BindPassword
        {
            get { return (string)this["Ldap_BindPassword"]; }
            set { this["Ldap_BindPassword"] = value; }
        }

        /// <summary>The LDAP attribute holding the login</summary>
        [DefaultSettingValue("")]
        public string Ldap_Login
        {
            get { return (string)this["Ldap_Login"]; }
            set { this["Ldap_Login"] = value; }
        }

        /// <summary>The LDAP attribute holding the first name</summary>
        [DefaultSettingValue("")]
        public string Ldap_FirstName
        {
            get { return (string)this["Ldap_FirstName"]; }
            set { this["Ldap_FirstName"] = value; }
        }

        /// <summary>The LDAP attribute holding the last name</summary>
        [DefaultSettingValue("")]
        public string Ldap_LastName
        {
            get { return (string)this["Ldap_LastName"]; }
            set { this["Ldap_LastName"] = value; }
        }

        /// <summary>The LDAP attribute holding the middle initial</summary>
        [DefaultSettingValue("")]
        public string Ldap_MiddleInitial
        {
            get { return (string)this["Ldap_MiddleInitial"]; }
            set { this["Ldap_MiddleInitial"] = value; }
        }

        /// <summary>The LDAP attribute holding the email address</summary>
        [DefaultSettingValue("")]
        public string Ldap_EmailAddress
        {
            get { return (string)this["Ldap_EmailAddress"]; }
            set { this["Ldap_EmailAddress"] = value; }
        }
    }
}
