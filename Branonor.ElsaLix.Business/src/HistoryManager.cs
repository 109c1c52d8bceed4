using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Npgsql;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Records and retrieves the change history of the artifacts: a change set (who changed which artifact when,
    /// and how: added, modified, deleted, ...) with the changed fields and their old and new values
    /// </summary>
    public class HistoryManager : ManagerBase
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.HistoryManager::";

        /// <summary>The fields that are not recorded (keys, bookkeeping dates and cached figures)</summary>
        private static readonly HashSet<string> ignoredFields = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "ProjectId", "LastUpdateDate", "ConcurrencyDate", "CreationDate", "IsAttachments", "IndentLevel",
            "CountPassed", "CountFailed", "CountCaution", "CountBlocked", "CountNotRun", "CountNotApplicable"
        };

        /// <summary>The columns of VW_HISTORYCHANGE_LIST that the sorts and filters can name (property -> column)</summary>
        private static readonly Dictionary<string, string> changeColumns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "ArtifactHistoryId", "ARTIFACT_HISTORY_ID" }, { "ChangeSetId", "CHANGE_SET_ID" }, { "ChangeDate", "CHANGE_DATE" },
            { "FieldName", "FIELD_NAME" }, { "FieldCaption", "FIELD_CAPTION" }, { "OldValue", "OLD_VALUE" }, { "NewValue", "NEW_VALUE" },
            { "UserId", "USER_ID" }, { "UserName", "USER_NAME" }, { "ChangerName", "USER_NAME" }, { "ChangeTypeId", "CHANGE_TYPE_ID" },
            { "ChangeTypeName", "CHANGE_TYPE_NAME" }, { "ArtifactFieldId", "ARTIFACT_FIELD_ID" }, { "CustomPropertyId", "CUSTOM_PROPERTY_ID" }
        };

        #region Retrieval

        /// <summary>
        /// Retrieves the changed fields of an artifact
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="artifactId">The artifact</param>
        /// <param name="artifactType">The type of the artifact</param>
        /// <param name="sortProperty">The field to sort by (null: by date, newest first)</param>
        /// <param name="sortAscending">Sort ascending</param>
        /// <param name="filters">Filters: field name -> value (text matches the start; DateRange, int)</param>
        /// <param name="startRow">The first row (1-based; -1 for all rows)</param>
        /// <param name="numberOfRows">The number of rows</param>
        /// <param name="utcOffset">The offset of the user's time zone (hours), for the date filters</param>
        /// <param name="includeDeleted">Also when the artifact is deleted (else a deleted artifact has no history)</param>
        /// <returns>The changes</returns>
        public List<HistoryChangeView> RetrieveByArtifactId(int projectId, int artifactId, Artifact.ArtifactTypeEnum artifactType, string sortProperty, bool sortAscending,
            Hashtable filters, int startRow, int numberOfRows, double utcOffset, bool includeDeleted)
        {
            int count;
            return RetrieveByArtifactId(projectId, artifactId, artifactType, sortProperty, sortAscending, filters, startRow, numberOfRows, out count, includeDeleted, utcOffset);
        }

        /// <summary>
        /// Retrieves the changed fields of an artifact, with their number
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="artifactId">The artifact</param>
        /// <param name="artifactType">The type of the artifact</param>
        /// <param name="sortProperty">The field to sort by (null: by date, newest first)</param>
        /// <param name="sortAscending">Sort ascending</param>
        /// <param name="filters">Filters: field name -> value (text matches the start; DateRange, int)</param>
        /// <param name="startRow">The first row (1-based; -1 for all rows)</param>
        /// <param name="numberOfRows">The number of rows</param>
        /// <param name="count">The number of changes that match</param>
        /// <param name="includeDeleted">Also when the artifact is deleted (else a deleted artifact has no history)</param>
        /// <param name="utcOffset">The offset of the user's time zone (hours), for the date filters</param>
        /// <returns>The changes</returns>
        public List<HistoryChangeView> RetrieveByArtifactId(int projectId, int artifactId, Artifact.ArtifactTypeEnum artifactType, string sortProperty, bool sortAscending,
            Hashtable filters, int startRow, int numberOfRows, out double count, bool includeDeleted, double utcOffset = 0)
        {
            int intCount;
            List<HistoryChangeView> changes = RetrieveByArtifactId(projectId, artifactId, artifactType, sortProperty, sortAscending, filters, startRow, numberOfRows, out intCount, includeDeleted, utcOffset);
            count = intCount;
            return changes;
        }

        /// <summary>
        /// Retrieves the changed fields of an artifact, with their number
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="artifactId">The artifact</param>
        /// <param name="artifactType">The type of the artifact</param>
        /// <param name="sortProperty">The field to sort by (null: by date, newest first)</param>
        /// <param name="sortAscending">Sort ascending</param>
        /// <param name="filters">Filters: field name -> value (text matches the start; DateRange, int)</param>
        /// <param name="startRow">The first row (1-based; -1 for all rows)</param>
        /// <param name="numberOfRows">The number of rows</param>
        /// <param name="count">The number of changes that match</param>
        /// <param name="includeDeleted">Also when the artifact is deleted (else a deleted artifact has no history)</param>
        /// <param name="utcOffset">The offset of the user's time zone (hours), for the date filters</param>
        /// <returns>The changes</returns>
        public List<HistoryChangeView> RetrieveByArtifactId(int projectId, int artifactId, Artifact.ArtifactTypeEnum artifactType, string sortProperty, bool sortAscending,
            Hashtable filters, int startRow, int numberOfRows, out int count, bool includeDeleted, double utcOffset = 0)
        {
            const string METHOD_NAME = "RetrieveByArtifactId";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            count = 0;
            if (!includeDeleted && IsArtifactDeleted(artifactType, artifactId))
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                return new List<HistoryChangeView>();
            }

            List<NpgsqlParameter> parameters = new List<NpgsqlParameter>
            {
                new NpgsqlParameter("ProjectId", projectId),
                new NpgsqlParameter("ArtifactId", artifactId),
                new NpgsqlParameter("ArtifactTypeId", (int)artifactType)
            };
            StringBuilder where = new StringBuilder(" WHERE PROJECT_ID = @ProjectId AND ARTIFACT_ID = @ArtifactId AND ARTIFACT_TYPE_ID = @ArtifactTypeId");
            if (filters != null)
            {
                int index = 0;
                foreach (DictionaryEntry filter in filters)
                {
                    string column;
                    if (filter.Value == null || !changeColumns.TryGetValue(filter.Key as string ?? "", out column))
                    {
                        continue;
                    }
                    string name = "Filter" + (index++);
                    if (filter.Value is DateRange)
                    {
                        DateRange range = (DateRange)filter.Value;
                        if (range.StartDate.HasValue)
                        {
                            where.Append(" AND " + column + " >= @" + name + "S");
                            parameters.Add(new NpgsqlParameter(name + "S", range.StartDate.Value.AddHours(-utcOffset)));
                        }
                        if (range.EndDate.HasValue)
                        {
                            where.Append(" AND " + column + " <= @" + name + "E");
                            parameters.Add(new NpgsqlParameter(name + "E", (range.ConsiderTimes ? range.EndDate.Value : range.EndDate.Value.Date.AddDays(1).AddTicks(-1)).AddHours(-utcOffset)));
                        }
                    }
                    else if (filter.Value is int || filter.Value is long)
                    {
                        where.Append(" AND " + column + " = @" + name);
                        parameters.Add(new NpgsqlParameter(name, Convert.ToInt64(filter.Value)));
                    }
                    else if (filter.Value is MultiValueFilter)
                    {
                        List<int> values = ((MultiValueFilter)filter.Value).Values;
                        where.Append(" AND " + column + " = ANY(@" + name + ")");
                        parameters.Add(new NpgsqlParameter(name, values.Select(v => (long)v).ToArray()));
                    }
                    else
                    {
                        where.Append(" AND CAST(" + column + " AS TEXT) ILIKE @" + name);
                        parameters.Add(new NpgsqlParameter(name, UserManager.EscapeLike(Convert.ToString(filter.Value, CultureInfo.InvariantCulture)) + "%"));
                    }
                }
            }

            string sortColumn;
            string orderBy = (!String.IsNullOrEmpty(sortProperty) && changeColumns.TryGetValue(sortProperty, out sortColumn))
                ? sortColumn + (sortAscending ? " ASC" : " DESC") + ", ARTIFACT_HISTORY_ID" + (sortAscending ? " ASC" : " DESC")
                : "CHANGE_DATE DESC, ARTIFACT_HISTORY_ID DESC";
            string paging = "";
            if (startRow >= 0 && numberOfRows > 0)
            {
                paging = " OFFSET @StartRow LIMIT @NumberOfRows";
            }

            List<HistoryChangeView> changes = new List<HistoryChangeView>();
            using (NpgsqlConnection connection = OpenConnection())
            {
                using (NpgsqlCommand command = new NpgsqlCommand("SELECT COUNT(*) FROM VW_HISTORYCHANGE_LIST" + where, connection))
                {
                    command.Parameters.AddRange(parameters.Select(p => p.Clone()).ToArray());
                    count = Convert.ToInt32(command.ExecuteScalar());
                }
                using (NpgsqlCommand command = new NpgsqlCommand("SELECT * FROM VW_HISTORYCHANGE_LIST" + where + " ORDER BY " + orderBy + paging, connection))
                {
                    command.Parameters.AddRange(parameters.Select(p => p.Clone()).ToArray());
                    if (paging.Length > 0)
                    {
                        command.Parameters.AddWithValue("StartRow", Math.Max(0, startRow - 1));
                        command.Parameters.AddWithValue("NumberOfRows", numberOfRows);
                    }
                    using (NpgsqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            changes.Add(Map<HistoryChangeView>(reader));
                        }
                    }
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return changes;
        }

        /// <summary>
        /// Retrieves a change set with its changed fields
        /// </summary>
        /// <param name="changeSetId">The change set</param>
        /// <param name="includeDeleted">Also when the artifact is deleted</param>
        /// <returns>The change set, null if there is none</returns>
        public HistoryChangeSet RetrieveChangeSetById(long changeSetId, bool includeDeleted)
        {
            const string METHOD_NAME = "RetrieveChangeSetById";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            HistoryChangeSet changeSet = QueryFirst<HistoryChangeSet>("SELECT * FROM TST_HISTORY_CHANGESET WHERE CHANGE_SET_ID = @ChangeSetId", new { ChangeSetId = changeSetId });
            if (changeSet != null && !includeDeleted && IsArtifactDeleted((Artifact.ArtifactTypeEnum)changeSet.ArtifactTypeId, changeSet.ArtifactId))
            {
                changeSet = null;
            }
            if (changeSet != null)
            {
                changeSet.Details = new TrackableCollection<HistoryDetail>(Query<HistoryDetail>(
                    "SELECT * FROM TST_HISTORY_DETAIL WHERE CHANGE_SET_ID = @ChangeSetId ORDER BY ARTIFACT_HISTORY_ID", new { ChangeSetId = changeSetId }));
                foreach (HistoryDetail detail in changeSet.Details)
                {
                    detail.ChangeSet = changeSet;
                }
                changeSet.AcceptChanges();
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return changeSet;
        }

        /// <summary>
        /// Is an artifact marked as deleted (IS_DELETED of its row)
        /// </summary>
        private static bool IsArtifactDeleted(Artifact.ArtifactTypeEnum artifactType, int artifactId)
        {
            string deleted = Scalar<string>("SELECT FN_ARTIFACT_COLUMN(@ArtifactTypeId, @ArtifactId, 'IS_DELETED')", new { ArtifactTypeId = (int)artifactType, ArtifactId = artifactId });
            return deleted != null && (deleted.Equals("true", StringComparison.OrdinalIgnoreCase) || deleted == "t");
        }

        #endregion

        #region Recording

        /// <summary>
        /// Records a change set without fields (e.g. the creation or the deletion of an artifact)
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="userId">The user who made the change</param>
        /// <param name="artifactType">The type of the artifact</param>
        /// <param name="artifactId">The artifact</param>
        /// <param name="artifactDesc">The name of the artifact</param>
        /// <param name="changeType">Added, Deleted, Undelete, ...</param>
        /// <param name="changeDate">When (null: now)</param>
        /// <returns>The id of the change set</returns>
        public long RecordChangeSet(int projectId, int userId, Artifact.ArtifactTypeEnum artifactType, int artifactId, string artifactDesc,
            HistoryChangeSet.ChangeSetTypeEnum changeType, DateTime? changeDate = null)
        {
            return InsertChangeSet(projectId, userId, artifactType, artifactId, artifactDesc, changeType, changeDate ?? DateTime.UtcNow, null);
        }

        /// <summary>
        /// Records the changes made to an entity since its tracking started: a change set of the type Modified with
        /// one row per changed field (old and new value, from the entity's change tracker). Nothing is recorded if
        /// no field changed.
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="userId">The user who made the change</param>
        /// <param name="artifactType">The type of the artifact</param>
        /// <param name="artifactId">The artifact</param>
        /// <param name="artifactDesc">The name of the artifact</param>
        /// <param name="entity">The changed entity (tracked)</param>
        /// <param name="changeSetId">An existing change set to add the fields to (null: a new one)</param>
        /// <param name="changeDate">When (null: now)</param>
        /// <returns>The id of the change set, null if nothing changed</returns>
        public long? RecordChanges(int projectId, int userId, Artifact.ArtifactTypeEnum artifactType, int artifactId, string artifactDesc, Entity entity,
            long? changeSetId = null, DateTime? changeDate = null)
        {
            const string METHOD_NAME = "RecordChanges";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            List<HistoryDetail> details = new List<HistoryDetail>();
            if (entity != null && entity.ChangeTracker.ChangeTrackingEnabled)
            {
                foreach (string propertyName in entity.ChangeTracker.ChangedProperties)
                {
                    if (ignoredFields.Contains(propertyName))
                    {
                        continue;
                    }
                    PropertyInfo property = entity.GetType().GetProperty(propertyName);
                    object oldValue;
                    entity.ChangeTracker.OriginalValues.TryGetValue(propertyName, out oldValue);
                    object newValue = property.GetValue(entity, null);
                    details.Add(CreateDetail(propertyName, null, null, oldValue, newValue));
                }
            }
            long? id = RecordDetails(projectId, userId, artifactType, artifactId, artifactDesc, details, changeSetId, changeDate);

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return id;
        }

        /// <summary>
        /// Records changed fields (in a new change set of the type Modified, or an existing one)
        /// </summary>
        /// <returns>The id of the change set, null if there were no fields</returns>
        internal long? RecordDetails(int projectId, int userId, Artifact.ArtifactTypeEnum artifactType, int artifactId, string artifactDesc,
            List<HistoryDetail> details, long? changeSetId, DateTime? changeDate)
        {
            if (details.Count == 0)
            {
                return null;
            }
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlTransaction transaction = connection.BeginTransaction())
            {
                long id = changeSetId ?? InsertChangeSet(connection, transaction, projectId, userId, artifactType, artifactId, artifactDesc,
                    HistoryChangeSet.ChangeSetTypeEnum.Modified, changeDate ?? DateTime.UtcNow, null);
                foreach (HistoryDetail detail in details)
                {
                    detail.ChangeSetId = id;
                    using (NpgsqlCommand command = new NpgsqlCommand(
                        "INSERT INTO TST_HISTORY_DETAIL (CHANGE_SET_ID, ARTIFACT_FIELD_ID, CUSTOM_PROPERTY_ID, FIELD_NAME, FIELD_CAPTION, OLD_VALUE, NEW_VALUE, " +
                        "OLD_VALUE_INT, NEW_VALUE_INT, OLD_VALUE_DATE, NEW_VALUE_DATE) VALUES (@ChangeSetId, " +
                        "COALESCE(@ArtifactFieldId, (SELECT ARTIFACT_FIELD_ID FROM TST_ARTIFACT_FIELD WHERE ARTIFACT_TYPE_ID = @ArtifactTypeId AND NAME = @FieldName)), " +
                        "@CustomPropertyId, @FieldName, @FieldCaption, @OldValue, @NewValue, @OldValueInt, @NewValueInt, @OldValueDate, @NewValueDate) RETURNING ARTIFACT_HISTORY_ID",
                        connection, transaction))
                    {
                        command.Parameters.AddWithValue("ChangeSetId", id);
                        command.Parameters.AddWithValue("ArtifactTypeId", (int)artifactType);
                        command.Parameters.Add(Nullable("ArtifactFieldId", NpgsqlTypes.NpgsqlDbType.Integer, detail.ArtifactFieldId));
                        command.Parameters.Add(Nullable("CustomPropertyId", NpgsqlTypes.NpgsqlDbType.Integer, detail.CustomPropertyId));
                        command.Parameters.AddWithValue("FieldName", Truncate(detail.FieldName, 50));
                        command.Parameters.Add(Nullable("FieldCaption", NpgsqlTypes.NpgsqlDbType.Varchar, Truncate(detail.FieldCaption, 100)));
                        command.Parameters.Add(Nullable("OldValue", NpgsqlTypes.NpgsqlDbType.Text, detail.OldValue));
                        command.Parameters.Add(Nullable("NewValue", NpgsqlTypes.NpgsqlDbType.Text, detail.NewValue));
                        command.Parameters.Add(Nullable("OldValueInt", NpgsqlTypes.NpgsqlDbType.Integer, detail.OldValueInt));
                        command.Parameters.Add(Nullable("NewValueInt", NpgsqlTypes.NpgsqlDbType.Integer, detail.NewValueInt));
                        command.Parameters.Add(Nullable("OldValueDate", NpgsqlTypes.NpgsqlDbType.Timestamp, detail.OldValueDate));
                        command.Parameters.Add(Nullable("NewValueDate", NpgsqlTypes.NpgsqlDbType.Timestamp, detail.NewValueDate));
                        detail.ArtifactHistoryId = Convert.ToInt64(command.ExecuteScalar());
                    }
                }
                transaction.Commit();
                return id;
            }
        }

        /// <summary>
        /// Makes the record of one changed field
        /// </summary>
        internal static HistoryDetail CreateDetail(string fieldName, string fieldCaption, int? customPropertyId, object oldValue, object newValue)
        {
            HistoryDetail detail = new HistoryDetail();
            detail.FieldName = fieldName;
            detail.FieldCaption = fieldCaption ?? fieldName;
            detail.CustomPropertyId = customPropertyId;
            detail.OldValue = ToText(oldValue);
            detail.NewValue = ToText(newValue);
            if (oldValue is int)
            {
                detail.OldValueInt = (int)oldValue;
            }
            if (newValue is int)
            {
                detail.NewValueInt = (int)newValue;
            }
            if (oldValue is DateTime)
            {
                detail.OldValueDate = (DateTime)oldValue;
            }
            if (newValue is DateTime)
            {
                detail.NewValueDate = (DateTime)newValue;
            }
            return detail;
        }

        private static string ToText(object value)
        {
            if (value == null)
            {
                return null;
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
            }
            if (value is bool)
            {
                return ((bool)value) ? "Y" : "N";
            }
            if (value is IFormattable)
            {
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            }
            return value.ToString();
        }

        private static string Truncate(string text, int length)
        {
            return (text != null && text.Length > length) ? text.Substring(0, length) : text;
        }

        private static NpgsqlParameter Nullable(string name, NpgsqlTypes.NpgsqlDbType type, object value)
        {
            return new NpgsqlParameter(name, type) { Value = value ?? DBNull.Value };
        }

        private long InsertChangeSet(int projectId, int userId, Artifact.ArtifactTypeEnum artifactType, int artifactId, string artifactDesc,
            HistoryChangeSet.ChangeSetTypeEnum changeType, DateTime changeDate, long? revertId)
        {
            using (NpgsqlConnection connection = OpenConnection())
            {
                return InsertChangeSet(connection, null, projectId, userId, artifactType, artifactId, artifactDesc, changeType, changeDate, revertId);
            }
        }

        private static long InsertChangeSet(NpgsqlConnection connection, NpgsqlTransaction transaction, int projectId, int userId, Artifact.ArtifactTypeEnum artifactType,
            int artifactId, string artifactDesc, HistoryChangeSet.ChangeSetTypeEnum changeType, DateTime changeDate, long? revertId)
        {
            using (NpgsqlCommand command = new NpgsqlCommand(
                "INSERT INTO TST_HISTORY_CHANGESET (PROJECT_ID, USER_ID, ARTIFACT_TYPE_ID, ARTIFACT_ID, ARTIFACT_DESC, CHANGE_DATE, CHANGE_TYPE_ID, REVERT_ID) " +
                "VALUES (@ProjectId, @UserId, @ArtifactTypeId, @ArtifactId, @ArtifactDesc, @ChangeDate, @ChangeTypeId, @RevertId) RETURNING CHANGE_SET_ID",
                connection, transaction))
            {
                command.Parameters.AddWithValue("ProjectId", projectId);
                command.Parameters.AddWithValue("UserId", userId);
                command.Parameters.AddWithValue("ArtifactTypeId", (int)artifactType);
                command.Parameters.AddWithValue("ArtifactId", artifactId);
                command.Parameters.Add(Nullable("ArtifactDesc", NpgsqlTypes.NpgsqlDbType.Text, artifactDesc));
                command.Parameters.AddWithValue("ChangeDate", changeDate);
                command.Parameters.AddWithValue("ChangeTypeId", (int)changeType);
                command.Parameters.Add(Nullable("RevertId", NpgsqlTypes.NpgsqlDbType.Bigint, revertId));
                return Convert.ToInt64(command.ExecuteScalar());
            }
        }

        #endregion
    }
}
