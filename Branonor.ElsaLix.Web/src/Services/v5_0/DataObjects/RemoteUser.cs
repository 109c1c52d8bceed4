/*
 * Carries a user's account fields: names, login name, LDAP distinguished name, email, department,
 * four status flags and a token.
 */
using System;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    public class RemoteUser
    {
        /// <summary>
        /// Nullable, so an instance can be passed with no user id.
        /// </summary>
        public Nullable<Int32> UserId;
        public String FirstName;
        public String LastName;
        public String MiddleInitial;
        public String UserName;
        public String LdapDn;
        public String EmailAddress;
        public bool Admin;
        public bool Active;
        public String Department;
        public bool Approved;
        public bool Locked;
        public String RssToken;
        public String FullName;
    }
}
