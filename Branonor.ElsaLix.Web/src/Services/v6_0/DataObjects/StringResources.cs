using System;

namespace Branonor.ElsaLix.Web.Services.v6_0.DataObjects
{
    /// <summary>
    /// The names of the fault types that the v6.0 services return (the type of <see cref="ServiceFaultMessage"/>)
    /// </summary>
    public static class StringResources
    {
        /// <summary>The call was made without valid credentials</summary>
        public const string SessionNotAuthenticated = "SessionNotAuthenticated";
        /// <summary>The user lacks the permission the call needs</summary>
        public const string AuthorizationViolation = "AuthorizationViolation";
        /// <summary>The user is not a member of the project</summary>
        public const string NotConnectedToProject = "NotConnectedToProject";
        /// <summary>A required argument was not passed</summary>
        public const string ArgumentMissing = "ArgumentMissing";
        /// <summary>The primary key of the data object was not given where it is needed</summary>
        public const string DataObjectPrimaryKeyNull = "DataObjectPrimaryKeyNull";
        /// <summary>The user could not be deleted</summary>
        public const string DeleteUserFailed = "DeleteUserFailed";
    }
}
