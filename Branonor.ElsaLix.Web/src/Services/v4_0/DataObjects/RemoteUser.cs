using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a user in the system
    /// </summary>
    public class RemoteUser
    {
        /// <summary>
        /// The id of the user (null when creating a new one)
        /// </summary>
        public int? UserId;

        /// <summary>
        /// The first name of the user
        /// </summary>
        public string FirstName;

        /// <summary>
        /// The last name of the user
        /// </summary>
        public string LastName;

        /// <summary>
        /// The middle initial of the user
        /// </summary>
        public string MiddleInitial;

        /// <summary>
        /// The login of the user
        /// </summary>
        public string UserName;

        /// <summary>
        /// The LDAP distinguished name of the user (for LDAP-managed users)
        /// </summary>
        public string LdapDn;

        /// <summary>
        /// The email address of the user
        /// </summary>
        public string EmailAddress;

        /// <summary>
        /// Is the user a system administrator
        /// </summary>
        public bool Admin;

        /// <summary>
        /// Is the user active
        /// </summary>
        public bool Active;

        /// <summary>
        /// The department of the user
        /// </summary>
        public string Department;

        /// <summary>
        /// Has the user been approved
        /// </summary>
        public bool Approved;

        /// <summary>
        /// The RSS token of the user
        /// </summary>
        public string RssToken;
    }
}
