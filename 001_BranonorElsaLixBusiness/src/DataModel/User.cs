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
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string PasswordQuestion { get; set; }
        public string PasswordAnswer { get; set; }
        public string EmailAddress { get; set; }
        public string LdapDn { get; set; }
        public string RssToken { get; set; }
        public bool IsActive { get; set; }
        public bool IsApproved { get; set; }
        public bool IsLocked { get; set; }
        public DateTime CreationDate { get; set; }
        public DateTime? LastLoginDate { get; set; }
        public DateTime? LastPasswordChangedDate { get; set; }
        public DateTime? LastLockoutDate { get; set; }
        public int FailedPasswordAttemptCount { get; set; }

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
        public int UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MiddleInitial { get; set; }
        public string Department { get; set; }
        public bool IsAdmin { get; set; }
        public bool IsEmailEnabled { get; set; }
        public int? LastOpenedProjectId { get; set; }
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
