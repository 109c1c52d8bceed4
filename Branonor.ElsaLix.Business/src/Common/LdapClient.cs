using System;
using System.DirectoryServices;

namespace Branonor.ElsaLix.Common
{
    /// <summary>
    /// Connects to the LDAP server the settings name: holds its settings (host, base and bind DNs, the
    /// attributes that carry the user's details) and checks a user's password by binding as that user
    /// </summary>
    public class LdapClient
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Common.LdapClient::";

        /// <summary>The host (host or host:port) of the LDAP server</summary>
        public string LdapHost { get; set; }

        /// <summary>The base DN of the directory</summary>
        public string LdapBaseDn { get; set; }

        /// <summary>The DN used to bind to the server when looking up users</summary>
        public string LdapBindDn { get; set; }

        /// <summary>The password of the bind DN</summary>
        public string LdapBindPassword { get; set; }

        /// <summary>The attribute holding the login</summary>
        public string LdapLogin { get; set; }

        /// <summary>The attribute holding the first name</summary>
        public string LdapFirstName { get; set; }

        /// <summary>The attribute holding the last name</summary>
        public string LdapLastName { get; set; }

        /// <summary>The attribute holding the middle initial</summary>
        public string LdapMiddleInitial { get; set; }

        /// <summary>The attribute holding the email address</summary>
        public string LdapEmailAddress { get; set; }

        /// <summary>
        /// Reads the LDAP settings from the application's settings
        /// </summary>
        public void LoadSettings()
        {
            ConfigurationSettings settings = ConfigurationSettings.Default;
            LdapHost = settings.Ldap_Host;
            LdapBaseDn = settings.Ldap_BaseDn;
            LdapBindDn = settings.Ldap_BindDn;
            LdapBindPassword = settings.Ldap_BindPassword;
            LdapLogin = settings.Ldap_Login;
            LdapFirstName = settings.Ldap_FirstName;
            LdapLastName = settings.Ldap_LastName;
            LdapMiddleInitial = settings.Ldap_MiddleInitial;
            LdapEmailAddress = settings.Ldap_EmailAddress;
        }

        /// <summary>
        /// Stores the LDAP settings in the application's settings
        /// </summary>
        public void SaveSettings()
        {
            ConfigurationSettings settings = ConfigurationSettings.Default;
            settings.Ldap_Host = LdapHost ?? "";
            settings.Ldap_BaseDn = LdapBaseDn ?? "";
            settings.Ldap_BindDn = LdapBindDn ?? "";
            settings.Ldap_BindPassword = LdapBindPassword ?? "";
            settings.Ldap_Login = LdapLogin ?? "";
            settings.Ldap_FirstName = LdapFirstName ?? "";
            settings.Ldap_LastName = LdapLastName ?? "";
            settings.Ldap_MiddleInitial = LdapMiddleInitial ?? "";
            settings.Ldap_EmailAddress = LdapEmailAddress ?? "";
            settings.Save();
        }

        /// <summary>
        /// Checks a user's password by binding to the LDAP server as that user
        /// </summary>
        /// <param name="userDn">The DN of the user</param>
        /// <param name="password">The password</param>
        /// <returns>True when the server accepted the user and password</returns>
        /// <remarks>An empty password is refused without asking the server (LDAP treats it as an anonymous bind)</remarks>
        public bool Authenticate(string userDn, string password)
        {
            const string METHOD_NAME = "Authenticate";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (String.IsNullOrWhiteSpace(LdapHost) || String.IsNullOrWhiteSpace(userDn) || String.IsNullOrEmpty(password))
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                return false;
            }

            bool authenticated = false;
            string path = "LDAP://" + LdapHost.Trim() + (String.IsNullOrWhiteSpace(LdapBaseDn) ? "" : "/" + LdapBaseDn.Trim());
            try
            {
                using (DirectoryEntry entry = new DirectoryEntry(path, userDn, password, AuthenticationTypes.None))
                {
                    //Reading the entry makes the client bind with the user's credentials
                    entry.RefreshCache();
                    authenticated = true;
                }
            }
            catch (Exception exception)
            {
                Logger.LogWarningEvent(CLASS_NAME + METHOD_NAME, "Unable to authenticate '" + userDn + "' against the LDAP server " + LdapHost + ": " + exception.Message);
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return authenticated;
        }
    }
}
