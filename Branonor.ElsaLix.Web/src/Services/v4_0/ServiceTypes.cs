using System;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v4_0
{
    /// <summary>
    /// The fault type names that the v4.0 web methods raise
    /// </summary>
    public static class ServiceErrorMessage
    {
        public const string SessionNotAuthenticated = "SessionNotAuthenticated";
        public const string NotConnectedToProject = "NotConnectedToProject";
        public const string AuthorizationViolation = "AuthorizationViolation";
        public const string DataObjectPrimaryKeyNotNull = "DataObjectPrimaryKeyNotNull";
        public const string ArgumentMissing = "ArgumentMissing";
    }

    /// <summary>
    /// The permissions that a project role has on a type of artifact (the ids of the project permissions)
    /// </summary>
    public enum CommonPermissionEnum
    {
        Create = Project.PermissionEnum.Create,
        Edit = Project.PermissionEnum.Modify,
        Delete = Project.PermissionEnum.Delete,
        View = Project.PermissionEnum.View
    }
}

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// The types of fault that the v4.0 web methods raise (the fault type is the name)
    /// </summary>
    public enum FaultExceptionTypeEnum
    {
        SessionNotAuthenticated,
        NotConnectedToProject,
        AuthorizationViolation,
        ItemNotBelongToProject,
        ArgumentMissing,
        TestStepNotInTestCase
    }

    /// <summary>
    /// The enumerations of the v4.0 web services
    /// </summary>
    public static class RemoteEnumerations
    {
        /// <summary>
        /// The permissions on a type of artifact in a project or template (the ids of the project permissions)
        /// </summary>
        public enum ProjectAndTemplatePermission
        {
            Create = Project.PermissionEnum.Create,
            Modify = Project.PermissionEnum.Modify,
            Delete = Project.PermissionEnum.Delete,
            BrowseView = Project.PermissionEnum.View
        }
    }

    /// <summary>
    /// Constants of the v4.0 web services
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The event log the web services write their warnings to
        /// </summary>
        public const string APPLICATION_EVENT_LOG_CATEGORY = EventLogNames.Application;
    }
}

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects.ScheduleApi
{
    /// <summary>
    /// The types of fault that the v4.0 custom property web methods raise (the fault type is the name)
    /// </summary>
    public enum ErrorExceptionTypeEnum
    {
        SessionNotAuthenticated,
        NotConnectedToProject,
        AuthorizationViolation,
        DataObjectPrimaryKeyNotNull,
        ArgumentMissing,
        InvalidArgument
    }
}
