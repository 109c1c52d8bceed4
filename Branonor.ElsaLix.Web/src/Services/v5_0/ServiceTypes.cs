using System;

using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// The fault type names that the v5.0 web methods raise
    /// </summary>
    public static class ServiceExceptionTypes
    {
        public const string SessionNotAuthenticated = "SessionNotAuthenticated";
        public const string NotConnectedToProject = "NotConnectedToProject";
        public const string AuthorizationViolation = "AuthorizationViolation";
        public const string ItemNotBelongToProject = "ItemNotBelongToProject";
        public const string DataObjectPrimaryKeyNotNull = "DataObjectPrimaryKeyNotNull";
    }

    /// <summary>
    /// The enumerations of the v5.0 web services
    /// </summary>
    public static class Enums
    {
        /// <summary>
        /// The fault type names that the web methods raise
        /// </summary>
        public static class WebServiceErrorNames
        {
            public const string SessionNotAuthenticated = "SessionNotAuthenticated";
            public const string NotConnectedToProject = "NotConnectedToProject";
            public const string AuthorizationViolation = "AuthorizationViolation";
            public const string ItemNotBelongToProject = "ItemNotBelongToProject";
        }
    }

    /// <summary>
    /// The event log categories the web services write their events to
    /// </summary>
    public static class EventLogEntryCategory
    {
        public const string Application = Common.EventLogNames.Application;
    }

    /// <summary>
    /// The event log groups the notifications of the web services are logged in
    /// </summary>
    public static class EventLogNotificationGroup
    {
        public const string Application = Common.EventLogNames.Application;
    }

    /// <summary>
    /// The permissions that a project role has on a type of artifact (the ids of the project permissions)
    /// </summary>
    public enum ProjectRolePermissionEnum
    {
        Create = Project.PermissionEnum.Create,
        Modify = Project.PermissionEnum.Modify,
        Delete = Project.PermissionEnum.Delete,
        View = Project.PermissionEnum.View
    }
}
