using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Web;
using System.Web.Security;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.Ajax
{
    /// <summary>
    /// The base of the Ajax services that serve lists and forms to the pages: the logged-in user of the page, the
    /// user's authorization in the project, the user's settings, and the moving of artifact fields to and from the
    /// <see cref="DataItem"/> rows that the client reads and posts
    /// </summary>
    /// <remarks>
    /// The services run under ASP.NET compatibility: the caller is the user logged in to the pages (the forms
    /// authentication cookie and the session of the page)
    /// </remarks>
    public abstract class ListServiceBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.Services.Ajax.ListServiceBase::";

        /// <summary>
        /// The message of a field that the workflow requires and that was left empty
        /// </summary>
        private const string FIELD_REQUIRED_FORMAT = "{0} is required.";

        /// <summary>
        /// The message of a posted field whose text cannot be read as the field's type
        /// </summary>
        private const string FIELD_NOT_VALID_FORMAT = "{0} is not valid.";

        #region Current user

        /// <summary>
        /// The id of the user logged in to the pages, null if the caller is not logged in
        /// </summary>
        /// <remarks>
        /// Read from each request (the host may keep one instance of the service for several calls)
        /// </remarks>
        protected int? CurrentUserId
        {
            get
            {
                return ReadCurrentUserId();
            }
        }

        /// <summary>
        /// Reads the logged-in user: from the session of the page, else from the forms authentication ticket
        /// of the request
        /// </summary>
        private static int? ReadCurrentUserId()
        {
            HttpContext context = HttpContext.Current;
            if (context != null && context.Request.IsAuthenticated)
            {
                if (context.Session != null && context.Session[PageBase.SESSION_USER_ID] is int)
                {
                    return (int)context.Session[PageBase.SESSION_USER_ID];
                }
                return UserIdOf(context.User.Identity.Name);
            }

            //When the request context does not reach the service, the forms ticket is read from the request's cookies
            string cookieValue = null;
            if (context != null && context.Request.Cookies[FormsAuthentication.FormsCookieName] != null)
            {
                cookieValue = context.Request.Cookies[FormsAuthentication.FormsCookieName].Value;
            }
            else if (OperationContext.Current != null && OperationContext.Current.IncomingMessageProperties.ContainsKey(HttpRequestMessageProperty.Name))
            {
                HttpRequestMessageProperty request = (HttpRequestMessageProperty)OperationContext.Current.IncomingMessageProperties[HttpRequestMessageProperty.Name];
                cookieValue = CookieValue(request.Headers["Cookie"], FormsAuthentication.FormsCookieName);
            }
            if (String.IsNullOrEmpty(cookieValue))
            {
                return null;
            }
            FormsAuthenticationTicket ticket;
            try
            {
                ticket = FormsAuthentication.Decrypt(cookieValue);
            }
            catch (Exception exception)
            {
                Logger.LogWarningEvent(CLASS_NAME + "CurrentUserId", exception.Message);
                return null;
            }
            if (ticket == null || ticket.Expired)
            {
                return null;
            }
            return UserIdOf(ticket.Name);
        }

        /// <summary>
        /// The id of the user of a login, null if none
        /// </summary>
        private static int? UserIdOf(string userName)
        {
            if (String.IsNullOrEmpty(userName))
            {
                return null;
            }
            MembershipUser membershipUser = Membership.GetUser(userName, false);
            if (membershipUser != null && membershipUser.ProviderUserKey is int)
            {
                return (int)membershipUser.ProviderUserKey;
            }
            return null;
        }

        /// <summary>
        /// The value of a cookie in a Cookie header, null if not there
        /// </summary>
        private static string CookieValue(string cookieHeader, string name)
        {
            if (String.IsNullOrEmpty(cookieHeader))
            {
                return null;
            }
            foreach (string cookie in cookieHeader.Split(';'))
            {
                int equals = cookie.IndexOf('=');
                if (equals > 0 && cookie.Substring(0, equals).Trim() == name)
                {
                    return cookie.Substring(equals + 1).Trim();
                }
            }
            return null;
        }

        #endregion

        #region Authorization and settings

        /// <summary>
        /// Is the current user authorized to do something in a project
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="permission">The permission needed (None: being a member of the project is enough)</param>
        /// <param name="artifactType">The type of artifact concerned</param>
        /// <returns>The authorization state (Prohibited when not logged in or not a member of the project)</returns>
        protected Project.AuthorizationState IsAuthorized(int projectId, Project.PermissionEnum permission, Artifact.ArtifactTypeEnum artifactType = Artifact.ArtifactTypeEnum.None)
        {
            if (!CurrentUserId.HasValue)
            {
                return Project.AuthorizationState.Prohibited;
            }
            ProjectManager projectManager = new ProjectManager();
            ProjectUserView projectUser = projectManager.RetrieveUserMembershipById(projectId, CurrentUserId.Value);
            if (projectUser == null)
            {
                return Project.AuthorizationState.Prohibited;
            }
            return projectManager.IsAuthorized(projectUser.ProjectRoleId, artifactType, permission);
        }

        /// <summary>
        /// Retrieves a named collection of settings of a user in a project
        /// </summary>
        /// <param name="userId">The user</param>
        /// <param name="projectId">The project</param>
        /// <param name="collectionName">The name of the collection</param>
        /// <returns>The settings, read from the database</returns>
        protected ProjectSettingsCollection GetProjectSettings(int userId, int projectId, string collectionName)
        {
            ProjectSettingsCollection settings = new ProjectSettingsCollection(projectId, userId, collectionName);
            settings.Restore();
            return settings;
        }

        /// <summary>
        /// Retrieves a named collection of settings of a user
        /// </summary>
        /// <param name="userId">The user</param>
        /// <param name="collectionName">The name of the collection</param>
        /// <returns>The settings, read from the database</returns>
        protected UserSettingsCollection GetUserSettings(int userId, string collectionName)
        {
            UserSettingsCollection settings = new UserSettingsCollection(userId, collectionName);
            settings.Restore();
            return settings;
        }

        #endregion

        #region Data items

        /// <summary>
        /// Adds a validation message to a list, unless the list already has the same message for the same field
        /// </summary>
        /// <param name="validationMessages">The list</param>
        /// <param name="validationMessage">The message</param>
        protected void AddUniqueMessage(List<ValidationMessage> validationMessages, ValidationMessage validationMessage)
        {
            if (!validationMessages.Any(m => m.FieldName == validationMessage.FieldName && m.Message == validationMessage.Message))
            {
                validationMessages.Add(validationMessage);
            }
        }

        /// <summary>
        /// Adds to a row the columns of a type of artifact: its standard fields (TST_ARTIFACT_FIELD) and one per custom
        /// property that the template defines for it
        /// </summary>
        /// <param name="artifactType">The type of artifact</param>
        /// <param name="filterList">The filter values to show in the columns (keyed by field name), null if none</param>
        /// <param name="projectId">The project</param>
        /// <param name="projectTemplateId">The template of the project</param>
        /// <param name="userId">The user</param>
        /// <param name="dataItem">The row</param>
        /// <param name="excludedFieldNames">The fields not to add, null if none</param>
        protected void AddDynamicColumns(Artifact.ArtifactTypeEnum artifactType, Hashtable filterList, int projectId, int projectTemplateId, int userId, SortedDataItem dataItem, List<string> excludedFieldNames)
        {
            //The standard fields of the artifact type
            List<ArtifactField> artifactFields = ManagerBase.Query<ArtifactField>(
                "SELECT * FROM TST_ARTIFACT_FIELD WHERE ARTIFACT_TYPE_ID = @ArtifactTypeId AND IS_ACTIVE ORDER BY ARTIFACT_FIELD_ID",
                new { ArtifactTypeId = (int)artifactType });
            foreach (ArtifactField artifactField in artifactFields)
            {
                if (dataItem.Fields.ContainsKey(artifactField.Name) || (excludedFieldNames != null && excludedFieldNames.Contains(artifactField.Name)))
                {
                    continue;
                }
                DataItemField dataItemField = new DataItemField();
                dataItemField.FieldName = artifactField.Name;
                dataItemField.caption = artifactField.Caption;
                dataItemField.AllowDragAndDrop = true;
                dataItemField.FieldType = (Artifact.ArtifactFieldTypeEnum)artifactField.ArtifactFieldTypeId;
                dataItem.Fields.Add(artifactField.Name, dataItemField);
            }

            //Then its custom properties
            CustomPropertyManager customPropertyManager = new CustomPropertyManager();
            List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, artifactType, false, false, false);
            foreach (CustomProperty customProperty in customProperties)
            {
                string fieldName = customProperty.CustomPropertyFieldName;
                if (dataItem.Fields.ContainsKey(fieldName) || (excludedFieldNames != null && excludedFieldNames.Contains(fieldName)))
                {
                    continue;
                }
                DataItemField dataItemField = new DataItemField();
                dataItemField.FieldName = fieldName;
                dataItemField.caption = customProperty.Name;
                dataItemField.AllowDragAndDrop = true;
                dataItemField.FieldType = FieldTypeOf(customProperty);
                if (filterList != null && filterList.ContainsKey(fieldName) && filterList[fieldName] != null)
                {
                    object filterValue = filterList[fieldName];
                    if (filterValue is int)
                    {
                        dataItemField.IntValue = (int)filterValue;
                    }
                    else
                    {
                        dataItemField.TextValue = filterValue.ToString();
                    }
                }
                dataItem.Fields.Add(fieldName, dataItemField);
            }
        }

        /// <summary>
        /// Fills one field of a row with its value from the artifact (a standard field) or from its custom properties
        /// </summary>
        /// <param name="dataItem">The row</param>
        /// <param name="dataItemField">The field</param>
        /// <param name="artifact">The artifact</param>
        /// <param name="customProperties">The custom property definitions</param>
        /// <param name="artifactCustomProperty">The custom property values (null if none)</param>
        /// <param name="editable">Can the user change the field</param>
        protected void PopulateFieldRow(DataItem dataItem, DataItemField dataItemField, Artifact artifact, List<CustomProperty> customProperties, ArtifactCustomProperty artifactCustomProperty, bool editable)
        {
            dataItemField.Editable = editable;
            string fieldName = dataItemField.FieldName;

            CustomProperty customProperty = (customProperties == null) ? null : customProperties.FirstOrDefault(c => c.CustomPropertyFieldName == fieldName);
            if (customProperty != null && artifactCustomProperty != null && artifactCustomProperty.ContainsProperty(fieldName))
            {
                object value = artifactCustomProperty.CustomProperty(customProperty.PropertyNumber);
                string serialized = (value == null) ? null : value.ToString();
                int intValue;
                if (IsIntegerCustomProperty(customProperty) && Int32.TryParse(serialized, NumberStyles.Integer, CultureInfo.InvariantCulture, out intValue))
                {
                    dataItemField.IntValue = intValue;
                }
                else
                {
                    dataItemField.TextValue = serialized;
                }
                return;
            }

            PropertyInfo property = artifact.GetType().GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance);
            if (property == null)
            {
                return;
            }
            object propertyValue = property.GetValue(artifact, null);
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            if (propertyValue == null)
            {
                return;
            }
            if (type == typeof(int))
            {
                dataItemField.IntValue = (int)propertyValue;
            }
            else if (type == typeof(DateTime))
            {
                dataItemField.TextValue = GlobalFunctions.LocalizeDate((DateTime)propertyValue).ToString(CultureInfo.CurrentCulture);
            }
            else if (type == typeof(bool))
            {
                dataItemField.TextValue = ((bool)propertyValue) ? "Y" : "N";
            }
            else
            {
                dataItemField.TextValue = Convert.ToString(propertyValue, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Updates an artifact and its custom properties from the fields of a posted row
        /// </summary>
        /// <param name="validationMessages">Receives the messages of the fields that are not valid</param>
        /// <param name="dataItem">The posted row</param>
        /// <param name="artifact">The artifact to update</param>
        /// <param name="customProperties">The custom property definitions of the artifact's type</param>
        /// <param name="artifactCustomProperty">The custom property values to update</param>
        /// <param name="projectId">The project</param>
        /// <param name="artifactId">The id of the artifact (-1 if new)</param>
        /// <param name="artifactType">The type of the artifact</param>
        /// <param name="standardFieldNames">The standard fields not taken from the row (the caller sets them)</param>
        /// <param name="workflowFields">The workflow states of the standard fields (null if no workflow)</param>
        /// <param name="workflowCustomProperties">The workflow states of the custom properties (null if no workflow)</param>
        protected void UpdateFields(List<ValidationMessage> validationMessages, DataItem dataItem, Artifact artifact, List<CustomProperty> customProperties, ArtifactCustomProperty artifactCustomProperty, int projectId, int artifactId, Artifact.ArtifactTypeEnum artifactType, List<string> standardFieldNames, List<WorkflowField> workflowFields = null, List<WorkflowCustomProperty> workflowCustomProperties = null)
        {
            foreach (KeyValuePair<string, DataItemField> pair in dataItem.Fields)
            {
                DataItemField dataItemField = pair.Value;
                string fieldName = String.IsNullOrEmpty(dataItemField.FieldName) ? pair.Key : dataItemField.FieldName;

                //Custom properties
                CustomProperty customProperty = (customProperties == null) ? null : customProperties.FirstOrDefault(c => c.CustomPropertyFieldName == fieldName);
                if (customProperty != null)
                {
                    if (artifactCustomProperty == null)
                    {
                        continue;
                    }
                    object value;
                    if (IsIntegerCustomProperty(customProperty))
                    {
                        value = dataItemField.IntValue;
                    }
                    else
                    {
                        value = String.IsNullOrWhiteSpace(dataItemField.TextValue) ? null : dataItemField.TextValue.Trim();
                    }
                    bool required = workflowCustomProperties != null && workflowCustomProperties.Any(w => w.CustomPropertyId == customProperty.CustomPropertyId && w.WorkflowFieldStateId == (int)WorkflowField.WorkflowFieldStateEnum.Required);
                    if (required && value == null)
                    {
                        AddUniqueMessage(validationMessages, new ValidationMessage { FieldName = fieldName, Message = String.Format(FIELD_REQUIRED_FORMAT, customProperty.Name) });
                        continue;
                    }
                    artifactCustomProperty.SetCustomProperty(customProperty.PropertyNumber, value);
                    continue;
                }

                //Standard fields, except the ones the caller sets itself
                if (standardFieldNames != null && standardFieldNames.Contains(fieldName))
                {
                    continue;
                }
                PropertyInfo property = artifact.GetType().GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance);
                if (property == null || !property.CanWrite || !Entity.IsSimple(property.PropertyType))
                {
                    continue;
                }
                object newValue;
                if (!TryConvert(dataItemField, property.PropertyType, out newValue))
                {
                    AddUniqueMessage(validationMessages, new ValidationMessage { FieldName = fieldName, Message = String.Format(FIELD_NOT_VALID_FORMAT, fieldName) });
                    continue;
                }
                WorkflowField workflowField = (workflowFields == null) ? null : workflowFields.FirstOrDefault(w => w.Field != null && w.Field.Name == fieldName && w.WorkflowFieldStateId == (int)WorkflowField.WorkflowFieldStateEnum.Required);
                if (workflowField != null && (newValue == null || (newValue is string && String.IsNullOrWhiteSpace((string)newValue))))
                {
                    AddUniqueMessage(validationMessages, new ValidationMessage { FieldName = fieldName, Message = String.Format(FIELD_REQUIRED_FORMAT, workflowField.Field.Caption) });
                    continue;
                }
                if (newValue == null && property.PropertyType.IsValueType && Nullable.GetUnderlyingType(property.PropertyType) == null)
                {
                    //A field that cannot be empty keeps its value
                    continue;
                }
                if (!Object.Equals(property.GetValue(artifact, null), newValue))
                {
                    property.SetValue(artifact, newValue, null);
                }
            }
        }

        /// <summary>
        /// Converts the value of a posted field to the type of the artifact's property
        /// </summary>
        /// <returns>False if the text cannot be read as that type</returns>
        private static bool TryConvert(DataItemField dataItemField, Type propertyType, out object value)
        {
            Type type = Nullable.GetUnderlyingType(propertyType) ?? propertyType;
            string text = String.IsNullOrWhiteSpace(dataItemField.TextValue) ? null : dataItemField.TextValue.Trim();
            value = null;
            if (type == typeof(string))
            {
                if (text != null)
                {
                    value = (dataItemField.FieldType == Artifact.ArtifactFieldTypeEnum.Html) ? GlobalFunctions.HtmlScrubInput(text) : text;
                }
                return true;
            }
            if (type == typeof(int))
            {
                int parsed;
                if (dataItemField.IntValue.HasValue)
                {
                    value = dataItemField.IntValue.Value;
                }
                else if (text != null)
                {
                    if (!Int32.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out parsed))
                    {
                        return false;
                    }
                    value = parsed;
                }
                return true;
            }
            if (text == null)
            {
                return true;
            }
            if (type == typeof(bool))
            {
                value = (text == "Y" || text.Equals("true", StringComparison.OrdinalIgnoreCase));
                return true;
            }
            if (type == typeof(DateTime))
            {
                DateTime date;
                if (!DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
                {
                    return false;
                }
                value = GlobalFunctions.UniversalizeDate(date);
                return true;
            }
            if (type == typeof(decimal))
            {
                decimal number;
                if (!Decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out number))
                {
                    return false;
                }
                value = number;
                return true;
            }
            try
            {
                value = Convert.ChangeType(text, type, CultureInfo.CurrentCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Is a custom property's value an id or an integer (read and written as the field's IntValue)
        /// </summary>
        private static bool IsIntegerCustomProperty(CustomProperty customProperty)
        {
            CustomProperty.CustomPropertyTypeEnum type = (CustomProperty.CustomPropertyTypeEnum)customProperty.CustomPropertyTypeId;
            return type == CustomProperty.CustomPropertyTypeEnum.List || type == CustomProperty.CustomPropertyTypeEnum.User || type == CustomProperty.CustomPropertyTypeEnum.Integer;
        }

        /// <summary>
        /// The type of the field of a custom property
        /// </summary>
        private static Artifact.ArtifactFieldTypeEnum FieldTypeOf(CustomProperty customProperty)
        {
            switch ((CustomProperty.CustomPropertyTypeEnum)customProperty.CustomPropertyTypeId)
            {
                case CustomProperty.CustomPropertyTypeEnum.List:
                case CustomProperty.CustomPropertyTypeEnum.MultiList:
                case CustomProperty.CustomPropertyTypeEnum.User:
                    return Artifact.ArtifactFieldTypeEnum.CustomPropertyLookup;
                case CustomProperty.CustomPropertyTypeEnum.Integer:
                    return Artifact.ArtifactFieldTypeEnum.Integer;
                case CustomProperty.CustomPropertyTypeEnum.Date:
                    return Artifact.ArtifactFieldTypeEnum.DateTime;
                case CustomProperty.CustomPropertyTypeEnum.Boolean:
                    return Artifact.ArtifactFieldTypeEnum.Flag;
                default:
                    return Artifact.ArtifactFieldTypeEnum.Text;
            }
        }

        #endregion
    }
}
