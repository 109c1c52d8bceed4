using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// A user account (TST_USER): the login and its state. The person's details are in the profile.
    /// </summary>
    /// <remarks>
    /// Password holds the hash of the password as the first commit's User class made it:
    /// FormsAuthentication.HashPasswordForStoringInConfigFile(password, "md5"), i.e. the MD5 of the
    /// password's UTF-8 bytes as upper-case hex (no salt). LDAP-managed accounts have an LdapDn and no password.
    /// </remarks>
    public class User : Entity
    {
        /// <summary>User id</summary>
        public int UserId { get; set; }
        /// <summary>User name</summary>
        public string UserName { get; set; }
        /// <summary>Password</summary>
        public string Password { get; set; }
        /// <summary>Password question</summary>
        public string PasswordQuestion { get; set; }
        /// <summary>Password answer</summary>
        public string PasswordAnswer { get; set; }
        /// <summary>Email address</summary>
        public string EmailAddress { get; set; }
        /// <summary>Ldap dn</summary>
        public string LdapDn { get; set; }
        /// <summary>Rss token</summary>
        public string RssToken { get; set; }
        /// <summary>Is active</summary>
        public bool IsActive { get; set; }
        /// <summary>Is approved</summary>
        public bool IsApproved { get; set; }
        /// <summary>Is locked</summary>
        public bool IsLocked { get; set; }
        /// <summary>Creation date</summary>
        public DateTime CreationDate { get; set; }
        /// <summary>Last login date</summary>
        public DateTime? LastLoginDate { get; set; }
        /// <summary>Last password changed date</summary>
        public DateTime? LastPasswordChangedDate { get; set; }
        /// <summary>Last lockout date</summary>
        public DateTime? LastLockoutDate { get; set; }
        /// <summary>Failed password attempt count</summary>
        public int FailedPasswordAttemptCount { get; set; }
        public DateTime? LastActivityDate { get; set; }

        /// <summary>The person's details</summary>
        public UserProfile Profile { get; set; }

        /// <summary>The full name of the user (from the profile; the login name if there is none)</summary>
        public string FullName
        {
            get
            {
                if (Profile != null && !String.IsNullOrEmpty(Profile.FullName))
                {
                    return Profile.FullName;
                }
                return UserName;
            }
        }
    }

    /// <summary>
    /// The details of the person behind a user account (TST_USER_PROFILE, one row per user)
    /// </summary>
    /// <remarks>UnreadMessages is not stored: it is the count of the user's unread messages, filled in when read</remarks>
    public class UserProfile : Entity
    {
        /// <summary>User id</summary>
        public int UserId { get; set; }
        /// <summary>First name</summary>
        public string FirstName { get; set; }
        /// <summary>Last name</summary>
        public string LastName { get; set; }
        /// <summary>Middle initial</summary>
        public string MiddleInitial { get; set; }
        /// <summary>Department</summary>
        public string Department { get; set; }
        /// <summary>Is admin</summary>
        public bool IsAdmin { get; set; }
        /// <summary>Is email enabled</summary>
        public bool IsEmailEnabled { get; set; }
        /// <summary>Last opened project id</summary>
        public int? LastOpenedProjectId { get; set; }
        /// <summary>Last update date</summary>
        public DateTime LastUpdateDate { get; set; }

        /// <summary>The number of unread messages of the user</summary>
        public int UnreadMessages { get; set; }

        /// <summary>The full name: first name, middle initial, last name</summary>
        public string FullName
        {
            get
            {
                string fullName = FirstName;
                if (!String.IsNullOrEmpty(MiddleInitial))
                {
                    fullName += " " + MiddleInitial;
                }
                if (!String.IsNullOrEmpty(LastName))
                {
                    fullName += " " + LastName;
                }
                return (fullName == null) ? null : fullName.Trim();
            }
        }
    }
}
