/*
 * Turns business-layer entities and view rows into the v5.0 web service data objects, and turns
 * the caller's filters and sort into the Hashtable and sort text the business layer reads. Most
 * methods are flat field-by-field copies from a source that must not be null onto a target the
 * caller has already created. The methods that build nested collections (custom properties, role
 * permissions, history changes, test run steps, configuration entries) start them as empty lists,
 * so callers get an empty list rather than null there. Custom property values and saved filter
 * entries arrive as stored text and are typed here, by the property's definition or by the entry's
 * TypeCode, with dates going through ParseDate. PopulateMessage and PopulateHistoryChangeSet look
 * users up through a new UserManager on each call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Populates the data objects of the v5.0 web services from the entities of the business layer
    /// </summary>
    public static partial class PopulationFunctions
    {
        #region Filters and Sorts

        /// <summary>
        /// Converts the filters passed to the web service into the filter collection that the business layer takes
        /// </summary>
        /// <param name="remoteFilters">The filters (may be null)</param>
        /// <returns>The filters by property name (an int, a multi-value filter, a string or a date range)</returns>
        public static Hashtable PopulateFilters(List<RemoteFilter> remoteFilters)
        {
            // A fresh table is made on every call and returned on every path, so a null list gives
            // an empty table rather than null.
            Hashtable filters = new Hashtable();
            if (remoteFilters == null)
            {
                return filters;
            }
            foreach (RemoteFilter remoteFilter in remoteFilters)
            {
                // Null entries and entries without a property name are dropped, because the name
                // is the table key and an empty key cannot be filtered on.
                if (remoteFilter == null || String.IsNullOrEmpty(remoteFilter.PropertyName))
                {
                    continue;
                }
                // Only one value per filter is kept, chosen in this order: int, multi-value,
                // non-empty string, date range. A filter with IntValue 5 and StringValue "abc"
                // becomes just 5 under its name; a filter with none of the four set adds no key. A
                // later filter with the same name overwrites the earlier one, because the
                // Hashtable indexer replaces an existing key.
                if (remoteFilter.IntValue.HasValue)
                {
                    filters[remoteFilter.PropertyName] = remoteFilter.IntValue.Value;
                }
                else if (remoteFilter.MultiValue != null)
                {
                    // The multi-value filter is stored through its Internal member, not as the
                    // data object itself.
                    filters[remoteFilter.PropertyName] = remoteFilter.MultiValue.Internal;
                }
                else if (!String.IsNullOrEmpty(remoteFilter.StringValue))
                {
                    // An empty string counts as no value and falls through to the date range
                    // check.
                    filters[remoteFilter.PropertyName] = remoteFilter.StringValue;
                }
                else if (remoteFilter.DateRangeValue != null)
                {
                    // The service's DateRange is copied into the Common one the business layer
                    // reads; either bound may be null and is passed on as null, which leaves that
                    // end of the range open.
                    Common.DateRange dateRange = new Common.DateRange();
                    dateRange.StartDate = remoteFilter.DateRangeValue.StartDate;
                    dateRange.EndDate = remoteFilter.DateRangeValue.EndDate;
                    filters[remoteFilter.PropertyName] = dateRange;
                }
            }
            return filters;
        }

        /// <summary>
        /// Converts the sort passed to the web service into the sort expression that the business layer takes
        /// </summary>
        /// <param name="remoteSort">The sort</param>
        /// <returns>The sort expression ("Property ASC" or "Property DESC")</returns>
        public static string PopulateSort(RemoteSort remoteSort)
        {
            // A null sort, or one without a property name, yields an empty expression, so the
            // caller always gets a string and never null.
            if (remoteSort == null || String.IsNullOrEmpty(remoteSort.PropertyName))
            {
                return "";
            }
            // The property name is used as given, followed by the direction: PropertyName "Name"
            // with SortAscending false gives "Name DESC", and with true gives "Name ASC".
            return remoteSort.PropertyName + (remoteSort.SortAscending ? " ASC" : " DESC");
        }

        /// <summary>
        /// Populates a filter data object from an entry of a saved filter
        /// </summary>
        /// <param name="remoteFilter">The filter data object</param>
        /// <param name="savedFilterEntry">The entry (its value stored as text, typed by its type code)</param>
        /// <param name="savedFilterManager">The saved filter manager that read the entry</param>
        public static void PopulateFilters(RemoteFilter remoteFilter, SavedFilterEntry savedFilterEntry, SavedFilterManager savedFilterManager)
        {
            // The entry key becomes the property name unchanged; the stored text is then typed by
            // the entry's type code, filling just one of the value fields.
            remoteFilter.PropertyName = savedFilterEntry.EntryKey;
            string value = savedFilterEntry.EntryValue;
            // The stored int code is cast to System.TypeCode, so a code the switch does not list,
            // including one outside that enum, falls to the default branch and the text is passed
            // on as a string.
            switch ((TypeCode)savedFilterEntry.EntryTypeCode)
            {
                // All three integer codes are read with the same Int32 reader, so an Int16 or
                // Int64 entry still ends up as an int filter.
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                    remoteFilter.IntValue = value.FromDatabaseSerialization_Int32();
                    break;
                case TypeCode.DateTime:
                    {
                        // A stored single date becomes a range whose start and end are both that
                        // date; text that ParseDate cannot read leaves the filter with no value at
                        // all.
                        DateTime? date = ParseDate(value);
                        if (date.HasValue)
                        {
                            remoteFilter.DateRangeValue = new DateRange();
                            remoteFilter.DateRangeValue.StartDate = date.Value;
                            remoteFilter.DateRangeValue.EndDate = date.Value;
                        }
                    }
                    break;
                case TypeCode.Object:
                    {
                        //A multi-value filter is stored as its comma-separated list of ids
                        List<int> values = value.FromDatabaseSerialization_List_Int32();
                        // When the text yields at least one id it becomes a multi-value filter;
                        // when it yields null or an empty list, the raw text is kept as a string
                        // filter so the value is not lost.
                        if (values != null && values.Count > 0)
                        {
                            remoteFilter.MultiValue = new MultiValueFilter();
                            remoteFilter.MultiValue.Values = values.ToArray();
                        }
                        else
                        {
                            remoteFilter.StringValue = value;
                        }
                    }
                    break;
                // Strings, booleans and any other codes are passed through as their stored text.
                default:
                    remoteFilter.StringValue = value;
                    break;
            }
        }

        #endregion

        #region Custom Properties

        /// <summary>
        /// Populates the custom properties of a data object from the custom property values of its artifact
        /// </summary>
        /// <param name="remoteArtifact">The data object</param>
        /// <param name="artifactCustomProperty">The custom property values, with their definitions (may be null)</param>
        public static void PopulateCustomProperties(RemoteArtifact remoteArtifact, ArtifactCustomProperty artifactCustomProperty)
        {
            // The list is replaced first, so a null input still leaves the caller with an empty
            // list, never null and never values from an earlier call on the same object.
            remoteArtifact.CustomProperties = new List<RemoteArtifactCustomProperty>();
            if (artifactCustomProperty == null || artifactCustomProperty.CustomPropertyDefinitions == null)
            {
                return;
            }
            foreach (CustomProperty customProperty in artifactCustomProperty.CustomPropertyDefinitions)
            {
                // Deleted definitions are skipped, so their stored values are not sent even when
                // present.
                if (customProperty.IsDeleted)
                {
                    continue;
                }
                // The value is looked up by the definition's property number; the "as string" cast
                // turns any non-string or missing value into null, which the typed readers in
                // CreateRemoteCustomProperty then receive.
                string value = artifactCustomProperty.CustomProperty(customProperty.PropertyNumber) as string;
                remoteArtifact.CustomProperties.Add(CreateRemoteCustomProperty(customProperty, value));
            }
        }

        /// <summary>
        /// Populates the custom properties of a data object from the custom property fields (Custom_01 ...) of the artifact's row
        /// </summary>
        /// <param name="remoteArtifact">The data object</param>
        /// <param name="artifact">The artifact's row (a row without the fields gives no values)</param>
        /// <param name="customProperties">The definitions of the artifact type's custom properties</param>
        public static void PopulateCustomProperties(RemoteArtifact remoteArtifact, Entity artifact, List<CustomProperty> customProperties)
        {
            // As in the other overload, the list is reset first, so a null row or null definitions
            // give an empty list.
            remoteArtifact.CustomProperties = new List<RemoteArtifactCustomProperty>();
            if (artifact == null || customProperties == null)
            {
                return;
            }
            foreach (CustomProperty customProperty in customProperties)
            {
                // The field is found by reflection on the row's runtime type, by the definition's
                // field name, among public instance properties only; the lookup runs before the
                // IsDeleted check, so it is done for deleted definitions too.
                PropertyInfo fieldProperty = artifact.GetType().GetProperty(customProperty.CustomPropertyFieldName, BindingFlags.Public | BindingFlags.Instance);
                // A deleted definition, or one whose field the row type lacks, is skipped rather
                // than sent with a null value.
                if (customProperty.IsDeleted || fieldProperty == null)
                {
                    continue;
                }
                // The property is read without index arguments; a non-string value also comes back
                // as null through the "as string" cast.
                string value = fieldProperty.GetValue(artifact, null) as string;
                remoteArtifact.CustomProperties.Add(CreateRemoteCustomProperty(customProperty, value));
            }
        }

        /// <summary>
        /// Makes the data object of one custom property value (with its definition), typed by its definition
        /// </summary>
        private static RemoteArtifactCustomProperty CreateRemoteCustomProperty(CustomProperty customProperty, string value)
        {
            // The definition is copied in full into a nested object so each value carries its own
            // metadata; then one typed value field is set, picked by the type id, and the others
            // keep their defaults.
            RemoteArtifactCustomProperty remoteProperty = new RemoteArtifactCustomProperty();
            remoteProperty.PropertyNumber = customProperty.PropertyNumber;
            remoteProperty.Definition = new RemoteCustomProperty();
            remoteProperty.Definition.CustomPropertyId = customProperty.CustomPropertyId;
            remoteProperty.Definition.ArtifactTypeId = customProperty.ArtifactTypeId;
            remoteProperty.Definition.Name = customProperty.Name;
            remoteProperty.Definition.PropertyNumber = customProperty.PropertyNumber;
            remoteProperty.Definition.CustomPropertyTypeId = customProperty.CustomPropertyTypeId;
            remoteProperty.Definition.CustomPropertyTypeName = customProperty.CustomPropertyTypeName;
            remoteProperty.Definition.CustomPropertyFieldName = customProperty.CustomPropertyFieldName;
            remoteProperty.Definition.IsDeleted = customProperty.IsDeleted;
            // The int type id is cast to the enum; an id the cases do not list falls to default
            // and the value stays text.
            switch ((CustomProperty.CustomPropertyTypeEnum)customProperty.CustomPropertyTypeId)
            {
                case CustomProperty.CustomPropertyTypeEnum.Boolean:
                    // The boolean is read from its stored text by the serialization extension.
                    remoteProperty.BooleanValue = value.FromDatabaseSerialization_Boolean();
                    break;
                case CustomProperty.CustomPropertyTypeEnum.Integer:
                // Integer, List and User properties all store one int, so they share the Int32
                // reader and the IntegerValue field.
                case CustomProperty.CustomPropertyTypeEnum.List:
                case CustomProperty.CustomPropertyTypeEnum.User:
                    remoteProperty.IntegerValue = value.FromDatabaseSerialization_Int32();
                    break;
                case CustomProperty.CustomPropertyTypeEnum.Decimal:
                    // Decimal values have their own reader and field.
                    remoteProperty.DecimalValue = value.FromDatabaseSerialization_Decimal();
                    break;
                case CustomProperty.CustomPropertyTypeEnum.Date:
                    // Dates go through ParseDate, so blank or unreadable text gives a null
                    // DateTimeValue instead of an exception.
                    remoteProperty.DateTimeValue = ParseDate(value);
                    break;
                case CustomProperty.CustomPropertyTypeEnum.MultiList:
                    // A multi-select list stores several ids in one text and comes back as a list
                    // of ints.
                    remoteProperty.IntegerListValue = value.FromDatabaseSerialization_List_Int32();
                    break;
                default:
                    // Text and any type not listed above are sent as the raw string, which may be
                    // null.
                    remoteProperty.StringValue = value;
                    break;
            }
            return remoteProperty;
        }

        /// <summary>
        /// Reads a date stored as a custom property value (the invariant format the values are stored in)
        /// </summary>
        private static DateTime? ParseDate(string value)
        {
            DateTime date;
            // Null, empty or whitespace text and text that TryParse rejects all give null;
            // TryParse does not throw. The text is read with the invariant culture, a value
            // without a zone is taken as UTC, and the result is converted to UTC, so a returned
            // date has DateTimeKind.Utc. The saved filter reader above uses it too.
            if (String.IsNullOrWhiteSpace(value) || !DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out date))
            {
                return null;
            }
            return date;
        }

        #endregion

        #region Projects and Users

        /// <summary>
        /// Populates a project data object from the project entity
        /// </summary>
        public static void PopulateProject(RemoteProject remoteProject, Project project)
        {
            // A plain copy of the project's fields; IsActive becomes Active.
            remoteProject.ProjectId = project.ProjectId;
            remoteProject.Name = project.Name;
            remoteProject.Description = project.Description;
            remoteProject.Website = project.Website;
            remoteProject.CreationDate = project.CreationDate;
            remoteProject.WorkingHours = project.WorkingHours;
            remoteProject.WorkingDays = project.WorkingDays;
            remoteProject.NonWorkingHours = project.NonWorkingHours;
            remoteProject.Active = project.IsActive;
        }

        /// <summary>
        /// Populates a project role data object (with its permissions) from the project role entity
        /// </summary>
        public static void PopulateProjectRole(RemoteProjectRole remoteProjectRole, ProjectRole projectRole)
        {
            // Flags drop their "Is" prefix on the data object: IsActive to Active, IsAdmin to
            // Admin, IsDiscussionsAdd to DiscussionsAdd, IsSourceCodeView to SourceCodeView.
            remoteProjectRole.ProjectRoleId = projectRole.ProjectRoleId;
            remoteProjectRole.Name = projectRole.Name;
            remoteProjectRole.Description = projectRole.Description;
            remoteProjectRole.Active = projectRole.IsActive;
            remoteProjectRole.Admin = projectRole.IsAdmin;
            remoteProjectRole.DiscussionsAdd = projectRole.IsDiscussionsAdd;
            remoteProjectRole.SourceCodeView = projectRole.IsSourceCodeView;
            // Permissions start as an empty list, so a role whose permissions are not loaded still
            // returns an empty list rather than null.
            remoteProjectRole.Permissions = new List<RemoteRolePermission>();
            if (projectRole.RolePermissions != null)
            {
                // Each permission row becomes one data object holding the role, artifact type and
                // permission id, in the order of the entity's collection.
                foreach (ProjectRolePermission rolePermission in projectRole.RolePermissions)
                {
                    RemoteRolePermission remoteRolePermission = new RemoteRolePermission();
                    remoteRolePermission.ProjectRoleId = rolePermission.ProjectRoleId;
                    remoteRolePermission.ArtifactTypeId = rolePermission.ArtifactTypeId;
                    remoteRolePermission.PermissionId = rolePermission.PermissionId;
                    remoteProjectRole.Permissions.Add(remoteRolePermission);
                }
            }
        }

        /// <summary>
        /// Populates a user data object from the user entity (the RSS token only for a system administrator)
        /// </summary>
        /// <param name="remoteUser">The data object</param>
        /// <param name="user">The user, with the profile</param>
        /// <param name="isAdmin">Is the calling user a system administrator</param>
        public static void PopulateUser(RemoteUser remoteUser, User user, bool isAdmin)
        {
            // The user's own full name is set first and replaced by the profile's full name below
            // when a profile exists.
            remoteUser.UserId = user.UserId;
            remoteUser.UserName = user.UserName;
            remoteUser.LdapDn = user.LdapDn;
            remoteUser.EmailAddress = user.EmailAddress;
            remoteUser.Active = user.IsActive;
            remoteUser.FullName = user.FullName;
            remoteUser.Approved = user.IsApproved;
            remoteUser.Locked = user.IsLocked;
            // Without a profile the first, last and middle names, department and Admin flag stay
            // unset on the data object.
            if (user.Profile != null)
            {
                remoteUser.FirstName = user.Profile.FirstName;
                remoteUser.LastName = user.Profile.LastName;
                remoteUser.MiddleInitial = user.Profile.MiddleInitial;
                remoteUser.Department = user.Profile.Department;
                remoteUser.Admin = user.Profile.IsAdmin;
                remoteUser.FullName = user.Profile.FullName;
            }
            // The RSS token is copied only when isAdmin is true; every other caller gets it unset.
            if (isAdmin)
            {
                remoteUser.RssToken = user.RssToken;
            }
        }

        /// <summary>
        /// Populates a project member data object from the membership entity (with its user and role)
        /// </summary>
        public static void PopulateProjectUser(RemoteProjectUser remoteProjectUser, ProjectUser projectUser)
        {
            // The membership's project, role and user ids are set first and kept even when the
            // user and role objects are not loaded.
            remoteProjectUser.ProjectId = projectUser.ProjectId;
            remoteProjectUser.ProjectRoleId = projectUser.ProjectRoleId;
            remoteProjectUser.UserId = projectUser.UserId;
            if (projectUser.User != null)
            {
                // RemoteProjectUser is passed where a RemoteUser is expected, so the user's fields
                // land on the same object; isAdmin is false, so a member's RSS token is never
                // included.
                PopulateUser(remoteProjectUser, projectUser.User, false);
                // PopulateUser has just written the user's own id; this puts the membership's
                // UserId back, so the result carries the membership's value.
                remoteProjectUser.UserId = projectUser.UserId;
            }
            // The role name is only filled when the role is loaded; the role id above is always
            // set.
            if (projectUser.Role != null)
            {
                remoteProjectUser.ProjectRoleName = projectUser.Role.Name;
            }
        }

        /// <summary>
        /// Populates a message data object from the message entity
        /// </summary>
        public static void PopulateMessage(RemoteMessage remoteMessage, Message message)
        {
            remoteMessage.MessageId = message.MessageId;
            remoteMessage.CreationDate = message.CreationDate;
            remoteMessage.LastUpdateDate = message.LastUpdateDate;
            remoteMessage.Body = message.Body;
            remoteMessage.IsRead = message.IsRead;
            // A new UserManager is created for each message and the sender and recipient are two
            // separate lookups, so a list of n messages costs 2n lookups.
            UserManager userManager = new UserManager();
            User sender = userManager.GetUserById(message.SenderUserId);
            // A sender that comes back null leaves SenderUser unset rather than failing; the
            // recipient below is handled the same way.
            if (sender != null)
            {
                remoteMessage.SenderUser = new RemoteUser();
                // isAdmin is false, so neither user's RSS token is sent.
                PopulateUser(remoteMessage.SenderUser, sender, false);
            }
            User recipient = userManager.GetUserById(message.RecipientUserId);
            if (recipient != null)
            {
                remoteMessage.RecipientUser = new RemoteUser();
                PopulateUser(remoteMessage.RecipientUser, recipient, false);
            }
            // The recipient artifact is built only when both its id and its type are present; one
            // without the other is dropped.
            if (message.RecipientArtifactId.HasValue && message.RecipientArtifactTypeId.HasValue)
            {
                remoteMessage.RecipientArtifact = new RemoteLinkedArtifact();
                remoteMessage.RecipientArtifact.ArtifactId = message.RecipientArtifactId.Value;
                remoteMessage.RecipientArtifact.ArtifactTypeId = message.RecipientArtifactTypeId.Value;
            }
        }

        #endregion

        #region Data Synchronization and History

        /// <summary>
        /// Populates a data-sync plug-in data object from the data-sync system entity
        /// </summary>
        public static void PopulateDataSyncSystem(RemoteDataSyncSystem remoteDataSyncSystem, DataSyncSystem dataSyncSystem)
        {
            // The data-sync fields are copied one to one; ExternalLogin and ExternalPassword
            // become Login and Password, and IsAutoMapUsers becomes AutoMapUsers.
            remoteDataSyncSystem.DataSyncSystemId = dataSyncSystem.DataSyncSystemId;
            remoteDataSyncSystem.DataSyncStatusId = dataSyncSystem.DataSyncStatusId;
            remoteDataSyncSystem.Name = dataSyncSystem.Name;
            remoteDataSyncSystem.DisplayName = dataSyncSystem.DisplayName;
            remoteDataSyncSystem.Description = dataSyncSystem.Description;
            remoteDataSyncSystem.ConnectionString = dataSyncSystem.ConnectionString;
            remoteDataSyncSystem.TimeOffsetHours = dataSyncSystem.TimeOffsetHours;
            remoteDataSyncSystem.LastSyncDate = dataSyncSystem.LastSyncDate;
            remoteDataSyncSystem.Custom01 = dataSyncSystem.Custom01;
            remoteDataSyncSystem.Custom02 = dataSyncSystem.Custom02;
            remoteDataSyncSystem.Custom03 = dataSyncSystem.Custom03;
            remoteDataSyncSystem.Custom04 = dataSyncSystem.Custom04;
            remoteDataSyncSystem.Custom05 = dataSyncSystem.Custom05;
            remoteDataSyncSystem.Login = dataSyncSystem.ExternalLogin;
            remoteDataSyncSystem.Password = dataSyncSystem.ExternalPassword;
            remoteDataSyncSystem.AutoMapUsers = dataSyncSystem.IsAutoMapUsers;
            // The status name is the enum member's name for the status id; Enum.GetName returns
            // null for an id the enum does not define, so the name can be null while the id is
            // set.
            remoteDataSyncSystem.DataSyncStatusName = Enum.GetName(typeof(DataSyncSystem.DataSyncStatusEnum), dataSyncSystem.DataSyncStatusId);
        }

        /// <summary>
        /// Populates a history change data object from a changed field of a change set
        /// </summary>
        public static void PopulateHistoryChange(RemoteHistoryChange remoteHistoryChange, HistoryDetail historyDetail)
        {
            // Copies one changed field with its old and new value; the explicit casts convert the
            // history and change set ids to the int fields of the data object.
            remoteHistoryChange.CustomPropertyId = historyDetail.CustomPropertyId;
            remoteHistoryChange.ArtifactFieldId = historyDetail.ArtifactFieldId;
            remoteHistoryChange.FieldName = historyDetail.FieldName;
            remoteHistoryChange.OldValue = historyDetail.OldValue;
            remoteHistoryChange.NewValue = historyDetail.NewValue;
            remoteHistoryChange.FieldCaption = historyDetail.FieldCaption;
            remoteHistoryChange.HistoryChangeId = (int)historyDetail.ArtifactHistoryId;
            remoteHistoryChange.ChangeSetId = (int)historyDetail.ChangeSetId;
        }

        /// <summary>
        /// Populates a history change data object (with its change set) from a row of the history list
        /// </summary>
        public static void PopulateHistoryChangeSet(RemoteHistoryChange remoteHistoryChange, HistoryChangeView historyChange)
        {
            // Unlike PopulateHistoryChange, this also builds the change set from the same row, so
            // every change carries its own copy of the set's data.
            remoteHistoryChange.CustomPropertyId = historyChange.CustomPropertyId;
            remoteHistoryChange.ArtifactFieldId = historyChange.ArtifactFieldId;
            remoteHistoryChange.FieldName = historyChange.FieldName;
            remoteHistoryChange.OldValue = historyChange.OldValue;
            remoteHistoryChange.NewValue = historyChange.NewValue;
            remoteHistoryChange.FieldCaption = historyChange.FieldCaption;
            remoteHistoryChange.HistoryChangeId = (int)historyChange.ArtifactHistoryId;
            remoteHistoryChange.ChangeSetId = (int)historyChange.ChangeSetId;
            remoteHistoryChange.ChangeSet = new RemoteHistoryChangeSet();
            remoteHistoryChange.ChangeSet.ProjectId = historyChange.ProjectId;
            remoteHistoryChange.ChangeSet.UserId = historyChange.UserId;
            remoteHistoryChange.ChangeSet.ArtifactTypeId = historyChange.ArtifactTypeId;
            remoteHistoryChange.ChangeSet.ArtifactId = historyChange.ArtifactId;
            remoteHistoryChange.ChangeSet.ArtifactDesc = historyChange.ArtifactDesc;
            remoteHistoryChange.ChangeSet.ChangeDate = historyChange.ChangeDate;
            remoteHistoryChange.ChangeSet.ChangeTypeId = historyChange.ChangeTypeId;
            remoteHistoryChange.ChangeSet.ChangeTypeName = historyChange.ChangeTypeName;
            remoteHistoryChange.ChangeSet.ChangeSetId = (int)historyChange.ChangeSetId;
            // UserFullName here takes the row's UserName, whereas the HistoryChangeSet overload
            // below prefers the profile's full name from a user lookup.
            remoteHistoryChange.ChangeSet.UserFullName = historyChange.UserName;
        }

        /// <summary>
        /// Populates a history change set data object (with its changed fields) from the change set entity
        /// </summary>
        public static void PopulateHistoryChangeSet(RemoteHistoryChangeSet remoteHistoryChangeSet, HistoryChangeSet historyChangeSet)
        {
            remoteHistoryChangeSet.ProjectId = historyChangeSet.ProjectId;
            remoteHistoryChangeSet.UserId = historyChangeSet.UserId;
            remoteHistoryChangeSet.ArtifactTypeId = historyChangeSet.ArtifactTypeId;
            remoteHistoryChangeSet.ArtifactId = historyChangeSet.ArtifactId;
            remoteHistoryChangeSet.ArtifactDesc = historyChangeSet.ArtifactDesc;
            remoteHistoryChangeSet.ChangeDate = historyChangeSet.ChangeDate;
            remoteHistoryChangeSet.ChangeTypeId = historyChangeSet.ChangeTypeId;
            remoteHistoryChangeSet.ChangeSetId = (int)historyChangeSet.ChangeSetId;
            // The change type name is the enum member's name for the type id, or null when the
            // enum has no such member.
            remoteHistoryChangeSet.ChangeTypeName = Enum.GetName(typeof(HistoryChangeSet.ChangeSetTypeEnum), historyChangeSet.ChangeTypeId);
            // A new UserManager looks the user up; the profile's full name is used when there is a
            // profile, the user name otherwise, and a user that is not found leaves UserFullName
            // unset.
            User user = new UserManager().GetUserById(historyChangeSet.UserId);
            if (user != null)
            {
                remoteHistoryChangeSet.UserFullName = (user.Profile != null) ? user.Profile.FullName : user.UserName;
            }
            // Changes start empty, so a set without loaded details still returns an empty list;
            // each detail is filled through PopulateHistoryChange in the entity's order.
            remoteHistoryChangeSet.Changes = new List<RemoteHistoryChange>();
            if (historyChangeSet.Details != null)
            {
                foreach (HistoryDetail historyDetail in historyChangeSet.Details)
                {
                    RemoteHistoryChange remoteHistoryChange = new RemoteHistoryChange();
                    PopulateHistoryChange(remoteHistoryChange, historyDetail);
                    remoteHistoryChangeSet.Changes.Add(remoteHistoryChange);
                }
            }
        }

        #endregion

        #region Associations and Attachments

        /// <summary>
        /// Populates a linked artifact data object from an artifact's attachment row
        /// </summary>
        public static void PopulateArtifactAttachment(RemoteLinkedArtifact remoteLinkedArtifact, ArtifactAttachmentView artifactAttachment)
        {
            // Only the id, type and name of the artifact the attachment belongs to are copied.
            remoteLinkedArtifact.ArtifactId = artifactAttachment.ArtifactId;
            remoteLinkedArtifact.ArtifactTypeId = artifactAttachment.ArtifactTypeId;
            remoteLinkedArtifact.Name = artifactAttachment.ArtifactName;
        }

        /// <summary>
        /// Populates a linked artifact data object from an artifact link row (the artifact at the other end)
        /// </summary>
        public static void PopulateArtifactLink(RemoteLinkedArtifact remoteLinkedArtifact, ArtifactLinkView artifactLink)
        {
            // The row's artifact fields describe the artifact at the other end of the link, which
            // is what the caller lists.
            remoteLinkedArtifact.ArtifactId = artifactLink.ArtifactId;
            remoteLinkedArtifact.ArtifactTypeId = artifactLink.ArtifactTypeId;
            remoteLinkedArtifact.Name = artifactLink.ArtifactName;
        }

        /// <summary>
        /// Populates an association data object from an artifact link row, seen from the given artifact
        /// </summary>
        /// <param name="remoteAssociation">The data object</param>
        /// <param name="artifactLink">The artifact link row</param>
        /// <param name="artifactId">The id of the artifact the associations are read for (the source)</param>
        /// <param name="artifactTypeId">The type of the artifact the associations are read for</param>
        public static void PopulateAssociation(RemoteAssociation remoteAssociation, ArtifactLinkView artifactLink, int artifactId, int artifactTypeId)
        {
            // The link id, type, creator, comment and creation date come straight from the row.
            remoteAssociation.ArtifactLinkId = artifactLink.ArtifactLinkId;
            remoteAssociation.SourceArtifactId = artifactLink.SourceArtifactId;
            remoteAssociation.SourceArtifactTypeId = artifactLink.SourceArtifactTypeId;
            remoteAssociation.ArtifactLinkTypeId = artifactLink.ArtifactLinkTypeId;
            remoteAssociation.CreatorId = artifactLink.CreatorId;
            remoteAssociation.Comment = artifactLink.Comment;
            remoteAssociation.CreationDate = artifactLink.CreationDate;
            // The source read from the row just above is replaced by artifactId and
            // artifactTypeId, so the association always reads from the artifact it was requested
            // for; the destination is the row's ArtifactId and ArtifactTypeId, the artifact at the
            // other end.
            remoteAssociation.SourceArtifactId = artifactId;
            remoteAssociation.SourceArtifactTypeId = artifactTypeId;
            remoteAssociation.DestArtifactId = artifactLink.ArtifactId;
            remoteAssociation.DestArtifactTypeId = artifactLink.ArtifactTypeId;
        }

        #endregion

        #region Components and Lookups

        /// <summary>
        /// Populates a component data object from the component entity
        /// </summary>
        public static void PopulateComponent(RemoteComponent remoteComponent, Component component)
        {
            // Components keep both IsDeleted and IsActive under their own names.
            remoteComponent.ComponentId = component.ComponentId;
            remoteComponent.ProjectId = component.ProjectId;
            remoteComponent.Name = component.Name;
            remoteComponent.IsDeleted = component.IsDeleted;
            remoteComponent.IsActive = component.IsActive;
        }

        /// <summary>Populates a release status data object from the release status entity</summary>
        public static void PopulateReleaseStatus(RemoteReleaseStatus remoteReleaseStatus, ReleaseStatus releaseStatus)
        {
            // Every lookup below has the same shape: id, name, IsActive as Active and, where the
            // entity has one, its display position.
            remoteReleaseStatus.ReleaseStatusId = releaseStatus.ReleaseStatusId;
            remoteReleaseStatus.Name = releaseStatus.Name;
            remoteReleaseStatus.Active = releaseStatus.IsActive;
            remoteReleaseStatus.Position = releaseStatus.Position;
        }

        /// <summary>Populates a release type data object from the release type entity</summary>
        public static void PopulateReleaseType(RemoteReleaseType remoteReleaseType, ReleaseType releaseType)
        {
            remoteReleaseType.ReleaseTypeId = releaseType.ReleaseTypeId;
            remoteReleaseType.Name = releaseType.Name;
            remoteReleaseType.Active = releaseType.IsActive;
            remoteReleaseType.Position = releaseType.Position;
        }

        /// <summary>Populates a requirement status data object from the requirement status entity</summary>
        public static void PopulateRequirementStatus(RemoteRequirementStatus remoteRequirementStatus, RequirementStatus requirementStatus)
        {
            remoteRequirementStatus.RequirementStatusId = requirementStatus.RequirementStatusId;
            remoteRequirementStatus.Name = requirementStatus.Name;
            remoteRequirementStatus.Active = requirementStatus.IsActive;
            remoteRequirementStatus.Position = requirementStatus.Position;
        }

        /// <summary>Populates a requirement type data object from the requirement type entity</summary>
        public static void PopulateRequirementType(RemoteRequirementType remoteRequirementType, RequirementType requirementType)
        {
            // Requirement types carry their workflow id but no position.
            remoteRequirementType.RequirementTypeId = requirementType.RequirementTypeId;
            remoteRequirementType.Name = requirementType.Name;
            remoteRequirementType.WorkflowId = requirementType.WorkflowId;
            remoteRequirementType.Active = requirementType.IsActive;
        }

        /// <summary>Populates a requirement step data object from the requirement step entity</summary>
        public static void PopulateRequirementStep(RemoteRequirementStep remoteRequirementStep, RequirementStep requirementStep)
        {
            // A plain copy of the step, with its position within the requirement and its
            // concurrency date.
            remoteRequirementStep.RequirementStepId = requirementStep.RequirementStepId;
            remoteRequirementStep.RequirementId = requirementStep.RequirementId;
            remoteRequirementStep.Position = requirementStep.Position;
            remoteRequirementStep.Description = requirementStep.Description;
            remoteRequirementStep.LastUpdateDate = requirementStep.LastUpdateDate;
            remoteRequirementStep.ConcurrencyDate = requirementStep.ConcurrencyDate;
            remoteRequirementStep.CreationDate = requirementStep.CreationDate;
        }

        /// <summary>Populates a test case status data object from the test case status entity</summary>
        public static void PopulateTestCaseStatus(RemoteTestCaseStatus remoteTestCaseStatus, TestCaseStatus testCaseStatus)
        {
            // Test case statuses have a position but no workflow.
            remoteTestCaseStatus.TestCaseStatusId = testCaseStatus.TestCaseStatusId;
            remoteTestCaseStatus.Name = testCaseStatus.Name;
            remoteTestCaseStatus.Active = testCaseStatus.IsActive;
            remoteTestCaseStatus.Position = testCaseStatus.Position;
        }

        /// <summary>Populates a test case type data object from the test case type entity</summary>
        public static void PopulateTestCaseType(RemoteTestCaseType remoteTestCaseType, TestCaseType testCaseType)
        {
            // Test case types carry both their workflow id and their position.
            remoteTestCaseType.TestCaseTypeId = testCaseType.TestCaseTypeId;
            remoteTestCaseType.Name = testCaseType.Name;
            remoteTestCaseType.WorkflowId = testCaseType.WorkflowId;
            remoteTestCaseType.Active = testCaseType.IsActive;
            remoteTestCaseType.Position = testCaseType.Position;
        }

        /// <summary>Populates a task status data object from the task status entity</summary>
        public static void PopulateTaskStatus(RemoteTaskStatus remoteTaskStatus, TaskStatus taskStatus)
        {
            remoteTaskStatus.TaskStatusId = taskStatus.TaskStatusId;
            remoteTaskStatus.Name = taskStatus.Name;
            remoteTaskStatus.Active = taskStatus.IsActive;
            remoteTaskStatus.Position = taskStatus.Position;
        }

        /// <summary>Populates a task type data object from the task type entity</summary>
        public static void PopulateTaskType(RemoteTaskType remoteTaskType, TaskType taskType)
        {
            // Task types carry both their workflow id and their position.
            remoteTaskType.TaskTypeId = taskType.TaskTypeId;
            remoteTaskType.Name = taskType.Name;
            remoteTaskType.WorkflowId = taskType.WorkflowId;
            remoteTaskType.Active = taskType.IsActive;
            remoteTaskType.Position = taskType.Position;
        }

        #endregion

        #region Workflows

        /// <summary>Populates a workflow custom property data object from an incident workflow's custom property state</summary>
        public static void PopulateWorkflowCustomProperty(RemoteWorkflowCustomProperty remoteWorkflowCustomProperty, WorkflowCustomProperty workflowCustomProperty)
        {
            // Each workflow kind has its own entity type, so the public overloads only pull out
            // the same three values and hand them to the shared private method.
            PopulateWorkflowCustomProperty(remoteWorkflowCustomProperty, workflowCustomProperty.CustomPropertyId, workflowCustomProperty.WorkflowFieldStateId, workflowCustomProperty.CustomProperty);
        }

        /// <summary>Populates a workflow custom property data object from a release workflow's custom property state</summary>
        public static void PopulateWorkflowCustomProperty(RemoteWorkflowCustomProperty remoteWorkflowCustomProperty, ReleaseWorkflowCustomProperty workflowCustomProperty)
        {
            PopulateWorkflowCustomProperty(remoteWorkflowCustomProperty, workflowCustomProperty.CustomPropertyId, workflowCustomProperty.WorkflowFieldStateId, workflowCustomProperty.CustomProperty);
        }

        /// <summary>Populates a workflow custom property data object from a requirement workflow's custom property state</summary>
        public static void PopulateWorkflowCustomProperty(RemoteWorkflowCustomProperty remoteWorkflowCustomProperty, RequirementWorkflowCustomProperty workflowCustomProperty)
        {
            PopulateWorkflowCustomProperty(remoteWorkflowCustomProperty, workflowCustomProperty.CustomPropertyId, workflowCustomProperty.WorkflowFieldStateId, workflowCustomProperty.CustomProperty);
        }

        /// <summary>Populates a workflow custom property data object from a task workflow's custom property state</summary>
        public static void PopulateWorkflowCustomProperty(RemoteWorkflowCustomProperty remoteWorkflowCustomProperty, TaskWorkflowCustomProperty workflowCustomProperty)
        {
            PopulateWorkflowCustomProperty(remoteWorkflowCustomProperty, workflowCustomProperty.CustomPropertyId, workflowCustomProperty.WorkflowFieldStateId, workflowCustomProperty.CustomProperty);
        }

        /// <summary>Populates a workflow custom property data object from a test case workflow's custom property state</summary>
        public static void PopulateWorkflowCustomProperty(RemoteWorkflowCustomProperty remoteWorkflowCustomProperty, TestCaseWorkflowCustomProperty workflowCustomProperty)
        {
            PopulateWorkflowCustomProperty(remoteWorkflowCustomProperty, workflowCustomProperty.CustomPropertyId, workflowCustomProperty.WorkflowFieldStateId, workflowCustomProperty.CustomProperty);
        }

        /// <summary>
        /// Populates a workflow custom property data object from the state of a custom property in a workflow step
        /// </summary>
        private static void PopulateWorkflowCustomProperty(RemoteWorkflowCustomProperty remoteWorkflowCustomProperty, int customPropertyId, int workflowFieldStateId, CustomProperty customProperty)
        {
            // The custom property id and the field state id are always written.
            remoteWorkflowCustomProperty.CustomPropertyId = customPropertyId;
            remoteWorkflowCustomProperty.FieldStateId = workflowFieldStateId;
            // A custom property that is not loaded leaves the field name and caption unset; when
            // loaded, FieldName is its field name and FieldCaption its display name.
            if (customProperty != null)
            {
                remoteWorkflowCustomProperty.FieldName = customProperty.CustomPropertyFieldName;
                remoteWorkflowCustomProperty.FieldCaption = customProperty.Name;
            }
        }

        /// <summary>Populates a workflow field data object from an incident workflow's field state</summary>
        public static void PopulateWorkflowField(RemoteWorkflowField remoteWorkflowField, WorkflowField workflowField)
        {
            // As for custom properties, each overload passes the field id, state id and loaded
            // field to the shared private method.
            PopulateWorkflowField(remoteWorkflowField, workflowField.ArtifactFieldId, workflowField.WorkflowFieldStateId, workflowField.Field);
        }

        /// <summary>Populates a workflow field data object from a release workflow's field state</summary>
        public static void PopulateWorkflowField(RemoteWorkflowField remoteWorkflowField, ReleaseWorkflowField workflowField)
        {
            PopulateWorkflowField(remoteWorkflowField, workflowField.ArtifactFieldId, workflowField.WorkflowFieldStateId, workflowField.Field);
        }

        /// <summary>Populates a workflow field data object from a requirement workflow's field state</summary>
        public static void PopulateWorkflowField(RemoteWorkflowField remoteWorkflowField, RequirementWorkflowField workflowField)
        {
            PopulateWorkflowField(remoteWorkflowField, workflowField.ArtifactFieldId, workflowField.WorkflowFieldStateId, workflowField.Field);
        }

        /// <summary>Populates a workflow field data object from a task workflow's field state</summary>
        public static void PopulateWorkflowField(RemoteWorkflowField remoteWorkflowField, TaskWorkflowField workflowField)
        {
            PopulateWorkflowField(remoteWorkflowField, workflowField.ArtifactFieldId, workflowField.WorkflowFieldStateId, workflowField.Field);
        }

        /// <summary>Populates a workflow field data object from a test case workflow's field state</summary>
        public static void PopulateWorkflowField(RemoteWorkflowField remoteWorkflowField, TestCaseWorkflowField workflowField)
        {
            PopulateWorkflowField(remoteWorkflowField, workflowField.ArtifactFieldId, workflowField.WorkflowFieldStateId, workflowField.Field);
        }

        /// <summary>
        /// Populates a workflow field data object from the state of an artifact field in a workflow step
        /// </summary>
        private static void PopulateWorkflowField(RemoteWorkflowField remoteWorkflowField, int artifactFieldId, int workflowFieldStateId, ArtifactField artifactField)
        {
            remoteWorkflowField.FieldId = artifactFieldId;
            remoteWorkflowField.FieldStateId = workflowFieldStateId;
            // A field that is not loaded leaves the name and caption unset; the ids are always
            // written.
            if (artifactField != null)
            {
                remoteWorkflowField.FieldName = artifactField.Name;
                remoteWorkflowField.FieldCaption = artifactField.Caption;
            }
        }

        /// <summary>Populates a workflow transition data object from an incident workflow transition</summary>
        public static void PopulateWorkflowTransition(RemoteWorkflowTransition remoteWorkflowTransition, WorkflowTransition workflowTransition)
        {
            // All five transition overloads fill the same data object; the names of the workflow
            // id, the status ids and the executor flag differ per workflow kind.
            remoteWorkflowTransition.Name = workflowTransition.Name;
            remoteWorkflowTransition.WorkflowId = workflowTransition.WorkflowId;
            remoteWorkflowTransition.TransitionId = workflowTransition.WorkflowTransitionId;
            // For incident transitions the creator flag is read from IsExecuteByDetector.
            remoteWorkflowTransition.ExecuteByCreator = workflowTransition.IsExecuteByDetector;
            remoteWorkflowTransition.ExecuteByOwner = workflowTransition.IsExecuteByOwner;
            remoteWorkflowTransition.RequireSignature = workflowTransition.IsSignatureRequired;
            remoteWorkflowTransition.StatusId_Input = workflowTransition.InputIncidentStatusId;
            remoteWorkflowTransition.StatusId_Output = workflowTransition.OutputIncidentStatusId;
            // Status names are filled only when the status objects are loaded; the status ids
            // above are always set.
            if (workflowTransition.InputStatus != null)
            {
                remoteWorkflowTransition.StatusName_Input = workflowTransition.InputStatus.Name;
            }
            if (workflowTransition.OutputStatus != null)
            {
                remoteWorkflowTransition.StatusName_Output = workflowTransition.OutputStatus.Name;
            }
        }

        /// <summary>Populates a workflow transition data object from a release workflow transition</summary>
        public static void PopulateWorkflowTransition(RemoteWorkflowTransition remoteWorkflowTransition, ReleaseWorkflowTransition workflowTransition)
        {
            remoteWorkflowTransition.Name = workflowTransition.Name;
            // The workflow id comes from ReleaseWorkflowId.
            remoteWorkflowTransition.WorkflowId = workflowTransition.ReleaseWorkflowId;
            remoteWorkflowTransition.TransitionId = workflowTransition.WorkflowTransitionId;
            remoteWorkflowTransition.ExecuteByCreator = workflowTransition.IsExecuteByCreator;
            remoteWorkflowTransition.ExecuteByOwner = workflowTransition.IsExecuteByOwner;
            remoteWorkflowTransition.RequireSignature = workflowTransition.IsSignatureRequired;
            remoteWorkflowTransition.StatusId_Input = workflowTransition.InputReleaseStatusId;
            remoteWorkflowTransition.StatusId_Output = workflowTransition.OutputReleaseStatusId;
            // The release status names follow the same rule: filled only when loaded.
            if (workflowTransition.InputReleaseStatus != null)
            {
                remoteWorkflowTransition.StatusName_Input = workflowTransition.InputReleaseStatus.Name;
            }
            if (workflowTransition.OutputReleaseStatus != null)
            {
                remoteWorkflowTransition.StatusName_Output = workflowTransition.OutputReleaseStatus.Name;
            }
        }

        /// <summary>Populates a workflow transition data object from a requirement workflow transition</summary>
        public static void PopulateWorkflowTransition(RemoteWorkflowTransition remoteWorkflowTransition, RequirementWorkflowTransition workflowTransition)
        {
            remoteWorkflowTransition.Name = workflowTransition.Name;
            // The workflow id comes from RequirementWorkflowId, and the statuses are the
            // requirement status ids.
            remoteWorkflowTransition.WorkflowId = workflowTransition.RequirementWorkflowId;
            remoteWorkflowTransition.TransitionId = workflowTransition.WorkflowTransitionId;
            remoteWorkflowTransition.ExecuteByCreator = workflowTransition.IsExecuteByCreator;
            remoteWorkflowTransition.ExecuteByOwner = workflowTransition.IsExecuteByOwner;
            remoteWorkflowTransition.RequireSignature = workflowTransition.IsSignatureRequired;
            remoteWorkflowTransition.StatusId_Input = workflowTransition.InputRequirementStatusId;
            remoteWorkflowTransition.StatusId_Output = workflowTransition.OutputRequirementStatusId;
        }

        /// <summary>Populates a workflow transition data object from a task workflow transition</summary>
        public static void PopulateWorkflowTransition(RemoteWorkflowTransition remoteWorkflowTransition, TaskWorkflowTransition workflowTransition)
        {
            remoteWorkflowTransition.Name = workflowTransition.Name;
            // The workflow id comes from TaskWorkflowId.
            remoteWorkflowTransition.WorkflowId = workflowTransition.TaskWorkflowId;
            remoteWorkflowTransition.TransitionId = workflowTransition.WorkflowTransitionId;
            remoteWorkflowTransition.ExecuteByCreator = workflowTransition.IsExecuteByCreator;
            remoteWorkflowTransition.ExecuteByOwner = workflowTransition.IsExecuteByOwner;
            remoteWorkflowTransition.RequireSignature = workflowTransition.IsSignatureRequired;
            remoteWorkflowTransition.StatusId_Input = workflowTransition.InputTaskStatusId;
            remoteWorkflowTransition.StatusId_Output = workflowTransition.OutputTaskStatusId;
            // The task status names are filled only when the task statuses are loaded.
            if (workflowTransition.InputTaskStatus != null)
            {
                remoteWorkflowTransition.StatusName_Input = workflowTransition.InputTaskStatus.Name;
            }
            if (workflowTransition.OutputTaskStatus != null)
            {
                remoteWorkflowTransition.StatusName_Output = workflowTransition.OutputTaskStatus.Name;
            }
        }

        /// <summary>Populates a workflow transition data object from a test case workflow transition</summary>
        public static void PopulateWorkflowTransition(RemoteWorkflowTransition remoteWorkflowTransition, TestCaseWorkflowTransition workflowTransition)
        {
            remoteWorkflowTransition.Name = workflowTransition.Name;
            // The workflow id comes from TestCaseWorkflowId, and the statuses are the test case
            // status ids.
            remoteWorkflowTransition.WorkflowId = workflowTransition.TestCaseWorkflowId;
            remoteWorkflowTransition.TransitionId = workflowTransition.WorkflowTransitionId;
            remoteWorkflowTransition.ExecuteByCreator = workflowTransition.IsExecuteByCreator;
            remoteWorkflowTransition.ExecuteByOwner = workflowTransition.IsExecuteByOwner;
            remoteWorkflowTransition.RequireSignature = workflowTransition.IsSignatureRequired;
            remoteWorkflowTransition.StatusId_Input = workflowTransition.InputTestCaseStatusId;
            remoteWorkflowTransition.StatusId_Output = workflowTransition.OutputTestCaseStatusId;
        }

        #endregion

        #region Test Cases, Test Sets and Folders

        /// <summary>Populates a test case data object from the test case's row</summary>
        public static void PopulateTestCase(RemoteTestCase remoteTestCase, TestCaseView testCase)
        {
            // The full test case row fills every field, including the author, owner, priority,
            // status, type and execution status names.
            remoteTestCase.TestCaseId = testCase.TestCaseId;
            remoteTestCase.ExecutionStatusId = testCase.ExecutionStatusId;
            remoteTestCase.AuthorId = testCase.AuthorId;
            remoteTestCase.OwnerId = testCase.OwnerId;
            remoteTestCase.TestCasePriorityId = testCase.TestCasePriorityId;
            remoteTestCase.TestCaseTypeId = testCase.TestCaseTypeId;
            remoteTestCase.TestCaseStatusId = testCase.TestCaseStatusId;
            remoteTestCase.TestCaseFolderId = testCase.TestCaseFolderId;
            remoteTestCase.AutomationEngineId = testCase.AutomationEngineId;
            remoteTestCase.AutomationAttachmentId = testCase.AutomationAttachmentId;
            remoteTestCase.Name = testCase.Name;
            remoteTestCase.Description = testCase.Description;
            remoteTestCase.CreationDate = testCase.CreationDate;
            remoteTestCase.LastUpdateDate = testCase.LastUpdateDate;
            remoteTestCase.ExecutionDate = testCase.ExecutionDate;
            remoteTestCase.EstimatedDuration = testCase.EstimatedDuration;
            remoteTestCase.AuthorName = testCase.AuthorName;
            remoteTestCase.OwnerName = testCase.OwnerName;
            remoteTestCase.TestCasePriorityName = testCase.TestCasePriorityName;
            remoteTestCase.TestCaseStatusName = testCase.TestCaseStatusName;
            remoteTestCase.TestCaseTypeName = testCase.TestCaseTypeName;
            remoteTestCase.ExecutionStatusName = testCase.ExecutionStatusName;
            remoteTestCase.ActualDuration = testCase.ActualDuration;
            remoteTestCase.IsSuspect = testCase.IsSuspect;
            remoteTestCase.IsTestSteps = testCase.IsTestSteps;
            remoteTestCase.ProjectId = testCase.ProjectId;
            remoteTestCase.ConcurrencyDate = testCase.ConcurrencyDate;
            remoteTestCase.IsAttachments = testCase.IsAttachments;
            remoteTestCase.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.TestCase;
            // Components are stored as one serialized text and turned into a list of ints here.
            remoteTestCase.ComponentIds = testCase.ComponentIds.FromDatabaseSerialization_List_Int32();
        }

        /// <summary>Populates a test case data object from the row of a test case in a release</summary>
        public static void PopulateTestCase(RemoteTestCase remoteTestCase, TestCaseReleaseView testCase)
        {
            // From a release row the creation date, automation ids, names other than the execution
            // status, the suspect, steps and attachment flags, the concurrency date and the
            // component ids are not set, so they keep the data object's current values.
            remoteTestCase.TestCaseId = testCase.TestCaseId;
            remoteTestCase.ExecutionStatusId = testCase.ExecutionStatusId;
            remoteTestCase.AuthorId = testCase.AuthorId;
            remoteTestCase.OwnerId = testCase.OwnerId;
            remoteTestCase.TestCasePriorityId = testCase.TestCasePriorityId;
            remoteTestCase.TestCaseTypeId = testCase.TestCaseTypeId;
            remoteTestCase.TestCaseStatusId = testCase.TestCaseStatusId;
            remoteTestCase.TestCaseFolderId = testCase.TestCaseFolderId;
            remoteTestCase.Name = testCase.Name;
            remoteTestCase.Description = testCase.Description;
            remoteTestCase.LastUpdateDate = testCase.LastUpdateDate;
            remoteTestCase.ExecutionDate = testCase.ExecutionDate;
            remoteTestCase.EstimatedDuration = testCase.EstimatedDuration;
            remoteTestCase.ExecutionStatusName = testCase.ExecutionStatusName;
            remoteTestCase.ActualDuration = testCase.ActualDuration;
            remoteTestCase.ProjectId = testCase.ProjectId;
            remoteTestCase.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.TestCase;
        }

        /// <summary>Populates a test case data object from the row of a test case in a test set</summary>
        public static void PopulateTestCase(RemoteTestCase remoteTestCase, TestSetTestCaseView testCase)
        {
            // From a test set row no author, type, status, folder, creation or update date is set;
            // it does carry the automation engine and attachment ids, the owner name and the steps
            // flag.
            remoteTestCase.TestCaseId = testCase.TestCaseId;
            remoteTestCase.ExecutionStatusId = testCase.ExecutionStatusId;
            remoteTestCase.OwnerId = testCase.OwnerId;
            remoteTestCase.TestCasePriorityId = testCase.TestCasePriorityId;
            remoteTestCase.AutomationEngineId = testCase.AutomationEngineId;
            remoteTestCase.AutomationAttachmentId = testCase.AutomationAttachmentId;
            remoteTestCase.Name = testCase.Name;
            remoteTestCase.Description = testCase.Description;
            remoteTestCase.ExecutionDate = testCase.ExecutionDate;
            remoteTestCase.EstimatedDuration = testCase.EstimatedDuration;
            remoteTestCase.OwnerName = testCase.OwnerName;
            remoteTestCase.ExecutionStatusName = testCase.ExecutionStatusName;
            remoteTestCase.ActualDuration = testCase.ActualDuration;
            remoteTestCase.IsTestSteps = testCase.IsTestSteps;
            remoteTestCase.ProjectId = testCase.ProjectId;
            remoteTestCase.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.TestCase;
        }

        /// <summary>Populates a test case folder data object from the folder entity</summary>
        public static void PopulateTestCaseFolder(RemoteTestCaseFolder remoteTestCaseFolder, TestCaseFolder testCaseFolder)
        {
            // Folder counts are copied per execution status: blocked, caution, failed, not
            // applicable, not run and passed.
            remoteTestCaseFolder.TestCaseFolderId = testCaseFolder.TestCaseFolderId;
            remoteTestCaseFolder.ProjectId = testCaseFolder.ProjectId;
            remoteTestCaseFolder.Name = testCaseFolder.Name;
            remoteTestCaseFolder.Description = testCaseFolder.Description;
            remoteTestCaseFolder.LastUpdateDate = testCaseFolder.LastUpdateDate;
            remoteTestCaseFolder.ExecutionDate = testCaseFolder.ExecutionDate;
            remoteTestCaseFolder.EstimatedDuration = testCaseFolder.EstimatedDuration;
            remoteTestCaseFolder.ParentTestCaseFolderId = testCaseFolder.ParentTestCaseFolderId;
            remoteTestCaseFolder.ActualDuration = testCaseFolder.ActualDuration;
            remoteTestCaseFolder.CountBlocked = testCaseFolder.CountBlocked;
            remoteTestCaseFolder.CountCaution = testCaseFolder.CountCaution;
            remoteTestCaseFolder.CountFailed = testCaseFolder.CountFailed;
            remoteTestCaseFolder.CountNotApplicable = testCaseFolder.CountNotApplicable;
            remoteTestCaseFolder.CountNotRun = testCaseFolder.CountNotRun;
            remoteTestCaseFolder.CountPassed = testCaseFolder.CountPassed;
        }

        /// <summary>Populates a test case folder data object from a folder of the folder hierarchy</summary>
        public static void PopulateTestCaseFolder(RemoteTestCaseFolder remoteTestCaseFolder, TestCaseFolderHierarchyView testCaseFolder)
        {
            // Hierarchy rows carry the indent level and parent but no description, dates or
            // counts.
            remoteTestCaseFolder.TestCaseFolderId = testCaseFolder.TestCaseFolderId;
            remoteTestCaseFolder.ProjectId = testCaseFolder.ProjectId;
            remoteTestCaseFolder.IndentLevel = testCaseFolder.IndentLevel;
            remoteTestCaseFolder.Name = testCaseFolder.Name;
            remoteTestCaseFolder.ParentTestCaseFolderId = testCaseFolder.ParentTestCaseFolderId;
        }

        /// <summary>Populates a test case folder data object from the row of a folder in a release</summary>
        public static void PopulateTestCaseFolder(RemoteTestCaseFolder remoteTestCaseFolder, TestCaseFolderReleaseView testCaseFolder)
        {
            // A release row fills the same fields as the folder entity, counts included.
            remoteTestCaseFolder.TestCaseFolderId = testCaseFolder.TestCaseFolderId;
            remoteTestCaseFolder.ProjectId = testCaseFolder.ProjectId;
            remoteTestCaseFolder.Name = testCaseFolder.Name;
            remoteTestCaseFolder.Description = testCaseFolder.Description;
            remoteTestCaseFolder.LastUpdateDate = testCaseFolder.LastUpdateDate;
            remoteTestCaseFolder.ExecutionDate = testCaseFolder.ExecutionDate;
            remoteTestCaseFolder.EstimatedDuration = testCaseFolder.EstimatedDuration;
            remoteTestCaseFolder.ParentTestCaseFolderId = testCaseFolder.ParentTestCaseFolderId;
            remoteTestCaseFolder.ActualDuration = testCaseFolder.ActualDuration;
            remoteTestCaseFolder.CountBlocked = testCaseFolder.CountBlocked;
            remoteTestCaseFolder.CountCaution = testCaseFolder.CountCaution;
            remoteTestCaseFolder.CountFailed = testCaseFolder.CountFailed;
            remoteTestCaseFolder.CountNotApplicable = testCaseFolder.CountNotApplicable;
            remoteTestCaseFolder.CountNotRun = testCaseFolder.CountNotRun;
            remoteTestCaseFolder.CountPassed = testCaseFolder.CountPassed;
        }

        /// <summary>Populates a test set data object from the test set's row</summary>
        public static void PopulateTestSet(RemoteTestSet remoteTestSet, TestSetView testSet)
        {
            // The full test set row also carries scheduling data: auto-schedule flag, dynamic
            // query, configuration set and build execute interval.
            remoteTestSet.TestSetId = testSet.TestSetId;
            remoteTestSet.TestSetStatusId = testSet.TestSetStatusId;
            remoteTestSet.CreatorId = testSet.CreatorId;
            remoteTestSet.OwnerId = testSet.OwnerId;
            remoteTestSet.ReleaseId = testSet.ReleaseId;
            remoteTestSet.AutomationHostId = testSet.AutomationHostId;
            remoteTestSet.TestRunTypeId = testSet.TestRunTypeId;
            remoteTestSet.RecurrenceId = testSet.RecurrenceId;
            remoteTestSet.Name = testSet.Name;
            remoteTestSet.Description = testSet.Description;
            remoteTestSet.CreationDate = testSet.CreationDate;
            remoteTestSet.LastUpdateDate = testSet.LastUpdateDate;
            remoteTestSet.PlannedDate = testSet.PlannedDate;
            remoteTestSet.ExecutionDate = testSet.ExecutionDate;
            remoteTestSet.CountPassed = testSet.CountPassed;
            remoteTestSet.CountFailed = testSet.CountFailed;
            remoteTestSet.CountCaution = testSet.CountCaution;
            remoteTestSet.CountBlocked = testSet.CountBlocked;
            remoteTestSet.CountNotRun = testSet.CountNotRun;
            remoteTestSet.CountNotApplicable = testSet.CountNotApplicable;
            remoteTestSet.CreatorName = testSet.CreatorName;
            remoteTestSet.OwnerName = testSet.OwnerName;
            remoteTestSet.TestSetStatusName = testSet.TestSetStatusName;
            remoteTestSet.ReleaseVersionNumber = testSet.ReleaseVersionNumber;
            remoteTestSet.TestSetFolderId = testSet.TestSetFolderId;
            remoteTestSet.EstimatedDuration = testSet.EstimatedDuration;
            remoteTestSet.ActualDuration = testSet.ActualDuration;
            remoteTestSet.IsAutoScheduled = testSet.IsAutoScheduled;
            remoteTestSet.IsDynamic = testSet.IsDynamic;
            remoteTestSet.DynamicQuery = testSet.DynamicQuery;
            remoteTestSet.TestConfigurationSetId = testSet.TestConfigurationSetId;
            remoteTestSet.BuildExecuteTimeInterval = testSet.BuildExecuteTimeInterval;
            remoteTestSet.ProjectId = testSet.ProjectId;
            remoteTestSet.ConcurrencyDate = testSet.ConcurrencyDate;
            remoteTestSet.IsAttachments = testSet.IsAttachments;
            remoteTestSet.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.TestSet;
        }

        /// <summary>Populates a test set data object from the row of a test set in a release</summary>
        public static void PopulateTestSet(RemoteTestSet remoteTestSet, TestSetReleaseView testSet)
        {
            // A release row fills only the ids, names, dates, counts and folder; creator,
            // automation, recurrence and concurrency date keep the data object's current values.
            remoteTestSet.TestSetId = testSet.TestSetId;
            remoteTestSet.TestSetStatusId = testSet.TestSetStatusId;
            remoteTestSet.OwnerId = testSet.OwnerId;
            remoteTestSet.ReleaseId = testSet.ReleaseId;
            remoteTestSet.Name = testSet.Name;
            remoteTestSet.Description = testSet.Description;
            remoteTestSet.LastUpdateDate = testSet.LastUpdateDate;
            remoteTestSet.PlannedDate = testSet.PlannedDate;
            remoteTestSet.ExecutionDate = testSet.ExecutionDate;
            remoteTestSet.CountPassed = testSet.CountPassed;
            remoteTestSet.CountFailed = testSet.CountFailed;
            remoteTestSet.CountCaution = testSet.CountCaution;
            remoteTestSet.CountBlocked = testSet.CountBlocked;
            remoteTestSet.CountNotRun = testSet.CountNotRun;
            remoteTestSet.CountNotApplicable = testSet.CountNotApplicable;
            remoteTestSet.TestSetFolderId = testSet.TestSetFolderId;
            remoteTestSet.ProjectId = testSet.ProjectId;
            remoteTestSet.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.TestSet;
        }

        /// <summary>Populates a test set folder data object from the folder entity</summary>
        public static void PopulateTestSetFolder(RemoteTestSetFolder remoteTestSetFolder, TestSetFolder testSetFolder)
        {
            // Folder counts are copied per execution status, as for test case folders.
            remoteTestSetFolder.TestSetFolderId = testSetFolder.TestSetFolderId;
            remoteTestSetFolder.ProjectId = testSetFolder.ProjectId;
            remoteTestSetFolder.Name = testSetFolder.Name;
            remoteTestSetFolder.Description = testSetFolder.Description;
            remoteTestSetFolder.CreationDate = testSetFolder.CreationDate;
            remoteTestSetFolder.LastUpdateDate = testSetFolder.LastUpdateDate;
            remoteTestSetFolder.ExecutionDate = testSetFolder.ExecutionDate;
            remoteTestSetFolder.EstimatedDuration = testSetFolder.EstimatedDuration;
            remoteTestSetFolder.ParentTestSetFolderId = testSetFolder.ParentTestSetFolderId;
            remoteTestSetFolder.ActualDuration = testSetFolder.ActualDuration;
            remoteTestSetFolder.CountBlocked = testSetFolder.CountBlocked;
            remoteTestSetFolder.CountCaution = testSetFolder.CountCaution;
            remoteTestSetFolder.CountFailed = testSetFolder.CountFailed;
            remoteTestSetFolder.CountNotApplicable = testSetFolder.CountNotApplicable;
            remoteTestSetFolder.CountNotRun = testSetFolder.CountNotRun;
            remoteTestSetFolder.CountPassed = testSetFolder.CountPassed;
        }

        /// <summary>Populates a test set folder data object from a folder of the folder hierarchy</summary>
        public static void PopulateTestSetFolder(RemoteTestSetFolder remoteTestSetFolder, TestSetFolderHierarchyView testSetFolder)
        {
            // Hierarchy rows carry the indent level and parent but no description, dates or
            // counts.
            remoteTestSetFolder.TestSetFolderId = testSetFolder.TestSetFolderId;
            remoteTestSetFolder.ProjectId = testSetFolder.ProjectId;
            remoteTestSetFolder.IndentLevel = testSetFolder.IndentLevel;
            remoteTestSetFolder.Name = testSetFolder.Name;
            remoteTestSetFolder.ParentTestSetFolderId = testSetFolder.ParentTestSetFolderId;
        }

        /// <summary>Populates a test set folder data object from the row of a folder in a release</summary>
        public static void PopulateTestSetFolder(RemoteTestSetFolder remoteTestSetFolder, TestSetFolderReleaseView testSetFolder)
        {
            // From a release row the creation date, estimated and actual durations are not set.
            remoteTestSetFolder.TestSetFolderId = testSetFolder.TestSetFolderId;
            remoteTestSetFolder.ProjectId = testSetFolder.ProjectId;
            remoteTestSetFolder.Name = testSetFolder.Name;
            remoteTestSetFolder.Description = testSetFolder.Description;
            remoteTestSetFolder.LastUpdateDate = testSetFolder.LastUpdateDate;
            remoteTestSetFolder.ExecutionDate = testSetFolder.ExecutionDate;
            remoteTestSetFolder.ParentTestSetFolderId = testSetFolder.ParentTestSetFolderId;
            remoteTestSetFolder.CountBlocked = testSetFolder.CountBlocked;
            remoteTestSetFolder.CountCaution = testSetFolder.CountCaution;
            remoteTestSetFolder.CountFailed = testSetFolder.CountFailed;
            remoteTestSetFolder.CountNotApplicable = testSetFolder.CountNotApplicable;
            remoteTestSetFolder.CountNotRun = testSetFolder.CountNotRun;
            remoteTestSetFolder.CountPassed = testSetFolder.CountPassed;
        }

        /// <summary>Populates a test step data object from the test step's row</summary>
        public static void PopulateTestStep(RemoteTestStep remoteTestStep, TestStepView testStep, int projectId)
        {
            // A plain copy of the step, with its position in the test case and any linked test
            // case id.
            remoteTestStep.TestStepId = testStep.TestStepId;
            remoteTestStep.TestCaseId = testStep.TestCaseId;
            remoteTestStep.ExecutionStatusId = testStep.ExecutionStatusId;
            remoteTestStep.Position = testStep.Position;
            remoteTestStep.Description = testStep.Description;
            remoteTestStep.ExpectedResult = testStep.ExpectedResult;
            remoteTestStep.SampleData = testStep.SampleData;
            remoteTestStep.LinkedTestCaseId = testStep.LinkedTestCaseId;
            remoteTestStep.LastUpdateDate = testStep.LastUpdateDate;
            remoteTestStep.ProjectId = testStep.ProjectId;
            remoteTestStep.ConcurrencyDate = testStep.ConcurrencyDate;
            remoteTestStep.IsAttachments = testStep.IsAttachments;
            // ProjectId was first copied from the row; this sets it from the projectId argument,
            // so the argument is the value the data object ends with.
            remoteTestStep.ProjectId = projectId;
            remoteTestStep.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.TestStep;
        }

        /// <summary>Populates a test configuration set data object from the configuration set entity</summary>
        public static void PopulateTestConfigurationSet(RemoteTestConfigurationSet remoteTestConfigurationSet, TestConfigurationSet testConfigurationSet)
        {
            // A plain copy of the configuration set's fields.
            remoteTestConfigurationSet.TestConfigurationSetId = testConfigurationSet.TestConfigurationSetId;
            remoteTestConfigurationSet.IsActive = testConfigurationSet.IsActive;
            remoteTestConfigurationSet.CreationDate = testConfigurationSet.CreationDate;
            remoteTestConfigurationSet.LastUpdatedDate = testConfigurationSet.LastUpdatedDate;
            remoteTestConfigurationSet.ConcurrencyDate = testConfigurationSet.ConcurrencyDate;
            remoteTestConfigurationSet.ProjectId = testConfigurationSet.ProjectId;
            remoteTestConfigurationSet.Name = testConfigurationSet.Name;
            remoteTestConfigurationSet.Description = testConfigurationSet.Description;
        }

        /// <summary>
        /// Populates the entries of a test configuration set data object (one entry per configuration, with its parameter values)
        /// </summary>
        public static void PopulateTestConfigurationEntries(RemoteTestConfigurationSet remoteTestConfigurationSet, List<TestConfigurationEntry> testConfigurationEntries)
        {
            // Entries start empty, so a null list returns here with an empty list and never null.
            remoteTestConfigurationSet.Entries = new List<RemoteTestConfigurationEntry>();
            if (testConfigurationEntries == null)
            {
                return;
            }
            // Rows are grouped by TestConfigurationEntryId, one data object per group; GroupBy
            // keeps groups in the order their first row appears and rows within a group in list
            // order. Rows (7, A), (7, B), (9, A) give entry 7 with two parameter values and entry
            // 9 with one.
            foreach (IGrouping<int, TestConfigurationEntry> configuration in testConfigurationEntries.GroupBy(e => e.TestConfigurationEntryId))
            {
                RemoteTestConfigurationEntry remoteEntry = new RemoteTestConfigurationEntry();
                remoteEntry.TestConfigurationEntryId = configuration.Key;
                remoteEntry.ParameterValues = new List<RemoteTestConfigurationParameterValue>();
                foreach (TestConfigurationEntry entry in configuration)
                {
                    RemoteTestConfigurationParameterValue parameterValue = new RemoteTestConfigurationParameterValue();
                    // Each row of the group becomes one parameter value with its id, name and
                    // value.
                    parameterValue.TestCaseParameterId = entry.TestCaseParameterId;
                    parameterValue.Name = entry.ParameterName;
                    parameterValue.Value = entry.ParameterValue;
                    remoteEntry.ParameterValues.Add(parameterValue);
                }
                remoteTestConfigurationSet.Entries.Add(remoteEntry);
            }
        }

        #endregion

        #region Tasks

        /// <summary>Populates a task folder data object from the folder entity</summary>
        public static void PopulateTaskFolder(RemoteTaskFolder remoteTaskFolder, TaskFolder taskFolder)
        {
            // The base folder fields only; the indent is added by the next overload when the
            // caller has one.
            remoteTaskFolder.TaskFolderId = taskFolder.TaskFolderId;
            remoteTaskFolder.ProjectId = taskFolder.ProjectId;
            remoteTaskFolder.Name = taskFolder.Name;
            remoteTaskFolder.ParentTaskFolderId = taskFolder.ParentTaskFolderId;
        }

        /// <summary>Populates a task folder data object from the folder entity, with its indent in the hierarchy</summary>
        public static void PopulateTaskFolder(RemoteTaskFolder remoteTaskFolder, TaskFolder taskFolder, string indentLevel)
        {
            // Fills the base fields through the two-argument overload, then adds the indent given
            // by the caller.
            PopulateTaskFolder(remoteTaskFolder, taskFolder);
            remoteTaskFolder.IndentLevel = indentLevel;
        }

        /// <summary>Populates a task folder data object from a folder of the folder hierarchy</summary>
        public static void PopulateTaskFolder(int projectId, RemoteTaskFolder remoteTaskFolder, TaskFolderHierarchyView taskFolder)
        {
            remoteTaskFolder.TaskFolderId = taskFolder.TaskFolderId;
            remoteTaskFolder.ProjectId = taskFolder.ProjectId;
            remoteTaskFolder.IndentLevel = taskFolder.IndentLevel;
            remoteTaskFolder.Name = taskFolder.Name;
            remoteTaskFolder.ParentTaskFolderId = taskFolder.ParentTaskFolderId;
            // The row's ProjectId is set first and then replaced by the projectId argument, so the
            // argument wins.
            remoteTaskFolder.ProjectId = projectId;
        }

        #endregion

        #region Test Runs

        /// <summary>Populates a test run data object from the test run entity</summary>
        public static void PopulateTestRun(RemoteTestRun remoteTestRun, TestRun testRun, int projectId)
        {
            // The run's fields are copied one to one from the entity.
            remoteTestRun.TestRunId = testRun.TestRunId;
            remoteTestRun.Name = testRun.Name;
            remoteTestRun.TestCaseId = testRun.TestCaseId;
            remoteTestRun.TestRunTypeId = testRun.TestRunTypeId;
            remoteTestRun.TesterId = testRun.TesterId;
            remoteTestRun.ExecutionStatusId = testRun.ExecutionStatusId;
            remoteTestRun.ReleaseId = testRun.ReleaseId;
            remoteTestRun.TestSetId = testRun.TestSetId;
            remoteTestRun.TestSetTestCaseId = testRun.TestSetTestCaseId;
            remoteTestRun.StartDate = testRun.StartDate;
            remoteTestRun.EndDate = testRun.EndDate;
            remoteTestRun.BuildId = testRun.BuildId;
            remoteTestRun.EstimatedDuration = testRun.EstimatedDuration;
            remoteTestRun.ActualDuration = testRun.ActualDuration;
            remoteTestRun.ProjectId = testRun.ProjectId;
            remoteTestRun.ConcurrencyDate = testRun.ConcurrencyDate;
            remoteTestRun.IsAttachments = testRun.IsAttachments;
            // The row's ProjectId is replaced by the projectId argument, so the argument wins.
            remoteTestRun.ProjectId = projectId;
            remoteTestRun.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.TestRun;
        }

        /// <summary>Populates a test run data object from the test run's row</summary>
        public static void PopulateTestRun(RemoteTestRun remoteTestRun, TestRunView testRun, int projectId)
        {
            // Same mapping as the entity overload, from the run's row.
            remoteTestRun.TestRunId = testRun.TestRunId;
            remoteTestRun.Name = testRun.Name;
            remoteTestRun.TestCaseId = testRun.TestCaseId;
            remoteTestRun.TestRunTypeId = testRun.TestRunTypeId;
            remoteTestRun.TesterId = testRun.TesterId;
            remoteTestRun.ExecutionStatusId = testRun.ExecutionStatusId;
            remoteTestRun.ReleaseId = testRun.ReleaseId;
            remoteTestRun.TestSetId = testRun.TestSetId;
            remoteTestRun.TestSetTestCaseId = testRun.TestSetTestCaseId;
            remoteTestRun.StartDate = testRun.StartDate;
            remoteTestRun.EndDate = testRun.EndDate;
            remoteTestRun.BuildId = testRun.BuildId;
            remoteTestRun.EstimatedDuration = testRun.EstimatedDuration;
            remoteTestRun.ActualDuration = testRun.ActualDuration;
            remoteTestRun.ProjectId = testRun.ProjectId;
            remoteTestRun.ConcurrencyDate = testRun.ConcurrencyDate;
            remoteTestRun.IsAttachments = testRun.IsAttachments;
            // The projectId argument again overrides the row's ProjectId.
            remoteTestRun.ProjectId = projectId;
            remoteTestRun.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.TestRun;
        }

        /// <summary>Populates an automated test run data object (with its steps) from the test run entity</summary>
        public static void PopulateAutomatedTestRun(RemoteAutomatedTestRun remoteTestRun, TestRun testRun, int projectId)
        {
            // The format id is only written when the run has one; otherwise the data object keeps
            // whatever it had.
            if (testRun.TestRunFormatId.HasValue)
            {
                remoteTestRun.TestRunFormatId = testRun.TestRunFormatId.Value;
            }
            // Runner and automation data are copied before the common run fields below.
            remoteTestRun.RunnerName = testRun.RunnerName;
            remoteTestRun.RunnerTestName = testRun.RunnerTestName;
            remoteTestRun.RunnerAssertCount = testRun.RunnerAssertCount;
            remoteTestRun.RunnerMessage = testRun.RunnerMessage;
            remoteTestRun.RunnerStackTrace = testRun.RunnerStackTrace;
            remoteTestRun.AutomationHostId = testRun.AutomationHostId;
            remoteTestRun.AutomationEngineId = testRun.AutomationEngineId;
            remoteTestRun.AutomationAttachmentId = testRun.AutomationAttachmentId;
            remoteTestRun.TestRunId = testRun.TestRunId;
            remoteTestRun.Name = testRun.Name;
            remoteTestRun.TestCaseId = testRun.TestCaseId;
            remoteTestRun.TestRunTypeId = testRun.TestRunTypeId;
            remoteTestRun.TesterId = testRun.TesterId;
            remoteTestRun.ExecutionStatusId = testRun.ExecutionStatusId;
            remoteTestRun.ReleaseId = testRun.ReleaseId;
            remoteTestRun.TestSetId = testRun.TestSetId;
            remoteTestRun.TestSetTestCaseId = testRun.TestSetTestCaseId;
            remoteTestRun.StartDate = testRun.StartDate;
            remoteTestRun.EndDate = testRun.EndDate;
            remoteTestRun.BuildId = testRun.BuildId;
            remoteTestRun.EstimatedDuration = testRun.EstimatedDuration;
            remoteTestRun.ActualDuration = testRun.ActualDuration;
            remoteTestRun.ProjectId = testRun.ProjectId;
            remoteTestRun.ConcurrencyDate = testRun.ConcurrencyDate;
            remoteTestRun.IsAttachments = testRun.IsAttachments;
            // The projectId argument overrides the run's ProjectId, as in the other run overloads.
            remoteTestRun.ProjectId = projectId;
            remoteTestRun.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.TestRun;
            // Steps are built from the entity's loaded steps; the row overload below sets no steps
            // but adds the engine token and scheduled date.
            remoteTestRun.TestRunSteps = PopulateTestRunSteps(testRun);
        }

        /// <summary>Populates an automated test run data object from the test run's row</summary>
        public static void PopulateAutomatedTestRun(RemoteAutomatedTestRun remoteTestRun, TestRunView testRun, int projectId)
        {
            if (testRun.TestRunFormatId.HasValue)
            {
                remoteTestRun.TestRunFormatId = testRun.TestRunFormatId.Value;
            }
            remoteTestRun.RunnerName = testRun.RunnerName;
            remoteTestRun.RunnerTestName = testRun.RunnerTestName;
            remoteTestRun.RunnerAssertCount = testRun.RunnerAssertCount;
            remoteTestRun.RunnerMessage = testRun.RunnerMessage;
            remoteTestRun.RunnerStackTrace = testRun.RunnerStackTrace;
            remoteTestRun.AutomationHostId = testRun.AutomationHostId;
            remoteTestRun.AutomationEngineId = testRun.AutomationEngineId;
            // Only the row carries the engine token and the scheduled date, so only this overload
            // fills them.
            remoteTestRun.AutomationEngineToken = testRun.AutomationEngineToken;
            remoteTestRun.AutomationAttachmentId = testRun.AutomationAttachmentId;
            remoteTestRun.ScheduledDate = testRun.ScheduledDate;
            remoteTestRun.TestRunId = testRun.TestRunId;
            remoteTestRun.Name = testRun.Name;
            remoteTestRun.TestCaseId = testRun.TestCaseId;
            remoteTestRun.TestRunTypeId = testRun.TestRunTypeId;
            remoteTestRun.TesterId = testRun.TesterId;
            remoteTestRun.ExecutionStatusId = testRun.ExecutionStatusId;
            remoteTestRun.ReleaseId = testRun.ReleaseId;
            remoteTestRun.TestSetId = testRun.TestSetId;
            remoteTestRun.TestSetTestCaseId = testRun.TestSetTestCaseId;
            remoteTestRun.StartDate = testRun.StartDate;
            remoteTestRun.EndDate = testRun.EndDate;
            remoteTestRun.BuildId = testRun.BuildId;
            remoteTestRun.EstimatedDuration = testRun.EstimatedDuration;
            remoteTestRun.ActualDuration = testRun.ActualDuration;
            remoteTestRun.ProjectId = testRun.ProjectId;
            remoteTestRun.ConcurrencyDate = testRun.ConcurrencyDate;
            remoteTestRun.IsAttachments = testRun.IsAttachments;
            remoteTestRun.ProjectId = projectId;
            remoteTestRun.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.TestRun;
        }

        /// <summary>Populates a manual test run data object (with its steps) from the test run entity</summary>
        public static void PopulateManualTestRun(RemoteManualTestRun remoteTestRun, TestRun testRun, int projectId)
        {
            // A manual run gets the common run fields and its steps but no runner or automation
            // data.
            remoteTestRun.TestRunId = testRun.TestRunId;
            remoteTestRun.Name = testRun.Name;
            remoteTestRun.TestCaseId = testRun.TestCaseId;
            remoteTestRun.TestRunTypeId = testRun.TestRunTypeId;
            remoteTestRun.TesterId = testRun.TesterId;
            remoteTestRun.ExecutionStatusId = testRun.ExecutionStatusId;
            remoteTestRun.ReleaseId = testRun.ReleaseId;
            remoteTestRun.TestSetId = testRun.TestSetId;
            remoteTestRun.TestSetTestCaseId = testRun.TestSetTestCaseId;
            remoteTestRun.StartDate = testRun.StartDate;
            remoteTestRun.EndDate = testRun.EndDate;
            remoteTestRun.BuildId = testRun.BuildId;
            remoteTestRun.EstimatedDuration = testRun.EstimatedDuration;
            remoteTestRun.ActualDuration = testRun.ActualDuration;
            remoteTestRun.ProjectId = testRun.ProjectId;
            remoteTestRun.ConcurrencyDate = testRun.ConcurrencyDate;
            remoteTestRun.IsAttachments = testRun.IsAttachments;
            remoteTestRun.ProjectId = projectId;
            remoteTestRun.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.TestRun;
            // The steps are built by the same helper as for automated runs.
            remoteTestRun.TestRunSteps = PopulateTestRunSteps(testRun);
        }

        /// <summary>
        /// Makes the data objects of the steps of a test run
        /// </summary>
        private static List<RemoteTestRunStep> PopulateTestRunSteps(TestRun testRun)
        {
            // A run without loaded steps gives an empty list rather than null.
            List<RemoteTestRunStep> remoteTestRunSteps = new List<RemoteTestRunStep>();
            if (testRun.TestRunSteps == null)
            {
                return remoteTestRunSteps;
            }
            // Each step is copied in the order of the entity's collection, with its expected and
            // actual results, sample data, duration and start and end dates.
            foreach (TestRunStep testRunStep in testRun.TestRunSteps)
            {
                RemoteTestRunStep remoteTestRunStep = new RemoteTestRunStep();
                remoteTestRunStep.TestRunStepId = testRunStep.TestRunStepId;
                remoteTestRunStep.TestRunId = testRunStep.TestRunId;
                remoteTestRunStep.TestStepId = testRunStep.TestStepId;
                remoteTestRunStep.TestCaseId = testRunStep.TestCaseId;
                remoteTestRunStep.ExecutionStatusId = testRunStep.ExecutionStatusId;
                remoteTestRunStep.Position = testRunStep.Position;
                remoteTestRunStep.Description = testRunStep.Description;
                remoteTestRunStep.ExpectedResult = testRunStep.ExpectedResult;
                remoteTestRunStep.SampleData = testRunStep.SampleData;
                remoteTestRunStep.ActualResult = testRunStep.ActualResult;
                remoteTestRunStep.ActualDuration = testRunStep.ActualDuration;
                remoteTestRunStep.StartDate = testRunStep.StartDate;
                remoteTestRunStep.EndDate = testRunStep.EndDate;
                remoteTestRunSteps.Add(remoteTestRunStep);
            }
            return remoteTestRunSteps;
        }

        #endregion

        #region Automation and Builds

        /// <summary>Populates an automation engine data object from the automation engine entity</summary>
        public static void PopulateAutomationEngine(RemoteAutomationEngine remoteAutomationEngine, AutomationEngine automationEngine)
        {
            // The engine's token is copied along with its name and description; IsActive becomes
            // Active.
            remoteAutomationEngine.AutomationEngineId = automationEngine.AutomationEngineId;
            remoteAutomationEngine.Name = automationEngine.Name;
            remoteAutomationEngine.Token = automationEngine.Token;
            remoteAutomationEngine.Description = automationEngine.Description;
            remoteAutomationEngine.Active = automationEngine.IsActive;
        }

        /// <summary>Populates an automation host data object from the automation host's row</summary>
        public static void PopulateAutomationHost(RemoteAutomationHost remoteAutomationHost, AutomationHostView automationHost)
        {
            // Hosts are artifacts, so the type id is stamped from the enum along with the
            // attachment flag and concurrency date.
            remoteAutomationHost.AutomationHostId = automationHost.AutomationHostId;
            remoteAutomationHost.Name = automationHost.Name;
            remoteAutomationHost.Token = automationHost.Token;
            remoteAutomationHost.Description = automationHost.Description;
            remoteAutomationHost.LastUpdateDate = automationHost.LastUpdateDate;
            remoteAutomationHost.Active = automationHost.IsActive;
            remoteAutomationHost.LastContactDate = automationHost.LastContactDate;
            remoteAutomationHost.ProjectId = automationHost.ProjectId;
            remoteAutomationHost.ConcurrencyDate = automationHost.ConcurrencyDate;
            remoteAutomationHost.IsAttachments = automationHost.IsAttachments;
            remoteAutomationHost.ArtifactTypeId = (int)Artifact.ArtifactTypeEnum.AutomationHost;
        }

        /// <summary>Populates a build data object from the build entity</summary>
        public static void PopulateBuild(RemoteBuild remoteBuild, Build build)
        {
            remoteBuild.BuildId = build.BuildId;
            remoteBuild.BuildStatusId = build.BuildStatusId;
            remoteBuild.ProjectId = build.ProjectId;
            remoteBuild.ReleaseId = build.ReleaseId;
            remoteBuild.Name = build.Name;
            remoteBuild.Description = build.Description;
            remoteBuild.LastUpdateDate = build.LastUpdateDate;
            remoteBuild.CreationDate = build.CreationDate;
            // The status name is the enum member's name for the status id, or null if the enum
            // does not define it.
            remoteBuild.BuildStatusName = Enum.GetName(typeof(Build.BuildStatusEnum), build.BuildStatusId);
        }

        /// <summary>Populates a build revision data object from the build's source code revision</summary>
        public static void PopulateBuildSourceCode(RemoteBuildSourceCode remoteBuildSourceCode, BuildSourceCode buildSourceCode)
        {
            // Only the build id, revision key and creation date are copied.
            remoteBuildSourceCode.BuildId = buildSourceCode.BuildId;
            remoteBuildSourceCode.RevisionKey = buildSourceCode.RevisionKey;
            remoteBuildSourceCode.CreationDate = buildSourceCode.CreationDate;
        }

        #endregion

        #region Documents

        /// <summary>Populates a document folder data object from the folder entity</summary>
        public static void PopulateDocumentFolder(RemoteDocumentFolder remoteDocumentFolder, ProjectAttachmentFolder projectAttachmentFolder)
        {
            // The base folder fields; hierarchy rows in the next overload also carry the indent.
            remoteDocumentFolder.ProjectAttachmentFolderId = projectAttachmentFolder.ProjectAttachmentFolderId;
            remoteDocumentFolder.ProjectId = projectAttachmentFolder.ProjectId;
            remoteDocumentFolder.ParentProjectAttachmentFolderId = projectAttachmentFolder.ParentProjectAttachmentFolderId;
            remoteDocumentFolder.Name = projectAttachmentFolder.Name;
        }

        /// <summary>Populates a document folder data object from a folder of the folder hierarchy</summary>
        public static void PopulateDocumentFolder(RemoteDocumentFolder remoteDocumentFolder, ProjectAttachmentFolderHierarchy projectAttachmentFolder)
        {
            remoteDocumentFolder.ProjectAttachmentFolderId = projectAttachmentFolder.ProjectAttachmentFolderId;
            remoteDocumentFolder.ProjectId = projectAttachmentFolder.ProjectId;
            remoteDocumentFolder.ParentProjectAttachmentFolderId = projectAttachmentFolder.ParentProjectAttachmentFolderId;
            remoteDocumentFolder.Name = projectAttachmentFolder.Name;
            // The indent level is only available on hierarchy rows.
            remoteDocumentFolder.IndentLevel = projectAttachmentFolder.IndentLevel;
        }

        /// <summary>Populates a document type data object from the document type entity</summary>
        public static void PopulateDocumentType(int projectId, RemoteDocumentType remoteDocumentType, DocumentType documentType)
        {
            // Types are read without a project, so ProjectId comes from the argument, and the
            // type's DocumentTypeId is sent as ProjectAttachmentTypeId.
            remoteDocumentType.Name = documentType.Name;
            remoteDocumentType.Description = documentType.Description;
            remoteDocumentType.Active = documentType.IsActive;
            remoteDocumentType.ProjectId = projectId;
            remoteDocumentType.ProjectAttachmentTypeId = documentType.DocumentTypeId;
            remoteDocumentType.Default = documentType.IsDefault;
        }

        /// <summary>Populates a document version data object from the version's row</summary>
        public static void PopulateDocumentVersion(RemoteDocumentVersion remoteDocumentVersion, AttachmentVersionView attachmentVersion)
        {
            // The version's Filename is sent as FilenameOrUrl, matching the document data object.
            remoteDocumentVersion.AttachmentVersionId = attachmentVersion.AttachmentVersionId;
            remoteDocumentVersion.AttachmentId = attachmentVersion.AttachmentId;
            remoteDocumentVersion.AuthorId = attachmentVersion.AuthorId;
            remoteDocumentVersion.Description = attachmentVersion.Description;
            remoteDocumentVersion.UploadDate = attachmentVersion.UploadDate;
            remoteDocumentVersion.Size = attachmentVersion.Size;
            remoteDocumentVersion.VersionNumber = attachmentVersion.VersionNumber;
            remoteDocumentVersion.AuthorName = attachmentVersion.AuthorName;
            remoteDocumentVersion.FilenameOrUrl = attachmentVersion.Filename;
        }

        #endregion

        #region Source Code

        /// <summary>Populates a source code branch data object from the branch of the repository</summary>
        public static void PopulateSourceCodeBranch(RemoteSourceCodeBranch remoteSourceCodeBranch, SourceCodeBranch sourceCodeBranch)
        {
            // The branch key becomes the data object's Id.
            remoteSourceCodeBranch.Id = sourceCodeBranch.BranchKey;
            remoteSourceCodeBranch.Name = sourceCodeBranch.Name;
            remoteSourceCodeBranch.IsDefault = sourceCodeBranch.IsDefault;
        }

        /// <summary>Populates a source code folder data object from the folder of the repository</summary>
        public static void PopulateSourceCodeFolder(RemoteSourceCodeFolder remoteSourceCodeFolder, SourceCodeFolder sourceCodeFolder)
        {
            // The folder key becomes the data object's Id.
            remoteSourceCodeFolder.Id = sourceCodeFolder.FolderKey;
            remoteSourceCodeFolder.Name = sourceCodeFolder.Name;
            remoteSourceCodeFolder.IsRoot = sourceCodeFolder.IsRoot;
        }

        /// <summary>Populates a source code file data object (with its last revision) from the file of the repository</summary>
        public static void PopulateSourceCodeFile(RemoteSourceCodeFile remoteSourceCodeFile, SourceCodeFile sourceCodeFile)
        {
            // The file key becomes the data object's Id.
            remoteSourceCodeFile.Id = sourceCodeFile.FileKey;
            remoteSourceCodeFile.Name = sourceCodeFile.Name;
            remoteSourceCodeFile.Path = sourceCodeFile.Path;
            remoteSourceCodeFile.Size = sourceCodeFile.Size;
            remoteSourceCodeFile.AuthorName = sourceCodeFile.AuthorName;
            remoteSourceCodeFile.LastUpdateDate = sourceCodeFile.LastUpdateDate;
            remoteSourceCodeFile.Action = sourceCodeFile.Action;
            // LastRevision is built from the file's own revision key and name, and reuses the
            // file's author and last update date.
            remoteSourceCodeFile.LastRevision = new RemoteSourceCodeRevision();
            remoteSourceCodeFile.LastRevision.Id = sourceCodeFile.RevisionKey;
            remoteSourceCodeFile.LastRevision.Name = sourceCodeFile.RevisionName;
            remoteSourceCodeFile.LastRevision.AuthorName = sourceCodeFile.AuthorName;
            remoteSourceCodeFile.LastRevision.UpdateDate = sourceCodeFile.LastUpdateDate;
        }

        /// <summary>Populates a source code revision data object from the commit of the repository</summary>
        public static void PopulateSourceCodeRevision(RemoteSourceCodeRevision remoteSourceCodeRevision, SourceCodeCommit sourceCodeCommit)
        {
            // The commit's revision key becomes the Id, along with its message and the content and
            // properties change flags.
            remoteSourceCodeRevision.Id = sourceCodeCommit.RevisionKey;
            remoteSourceCodeRevision.Name = sourceCodeCommit.Name;
            remoteSourceCodeRevision.AuthorName = sourceCodeCommit.AuthorName;
            remoteSourceCodeRevision.Message = sourceCodeCommit.Message;
            remoteSourceCodeRevision.UpdateDate = sourceCodeCommit.UpdateDate;
            remoteSourceCodeRevision.ContentChanged = sourceCodeCommit.ContentChanged;
            remoteSourceCodeRevision.PropertiesChanged = sourceCodeCommit.PropertiesChanged;
        }

        #endregion
    }
}
