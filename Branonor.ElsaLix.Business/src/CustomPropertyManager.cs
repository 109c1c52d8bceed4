/*
 * Keeps custom property definitions per project template and artifact type, the custom lists with
 * their values, the option values of each definition, and one row of stored values per artifact.
 * Every definition read goes through FillDefinitions, which attaches the property type, the option
 * values and, on request, the custom list, then accepts changes so the filled object starts
 * unchanged. An artifact's values sit in columns CUSTOM_01 upward, matched to the object's
 * Custom_NN fields by FieldName and numbered up to CustomProperty.MAX_PROPERTY_NUMBER.
 * ArtifactCustomProperty_Save writes every column in one upsert and records a history detail for
 * each number whose value differs from the value before the edit. CustomProperty_Check and
 * CustomProperty_PopulateDefaults read the option values, keyed by CustomPropertyOptionEnum, to
 * validate values and fill in defaults.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Npgsql;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Manages the custom properties: their definitions (by template and artifact type), the custom lists and
    /// their values, the options of the definitions, and the values of the artifacts
    /// </summary>
    public class CustomPropertyManager : ManagerBase
    {
        /// <summary>
        /// Prefix that each method joins to its METHOD_NAME to form the name given to the logger's
        /// entering, exiting and error events.
        /// </summary>
        private const string CLASS_NAME = "Branonor.ElsaLix.Business.CustomPropertyManager::";

        /// <summary>The ids of the options of TST_CUSTOM_PROPERTY_OPTION</summary>
        public enum CustomPropertyOptionEnum
        {
            /// <summary>
            /// The numbers are the CUSTOM_PROPERTY_OPTION_ID values stored with each option value;
            /// CheckValue and CustomProperty_PopulateDefaults look options up by them, so
            /// renumbering would stop stored options from being found.
            /// </summary>
            AllowEmpty = 1,
            MaxLength = 2,
            MinLength = 3,
            RichText = 4,
            MaxValue = 5,
            Default = 6,
            MinValue = 7,
            Precision = 8
        }

        #region Definitions

        /// <summary>
        /// Retrieves the definitions of the custom properties of an artifact type, in all the templates
        /// </summary>
        /// <param name="artifactType">The artifact type</param>
        /// <returns>The definitions (not deleted), by template and property number</returns>
        public List<CustomProperty> CustomPropertyDefinition_RetrieveForArtifactType(Artifact.ArtifactTypeEnum artifactType)
        {
            const string METHOD_NAME = "CustomPropertyDefinition_RetrieveForArtifactType";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            // Covers every template at once; ordering by template and then property number keeps
            // each template's definitions together and in number order.
            List<CustomProperty> customProperties = Query<CustomProperty>(
                "SELECT * FROM TST_CUSTOM_PROPERTY WHERE ARTIFACT_TYPE_ID = @ArtifactTypeId AND IS_DELETED = FALSE ORDER BY PROJECT_TEMPLATE_ID, PROPERTY_NUMBER",
                new { ArtifactTypeId = (int)artifactType });
            // Lists are not attached here, but types and options still are.
            FillDefinitions(customProperties, false, false);

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return customProperties;
        }

        /// <summary>
        /// Retrieves the definitions of the custom properties of an artifact type in a template
        /// </summary>
        /// <param name="projectTemplateId">The template</param>
        /// <param name="artifactType">The artifact type</param>
        /// <param name="includeLists">Fill in the custom list (with its values) of the list properties</param>
        /// <param name="includeDeleted">Include the deleted definitions</param>
        /// <param name="includeInactiveListValues">Include the inactive values of the lists</param>
        /// <returns>The definitions, by property number</returns>
        public List<CustomProperty> CustomPropertyDefinition_RetrieveForArtifactType(int projectTemplateId, Artifact.ArtifactTypeEnum artifactType,
            bool includeLists = false, bool includeDeleted = false, bool includeInactiveListValues = false)
        {
            const string METHOD_NAME = "CustomPropertyDefinition_RetrieveForArtifactType";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            // When IncludeDeleted is true the OR makes the IS_DELETED test irrelevant; ordering by
            // CUSTOM_PROPERTY_ID after the number keeps definitions that share a number, such as a
            // deleted one and its replacement, in id order.
            List<CustomProperty> customProperties = Query<CustomProperty>(
                "SELECT * FROM TST_CUSTOM_PROPERTY WHERE PROJECT_TEMPLATE_ID = @ProjectTemplateId AND ARTIFACT_TYPE_ID = @ArtifactTypeId " +
                "AND (@IncludeDeleted OR IS_DELETED = FALSE) ORDER BY PROPERTY_NUMBER, CUSTOM_PROPERTY_ID",
                new { ProjectTemplateId = projectTemplateId, ArtifactTypeId = (int)artifactType, IncludeDeleted = includeDeleted });
            // Lists are attached only on request; their values are then active only unless
            // includeInactiveListValues is set.
            FillDefinitions(customProperties, includeLists, includeInactiveListValues);

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return customProperties;
        }

        /// <summary>
        /// Retrieves the definition at a property number of an artifact type in a template
        /// </summary>
        /// <param name="projectTemplateId">The template</param>
        /// <param name="artifactType">The artifact type</param>
        /// <param name="propertyNumber">The property number (1-30)</param>
        /// <param name="includeDeleted">Also a deleted definition</param>
        /// <returns>The definition, null if there is none</returns>
        public CustomProperty CustomPropertyDefinition_RetrieveForArtifactTypeAtPropertyNumber(int projectTemplateId, Artifact.ArtifactTypeEnum artifactType, int propertyNumber, bool includeDeleted = false)
        {
            const string METHOD_NAME = "CustomPropertyDefinition_RetrieveForArtifactTypeAtPropertyNumber";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            // Several rows can share a number once a deleted definition has been replaced.
            // IS_DELETED ascending puts live rows before deleted ones, then the highest id first,
            // and QueryFirst keeps the first row. For example, deleted id 12 and live id 15 at
            // number 3 give 15; with includeDeleted and only deleted ids 9 and 12, it gives 12.
            CustomProperty customProperty = QueryFirst<CustomProperty>(
                "SELECT * FROM TST_CUSTOM_PROPERTY WHERE PROJECT_TEMPLATE_ID = @ProjectTemplateId AND ARTIFACT_TYPE_ID = @ArtifactTypeId AND PROPERTY_NUMBER = @PropertyNumber " +
                "AND (@IncludeDeleted OR IS_DELETED = FALSE) ORDER BY IS_DELETED, CUSTOM_PROPERTY_ID DESC",
                new { ProjectTemplateId = projectTemplateId, ArtifactTypeId = (int)artifactType, PropertyNumber = propertyNumber, IncludeDeleted = includeDeleted });
            if (customProperty != null)
            {
                // This lookup always attaches the list, with active values only.
                FillDefinitions(new List<CustomProperty> { customProperty }, true, false);
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return customProperty;
        }

        /// <summary>
        /// Retrieves a definition by its id
        /// </summary>
        /// <param name="customPropertyId">The definition</param>
        /// <param name="includeLists">Fill in the custom list (with its values)</param>
        /// <returns>The definition (with its options), null if there is none or it is deleted</returns>
        public CustomProperty CustomPropertyDefinition_RetrieveById(int customPropertyId, bool includeLists = false)
        {
            const string METHOD_NAME = "CustomPropertyDefinition_RetrieveById";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            // Unlike the lookup by number, there is no way to ask for a deleted definition here; a
            // deleted one gives null.
            CustomProperty customProperty = QueryFirst<CustomProperty>(
                "SELECT * FROM TST_CUSTOM_PROPERTY WHERE CUSTOM_PROPERTY_ID = @CustomPropertyId AND IS_DELETED = FALSE", new { CustomPropertyId = customPropertyId });
            if (customProperty != null)
            {
                // Inactive list values are never included on this path.
                FillDefinitions(new List<CustomProperty> { customProperty }, includeLists, false);
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return customProperty;
        }

        /// <summary>
        /// Fills in the types, options and (optionally) the lists of definitions
        /// </summary>
        private void FillDefinitions(List<CustomProperty> customProperties, bool includeLists, bool includeInactiveListValues)
        {
            // Returning early keeps the option query from running with an empty id array.
            if (customProperties.Count == 0)
            {
                return;
            }
            int[] ids = customProperties.Select(c => c.CustomPropertyId).ToArray();
            // The whole type table is read on each call and keyed by type id so each definition
            // can find its type without a further query.
            Dictionary<int, CustomPropertyType> types = Query<CustomPropertyType>("SELECT * FROM TST_CUSTOM_PROPERTY_TYPE").ToDictionary(t => t.CustomPropertyTypeId);
            // One query fetches the options of all the given definitions through ANY(@Ids);
            // ordering by option id fixes the order in which each definition's Options collection
            // is built.
            List<CustomPropertyOptionValue> options = Query<CustomPropertyOptionValue>(
                "SELECT * FROM TST_CUSTOM_PROPERTY_OPTION_VALUE WHERE CUSTOM_PROPERTY_ID = ANY(@Ids) ORDER BY CUSTOM_PROPERTY_OPTION_ID", new { Ids = ids });
            Dictionary<int, CustomPropertyList> lists = new Dictionary<int, CustomPropertyList>();
            if (includeLists)
            {
                // Distinct reads each list once even when several definitions share it; each list
                // is read with its values.
                foreach (int listId in customProperties.Where(c => c.CustomPropertyListId.HasValue).Select(c => c.CustomPropertyListId.Value).Distinct())
                {
                    CustomPropertyList list = CustomPropertyList_RetrieveById(listId, true, includeInactiveListValues);
                    // A list id with no row leaves that definition's List unset rather than
                    // failing.
                    if (list != null)
                    {
                        lists[listId] = list;
                    }
                }
            }
            foreach (CustomProperty customProperty in customProperties)
            {
                CustomPropertyType type;
                // A type id with no matching row leaves Type as it was.
                if (types.TryGetValue(customProperty.CustomPropertyTypeId, out type))
                {
                    customProperty.Type = type;
                }
                // The options are split out of the one shared result in memory, so each definition
                // gets only the rows with its own id.
                customProperty.Options = new TrackableCollection<CustomPropertyOptionValue>(options.Where(o => o.CustomPropertyId == customProperty.CustomPropertyId));
                CustomPropertyList customList;
                if (customProperty.CustomPropertyListId.HasValue && lists.TryGetValue(customProperty.CustomPropertyListId.Value, out customList))
                {
                    customProperty.List = customList;
                }
                // Accepting changes here makes the attached type, options and list count as loaded
                // state, so they are not taken for edits when the definition is later passed to
                // CustomPropertyDefinition_Update.
                customProperty.AcceptChanges();
            }
        }

        /// <summary>
        /// Adds a custom property to an artifact type of a template
        /// </summary>
        /// <param name="projectTemplateId">The template</param>
        /// <param name="artifactType">The artifact type</param>
        /// <param name="customPropertyTypeId">The type of property (CustomProperty.CustomPropertyTypeEnum)</param>
        /// <param name="propertyNumber">The property number (1-30), which must be free</param>
        /// <param name="name">The name</param>
        /// <param name="customPropertyListId">The custom list of a list property</param>
        /// <returns>The new definition</returns>
        /// <exception cref="DataValidationException">The number is in use, out of range, or a list property has no list</exception>
        public CustomProperty CustomPropertyDefinition_AddToArtifact(int projectTemplateId, Artifact.ArtifactTypeEnum artifactType, int customPropertyTypeId,
            int propertyNumber, string name, int? customPropertyListId)
        {
            const string METHOD_NAME = "CustomPropertyDefinition_AddToArtifact";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            // The number picks the column CUSTOM_NN that holds the values, so it has to fall
            // within the columns that exist, from 1 to MAX_PROPERTY_NUMBER.
            if (propertyNumber < 1 || propertyNumber > CustomProperty.MAX_PROPERTY_NUMBER)
            {
                throw new DataValidationException("The property number must be between 1 and " + CustomProperty.MAX_PROPERTY_NUMBER);
            }
            if (String.IsNullOrWhiteSpace(name))
            {
                throw new DataValidationException("The name of the custom property is required");
            }
            // List and MultiList both store ids of values from a custom list, so both need one.
            bool isList = customPropertyTypeId == (int)CustomProperty.CustomPropertyTypeEnum.List || customPropertyTypeId == (int)CustomProperty.CustomPropertyTypeEnum.MultiList;
            if (isList && !customPropertyListId.HasValue)
            {
                throw new DataValidationException("A list custom property needs a custom list");
            }
            // The lookup skips deleted definitions, so a number whose definition was deleted can
            // be reused; the new row then sits beside the deleted one, and the lookup's ordering
            // returns the live one.
            if (CustomPropertyDefinition_RetrieveForArtifactTypeAtPropertyNumber(projectTemplateId, artifactType, propertyNumber) != null)
            {
                throw new DataValidationException("Custom property number " + propertyNumber + " is already in use");
            }

            CustomProperty customProperty = new CustomProperty();
            customProperty.ProjectTemplateId = projectTemplateId;
            customProperty.ArtifactTypeId = (int)artifactType;
            customProperty.CustomPropertyTypeId = customPropertyTypeId;
            // A list id passed for a non-list type is dropped, so only list types point at a list.
            customProperty.CustomPropertyListId = isList ? customPropertyListId : null;
            customProperty.PropertyNumber = propertyNumber;
            customProperty.Name = name.Trim();
            // For example, number 7 gives 'Custom_07', the same text FieldName gives and,
            // upper-cased, the name of the value column.
            customProperty.LegacyName = "Custom_" + propertyNumber.ToString("00", CultureInfo.InvariantCulture);
            customProperty.IsDeleted = false;
            // Once inserted, the definition is filled like one read from the database, with type,
            // options and list with active values, before it is returned.
            Insert(customProperty, "TST_CUSTOM_PROPERTY", "CUSTOM_PROPERTY_ID");
            FillDefinitions(new List<CustomProperty> { customProperty }, true, false);

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return customProperty;
        }

        /// <summary>
        /// Saves the changes made to a definition and its options (added, changed and deleted options)
        /// </summary>
        /// <param name="customProperty">The definition</param>
        public void CustomPropertyDefinition_Update(CustomProperty customProperty)
        {
            const string METHOD_NAME = "CustomPropertyDefinition_Update";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            // Checked before writing so that an empty name never reaches the table.
            if (String.IsNullOrWhiteSpace(customProperty.Name))
            {
                throw new DataValidationException("The name of the custom property is required");
            }
            // Update returns the number of rows changed; zero means there was no row with that id.
            if (Update(customProperty, "TST_CUSTOM_PROPERTY", "CUSTOM_PROPERTY_ID") == 0)
            {
                throw new ArtifactNotExistsException("Custom property " + customProperty.CustomPropertyId + " does not exist");
            }
            if (customProperty.Options != null)
            {
                // The loop iterates over a copy because deleted options are removed from the
                // collection as it goes, and removing from a collection while iterating over it
                // throws.
                foreach (CustomPropertyOptionValue option in customProperty.Options.ToList())
                {
                    // Options added to the collection without an owner id are tied to this
                    // definition before they are written.
                    option.CustomPropertyId = customProperty.CustomPropertyId;
                    // An option marked deleted loses its row and is dropped from the collection,
                    // so the object matches the table after the save.
                    if (option.ChangeTracker.State == ObjectState.Deleted)
                    {
                        Execute("DELETE FROM TST_CUSTOM_PROPERTY_OPTION_VALUE WHERE CUSTOM_PROPERTY_ID = @CustomPropertyId AND CUSTOM_PROPERTY_OPTION_ID = @CustomPropertyOptionId",
                            new { CustomPropertyId = option.CustomPropertyId, CustomPropertyOptionId = option.CustomPropertyOptionId });
                        customProperty.Options.Remove(option);
                    }
                    else
                    {
                        // Every other state, whether added, modified or unchanged, goes through
                        // the upsert, so an unchanged option is simply rewritten with its own
                        // value.
                        CustomPropertyOptions_Add(option);
                    }
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Sets an option on a definition (replacing the value it had)
        /// </summary>
        /// <param name="customPropertyOptionValue">The option value</param>
        public void CustomPropertyOptions_Add(CustomPropertyOptionValue customPropertyOptionValue)
        {
            const string METHOD_NAME = "CustomPropertyOptions_Add";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            // ON CONFLICT on the option and definition pair keeps at most one value per option per
            // definition: a second call for the same pair replaces the value instead of adding a
            // row.
            Execute("INSERT INTO TST_CUSTOM_PROPERTY_OPTION_VALUE (CUSTOM_PROPERTY_OPTION_ID, CUSTOM_PROPERTY_ID, VALUE) VALUES (@CustomPropertyOptionId, @CustomPropertyId, @Value) " +
                "ON CONFLICT (CUSTOM_PROPERTY_OPTION_ID, CUSTOM_PROPERTY_ID) DO UPDATE SET VALUE = EXCLUDED.VALUE",
                new { CustomPropertyOptionId = customPropertyOptionValue.CustomPropertyOptionId, CustomPropertyId = customPropertyOptionValue.CustomPropertyId, Value = customPropertyOptionValue.Value });
            // Marks the option as saved so its tracked state no longer shows it as added or
            // modified.
            customPropertyOptionValue.AcceptChanges();

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// Deletes a definition (marked as deleted); the values the artifacts had at its number are cleared so that
        /// a new property at that number starts empty
        /// </summary>
        /// <param name="customPropertyId">The definition</param>
        public void CustomPropertyDefinition_RemoveById(int customPropertyId)
        {
            const string METHOD_NAME = "CustomPropertyDefinition_RemoveById";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            // Deleted rows are read too, so calling this again for a deleted definition clears the
            // values once more; an unknown id does nothing and raises no error.
            CustomProperty customProperty = QueryFirst<CustomProperty>("SELECT * FROM TST_CUSTOM_PROPERTY WHERE CUSTOM_PROPERTY_ID = @CustomPropertyId", new { CustomPropertyId = customPropertyId });
            if (customProperty != null)
            {
                // A column name cannot be a query parameter, so it is built from the stored
                // number; for example number 4 gives CUSTOM_04.
                string column = "CUSTOM_" + customProperty.PropertyNumber.ToString("00", CultureInfo.InvariantCulture);
                // Both updates share one transaction, so the definition is marked deleted and the
                // values cleared together; if either command throws, the transaction is disposed
                // without Commit and neither change stays.
                using (NpgsqlConnection connection = OpenConnection())
                using (NpgsqlTransaction transaction = connection.BeginTransaction())
                {
                    using (NpgsqlCommand command = new NpgsqlCommand("UPDATE TST_CUSTOM_PROPERTY SET IS_DELETED = TRUE WHERE CUSTOM_PROPERTY_ID = @CustomPropertyId", connection, transaction))
                    {
                        command.Parameters.AddWithValue("CustomPropertyId", customPropertyId);
                        command.ExecuteNonQuery();
                    }
                    // Only values of the definition's artifact type in projects that use its
                    // template are cleared; other templates may use the same number for another
                    // property.
                    using (NpgsqlCommand command = new NpgsqlCommand(
                        "UPDATE TST_ARTIFACT_CUSTOM_PROPERTY SET " + column + " = NULL WHERE ARTIFACT_TYPE_ID = @ArtifactTypeId " +
                        "AND PROJECT_ID IN (SELECT PROJECT_ID FROM TST_PROJECT WHERE PROJECT_TEMPLATE_ID = @ProjectTemplateId)", connection, transaction))
                    {
                        command.Parameters.AddWithValue("ArtifactTypeId", customProperty.ArtifactTypeId);
                        command.Parameters.AddWithValue("ProjectTemplateId", customProperty.ProjectTemplateId);
                        command.ExecuteNonQuery();
                    }
                    // Without this commit, disposing the transaction rolls both updates back.
                    transaction.Commit();
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        #endregion

        #region Lists

        /// <summary>
        /// Retrieves the custom lists of a template
        /// </summary>
        /// <param name="projectTemplateId">The template</param>
        /// <param name="includeValues">Fill in the values of the lists</param>
        /// <param name="includeInactive">Include the inactive lists (and values)</param>
        /// <returns>The lists, by name</returns>
        public List<CustomPropertyList> CustomPropertyList_RetrieveForProjectTemplate(int projectTemplateId, bool includeValues = false, bool includeInactive = false)
        {
            const string METHOD_NAME = "CustomPropertyList_RetrieveForProjectTemplate";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            // The same includeInactive flag filters both the lists here and, through FillValues,
            // their values.
            List<CustomPropertyList> lists = Query<CustomPropertyList>(
                "SELECT * FROM TST_CUSTOM_PROPERTY_LIST WHERE PROJECT_TEMPLATE_ID = @ProjectTemplateId AND (@IncludeInactive OR IS_ACTIVE = TRUE) ORDER BY NAME, CUSTOM_PROPERTY_LIST_ID",
                new { ProjectTemplateId = projectTemplateId, IncludeInactive = includeInactive });
            if (includeValues)
            {
                foreach (CustomPropertyList list in lists)
                {
                    // Each list costs one more query for its values.
                    FillValues(list, includeInactive);
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return lists;
        }

        /// <summary>
        /// Retrieves a custom list
        /// </summary>
        /// <param name="customPropertyListId">The list</param>
        /// <param name="includeValues">Fill in its values</param>
        /// <param name="includeInactiveValues">Include the inactive values</param>
        /// <param name="sortByName">Sort the values by name (else as the list says: by name when it is sorted on value, else by id)</param>
        /// <returns>The list, null if there is none</returns>
        public CustomPropertyList CustomPropertyList_RetrieveById(int customPropertyListId, bool includeValues = false, bool includeInactiveValues = false, bool sortByName = false)
        {
            const string METHOD_NAME = "CustomPropertyList_RetrieveById";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            // The list is read whether or not it is active.
            CustomPropertyList list = QueryFirst<CustomPropertyList>("SELECT * FROM TST_CUSTOM_PROPERTY_LIST WHERE CUSTOM_PROPERTY_LIST_ID = @CustomPropertyListId",
                new { CustomPropertyListId = customPropertyListId });
            if (list != null && includeValues)
            {
                // sortByName only affects the order of the values, not which values are read.
                FillValues(list, includeInactiveValues, sortByName);
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return list;
        }

        private void FillValues(CustomPropertyList list, bool includeInactive, bool sortByName = false)
        {
            // Values come by name when the caller asks for it or when the list is set to be sorted
            // on value, otherwise by id; for example sortByName false and IsSortedOnValue false
            // gives CUSTOM_PROPERTY_VALUE_ID order, and ties in name are broken by id.
            string orderBy = (sortByName || list.IsSortedOnValue) ? "NAME, CUSTOM_PROPERTY_VALUE_ID" : "CUSTOM_PROPERTY_VALUE_ID";
            // The Values collection is replaced, not merged, so any unsaved edits to it are lost.
            list.Values = new TrackableCollection<CustomPropertyValue>(Query<CustomPropertyValue>(
                "SELECT * FROM TST_CUSTOM_PROPERTY_VALUE WHERE CUSTOM_PROPERTY_LIST_ID = @CustomPropertyListId AND (@IncludeInactive OR IS_ACTIVE = TRUE) ORDER BY " + orderBy,
                new { CustomPropertyListId = list.CustomPropertyListId, IncludeInactive = includeInactive }));
            // Accepting changes after the fill keeps the loaded values from looking like new
            // values when the list is later saved.
            list.AcceptChanges();
        }

        /// <summary>
        /// Adds a custom list to a template
        /// </summary>
        /// <param name="projectTemplateId">The template</param>
        /// <param name="name">The name</param>
        /// <param name="active">Is it active</param>
        /// <param name="sortedOnValue">Are its values shown sorted by name</param>
        /// <returns>The new list</returns>
        public CustomPropertyList CustomPropertyList_Add(int projectTemplateId, string name, bool active, bool sortedOnValue = false)
        {
            const string METHOD_NAME = "CustomPropertyList_Add";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            // An empty or whitespace-only name is refused; otherwise the name is stored trimmed.
            if (String.IsNullOrWhiteSpace(name))
            {
                throw new DataValidationException("The name of the custom list is required");
            }
            CustomPropertyList list = new CustomPropertyList();
            list.ProjectTemplateId = projectTemplateId;
            list.Name = name.Trim();
            list.IsActive = active;
            list.IsSortedOnValue = sortedOnValue;
            // The list is inserted without values; they are added with CustomPropertyList_AddValue
            // or CustomPropertyList_Update.
            Insert(list, "TST_CUSTOM_PROPERTY_LIST", "CUSTOM_PROPERTY_LIST_ID");

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return list;
        }

        /// <summary>
        /// Adds a value to a custom list
        /// </summary>
        /// <param name="customPropertyListId">The list</param>
        /// <param name="name">The value</param>
        /// <param name="active">Is it active</param>
        /// <param name="allowDuplicate">May the list already have a value of that name</param>
        /// <returns>The new value</returns>
        /// <exception cref="CustomPropertyListNotExistsException">There is no such list</exception>
        /// <exception cref="DataValidationException">The list already has the value</exception>
        public CustomPropertyValue CustomPropertyList_AddValue(int customPropertyListId, string name, bool active, bool allowDuplicate = false)
        {
            const string METHOD_NAME = "CustomPropertyList_AddValue";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            if (String.IsNullOrWhiteSpace(name))
            {
                throw new DataValidationException("The custom list value needs a name");
            }
            // COUNT returns a 64-bit integer in PostgreSQL, hence Scalar<long>; zero rows means
            // the list id is unknown.
            if (Scalar<long>("SELECT COUNT(*) FROM TST_CUSTOM_PROPERTY_LIST WHERE CUSTOM_PROPERTY_LIST_ID = @CustomPropertyListId", new { CustomPropertyListId = customPropertyListId }) == 0)
            {
                throw new CustomPropertyListNotExistsException("Custom list " + customPropertyListId + " does not exist");
            }
            // The comparison is case-insensitive and uses the trimmed name, and inactive values
            // count too; for example, with 'High' in the list, ' high ' is refused unless
            // allowDuplicate is set.
            if (!allowDuplicate && Scalar<long>(
                "SELECT COUNT(*) FROM TST_CUSTOM_PROPERTY_VALUE WHERE CUSTOM_PROPERTY_LIST_ID = @CustomPropertyListId AND LOWER(NAME) = LOWER(@Name)",
                new { CustomPropertyListId = customPropertyListId, Name = name.Trim() }) > 0)
            {
                throw new DataValidationException("The custom list already has the value '" + name.Trim() + "'");
            }
            // The stored name is trimmed, the same form the duplicate check used.
            CustomPropertyValue value = new CustomPropertyValue();
            value.CustomPropertyListId = customPropertyListId;
            value.Name = name.Trim();
            value.IsActive = active;
            // Values are not sorted on insert; their order is decided when they are read, in
            // FillValues.
            Insert(value, "TST_CUSTOM_PROPERTY_VALUE", "CUSTOM_PROPERTY_VALUE_ID");

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return value;
        }

        /// <summary>
        /// Saves the changes made to a custom list and its values (new values are added, deleted ones removed)
        /// </summary>
        /// <param name="customPropertyList">The list</param>
        public void CustomPropertyList_Update(CustomPropertyList customPropertyList)
        {
            const string METHOD_NAME = "CustomPropertyList_Update";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            // A list name cannot be cleared to empty through an update.
            if (String.IsNullOrWhiteSpace(customPropertyList.Name))
            {
                throw new DataValidationException("The name of the custom list is required");
            }
            // Zero rows updated means the list id has no row.
            if (Update(customPropertyList, "TST_CUSTOM_PROPERTY_LIST", "CUSTOM_PROPERTY_LIST_ID") == 0)
            {
                throw new CustomPropertyListNotExistsException("Custom list " + customPropertyList.CustomPropertyListId + " does not exist");
            }
            if (customPropertyList.Values != null)
            {
                // The loop iterates over a copy because deleted values are removed from the
                // collection inside it.
                foreach (CustomPropertyValue value in customPropertyList.Values.ToList())
                {
                    // Values added to the collection without a list id are tied to this list
                    // before they are saved.
                    value.CustomPropertyListId = customPropertyList.CustomPropertyListId;
                    if (value.ChangeTracker.State == ObjectState.Deleted)
                    {
                        // A deleted value loses its row and leaves the collection, so the object
                        // matches the table after the save.
                        Execute("DELETE FROM TST_CUSTOM_PROPERTY_VALUE WHERE CUSTOM_PROPERTY_VALUE_ID = @CustomPropertyValueId", new { CustomPropertyValueId = value.CustomPropertyValueId });
                        customPropertyList.Values.Remove(value);
                    }
                    else if (value.ChangeTracker.State == ObjectState.Added || value.CustomPropertyValueId <= 0)
                    {
                        // A value counts as new when it is marked added or has no id yet, so a
                        // value built without change tracking still gets inserted.
                        Insert(value, "TST_CUSTOM_PROPERTY_VALUE", "CUSTOM_PROPERTY_VALUE_ID");
                    }
                    else if (value.ChangeTracker.State == ObjectState.Modified || !value.ChangeTracker.ChangeTrackingEnabled)
                    {
                        // A tracked value is written only when modified; an untracked one is
                        // always written, since there is no record of whether it changed.
                        Update(value, "TST_CUSTOM_PROPERTY_VALUE", "CUSTOM_PROPERTY_VALUE_ID");
                    }
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        #endregion

        #region Artifact values

        /// <summary>
        /// Retrieves the custom property values of an artifact
        /// </summary>
        /// <param name="projectId">The project of the artifact</param>
        /// <param name="projectTemplateId">The template of the project</param>
        /// <param name="artifactId">The artifact</param>
        /// <param name="artifactType">The type of the artifact</param>
        /// <param name="includeDefinitions">Kept for the callers; the values always carry the definitions of the artifact type's properties</param>
        /// <param name="customPropertyDefinitions">The definitions to use (null: read them)</param>
        /// <returns>The values, null if the artifact has none stored</returns>
        public ArtifactCustomProperty ArtifactCustomProperty_RetrieveByArtifactId(int projectId, int projectTemplateId, int artifactId, Artifact.ArtifactTypeEnum artifactType,
            bool includeDefinitions = false, List<CustomProperty> customPropertyDefinitions = null)
        {
            const string METHOD_NAME = "ArtifactCustomProperty_RetrieveByArtifactId";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            // The project is part of the lookup here, so values stored under another project id
            // for the same artifact are not found.
            ArtifactCustomProperty artifactCustomProperty = ReadArtifactCustomProperty(
                "SELECT * FROM TST_ARTIFACT_CUSTOM_PROPERTY WHERE ARTIFACT_ID = @ArtifactId AND ARTIFACT_TYPE_ID = @ArtifactTypeId AND PROJECT_ID = @ProjectId",
                artifactId, (int)artifactType, projectId);
            if (artifactCustomProperty != null)
            {
                // Definitions passed in are used as they are; otherwise the template's live
                // definitions are read with their lists and active values. includeDefinitions does
                // not change what happens.
                artifactCustomProperty.CustomPropertyDefinitions = customPropertyDefinitions ?? CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, artifactType, true);
                // Tracking starts only after the load, so the original values it records are the
                // stored ones; ArtifactCustomProperty_Save reads them to find what changed.
                artifactCustomProperty.StartTracking();
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return artifactCustomProperty;
        }

        /// <summary>
        /// Makes an empty set of custom property values for an artifact (to be filled in and saved)
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="artifactType">The artifact type</param>
        /// <param name="artifactId">The artifact (-1 when it does not exist yet)</param>
        /// <param name="customPropertyDefinitions">The definitions of the artifact type's properties</param>
        /// <returns>The new values (marked as added, tracked)</returns>
        public ArtifactCustomProperty ArtifactCustomProperty_CreateNew(int projectId, Artifact.ArtifactTypeEnum artifactType, int artifactId, List<CustomProperty> customPropertyDefinitions)
        {
            ArtifactCustomProperty artifactCustomProperty = new ArtifactCustomProperty();
            artifactCustomProperty.ProjectId = projectId;
            artifactCustomProperty.ArtifactTypeId = (int)artifactType;
            // Save refuses an ArtifactId of zero or less, so the id of a new artifact (-1 here)
            // must be set to the real id before the values are saved.
            artifactCustomProperty.ArtifactId = artifactId;
            // A null definitions list becomes an empty one, so later code can count it without a
            // null check.
            artifactCustomProperty.CustomPropertyDefinitions = customPropertyDefinitions ?? new List<CustomProperty>();
            // Marked as added so that the first save records no history for the initial values.
            artifactCustomProperty.MarkAsAdded();
            // Tracking from the start lets edits made before the first save keep their original
            // values.
            artifactCustomProperty.StartTracking();
            return artifactCustomProperty;
        }

        /// <summary>
        /// Saves the custom property values of an artifact (inserted if new, else updated; removed if marked as
        /// deleted) and records the changed values in the artifact's history
        /// </summary>
        /// <param name="artifactCustomProperty">The values</param>
        /// <param name="UserId">The user making the change</param>
        /// <param name="changeSetId">The change set to add the history to (null: a new one)</param>
        /// <param name="returnOriginal">Return the values as they were before the save (else the saved ones)</param>
        /// <returns>The saved values, or a copy of the values before the save</returns>
        public ArtifactCustomProperty ArtifactCustomProperty_Save(ArtifactCustomProperty artifactCustomProperty, int UserId, long? changeSetId = null, bool returnOriginal = false)
        {
            const string METHOD_NAME = "ArtifactCustomProperty_Save";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            // A null set of values is no error; nothing is written and null comes back.
            if (artifactCustomProperty == null)
            {
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                return null;
            }
            // The row key includes the artifact id, so values not yet tied to a saved artifact
            // cannot be stored.
            if (artifactCustomProperty.ArtifactId <= 0)
            {
                throw new DataValidationException("The custom property values must belong to an artifact");
            }

            //The values before the save
            ArtifactCustomProperty original = artifactCustomProperty.Clone();
            // Clone copies the current values; with tracking on, the loop then puts back each
            // value as it was before the edit, so original holds the state before the change. For
            // example, if Custom_03 went from '5' to '7', OriginalValues holds '5' under Custom_03
            // and original gets '5'.
            bool tracked = artifactCustomProperty.ChangeTracker.ChangeTrackingEnabled;
            if (tracked)
            {
                for (int number = 1; number <= CustomProperty.MAX_PROPERTY_NUMBER; number++)
                {
                    object value;
                    // Only fields that changed have an original value; the other fields keep the
                    // cloned value, which is also their value before the edit.
                    if (artifactCustomProperty.ChangeTracker.OriginalValues.TryGetValue(FieldName(number), out value))
                    {
                        original.SetCustomProperty(number, value);
                    }
                }
            }

            // The state is taken before the write, because AcceptChanges at the end would reset
            // it.
            ObjectState state = artifactCustomProperty.ChangeTracker.State;
            if (state == ObjectState.Deleted)
            {
                // The row goes by artifact and type only, whatever the project, and no history is
                // recorded for it.
                Execute("DELETE FROM TST_ARTIFACT_CUSTOM_PROPERTY WHERE ARTIFACT_ID = @ArtifactId AND ARTIFACT_TYPE_ID = @ArtifactTypeId",
                    new { ArtifactId = artifactCustomProperty.ArtifactId, ArtifactTypeId = artifactCustomProperty.ArtifactTypeId });
                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                return returnOriginal ? original : artifactCustomProperty;
            }

            //What was stored before (for the history, when the values were not tracked)
            ArtifactCustomProperty stored = ReadArtifactCustomProperty(
                "SELECT * FROM TST_ARTIFACT_CUSTOM_PROPERTY WHERE ARTIFACT_ID = @ArtifactId AND ARTIFACT_TYPE_ID = @ArtifactTypeId",
                artifactCustomProperty.ArtifactId, artifactCustomProperty.ArtifactTypeId, artifactCustomProperty.ProjectId);
            // Without tracking there is no record of the old values, so the stored row stands in
            // for them; with no row, the empty object has only null values. History is skipped in
            // that case anyway, so the empty object only matters when returnOriginal is set.
            if (!tracked)
            {
                original = stored ?? new ArtifactCustomProperty();
            }

            //Insert or update all the values
            List<string> columns = Enumerable.Range(1, CustomProperty.MAX_PROPERTY_NUMBER).Select(n => FieldName(n).ToUpperInvariant()).ToList();
            // A single upsert lists every value column, with parameters named after the columns,
            // such as @CUSTOM_01. On a conflict over artifact and type it overwrites the project
            // and every column, so a number whose value is null is cleared, not left as it was.
            string sql = "INSERT INTO TST_ARTIFACT_CUSTOM_PROPERTY (ARTIFACT_ID, ARTIFACT_TYPE_ID, PROJECT_ID, " + String.Join(", ", columns) + ") " +
                "VALUES (@ArtifactId, @ArtifactTypeId, @ProjectId, " + String.Join(", ", columns.Select(c => "@" + c)) + ") " +
                "ON CONFLICT (ARTIFACT_ID, ARTIFACT_TYPE_ID) DO UPDATE SET PROJECT_ID = EXCLUDED.PROJECT_ID, " + String.Join(", ", columns.Select(c => c + " = EXCLUDED." + c));
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
            {
                // The three key values come first; then one parameter per value column follows.
                command.Parameters.AddWithValue("ArtifactId", artifactCustomProperty.ArtifactId);
                command.Parameters.AddWithValue("ArtifactTypeId", artifactCustomProperty.ArtifactTypeId);
                command.Parameters.AddWithValue("ProjectId", artifactCustomProperty.ProjectId);
                for (int number = 1; number <= CustomProperty.MAX_PROPERTY_NUMBER; number++)
                {
                    // Values are held as text; a null value goes to the database as DBNull, which
                    // sets the column to NULL.
                    string value = (string)artifactCustomProperty.CustomProperty(number);
                    // The type is given explicitly so each parameter is typed as text even when
                    // its value is DBNull.
                    command.Parameters.Add(new NpgsqlParameter(columns[number - 1], NpgsqlTypes.NpgsqlDbType.Text) { Value = (object)value ?? DBNull.Value });
                }
                // The upsert runs on its own connection, with no transaction shared with the
                // history written below.
                command.ExecuteNonQuery();
            }

            //The history of the changed values (not for the first values of a new artifact)
            if (state != ObjectState.Added && (stored != null || tracked))
            {
                // Definitions supply the name and id shown in each history detail; if the object
                // has none, they are read from the template of the artifact's project.
                List<CustomProperty> definitions = artifactCustomProperty.CustomPropertyDefinitions;
                if (definitions == null || definitions.Count == 0)
                {
                    // A project with no row gives null here and so an empty definitions list;
                    // details are then recorded without names or ids.
                    int? projectTemplateId = Scalar<int?>("SELECT PROJECT_TEMPLATE_ID FROM TST_PROJECT WHERE PROJECT_ID = @ProjectId", new { ProjectId = artifactCustomProperty.ProjectId });
                    definitions = projectTemplateId.HasValue
                        ? CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId.Value, (Artifact.ArtifactTypeEnum)artifactCustomProperty.ArtifactTypeId)
                        : new List<CustomProperty>();
                }
                List<HistoryDetail> details = new List<HistoryDetail>();
                // Every number is compared, including numbers no definition uses.
                for (int number = 1; number <= CustomProperty.MAX_PROPERTY_NUMBER; number++)
                {
                    string oldValue = (string)original.CustomProperty(number);
                    string newValue = (string)artifactCustomProperty.CustomProperty(number);
                    // Null and empty count as the same value; for example null to '' records
                    // nothing, while '' to 'x' records a change.
                    if (!String.Equals(oldValue ?? "", newValue ?? ""))
                    {
                        // A number with no live definition, such as one whose definition was
                        // deleted, gives a detail with a null name and id.
                        CustomProperty definition = definitions.FirstOrDefault(d => d.PropertyNumber == number);
                        details.Add(HistoryManager.CreateDetail(FieldName(number), (definition == null) ? null : definition.Name,
                            (definition == null) ? (int?)null : definition.CustomPropertyId, oldValue, newValue));
                    }
                }
                // Nothing is written to history when no value changed.
                if (details.Count > 0)
                {
                    // The artifact's name is fetched from the database function FN_ARTIFACT_NAME
                    // and stored with the history details.
                    string artifactName = Scalar<string>("SELECT FN_ARTIFACT_NAME(@ArtifactTypeId, @ArtifactId)",
                        new { ArtifactTypeId = artifactCustomProperty.ArtifactTypeId, ArtifactId = artifactCustomProperty.ArtifactId });
                    // Passing changeSetId lets these details join the change set of the artifact's
                    // own save; null leaves the choice to HistoryManager.
                    new HistoryManager().RecordDetails(artifactCustomProperty.ProjectId, UserId, (Artifact.ArtifactTypeEnum)artifactCustomProperty.ArtifactTypeId,
                        artifactCustomProperty.ArtifactId, artifactName, details, changeSetId, null);
                }
            }

            // Accepting changes resets the tracker to the saved values; a second save with no
            // edits then finds no differences and records no history.
            artifactCustomProperty.AcceptChanges();

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            // With returnOriginal the caller gets the values before the save, built above, instead
            // of the saved object.
            return returnOriginal ? original : artifactCustomProperty;
        }

        /// <summary>
        /// Reads the stored values of an artifact (the CUSTOM_NN columns into Custom_NN)
        /// </summary>
        /// <returns>The values, null if there is no row</returns>
        private static ArtifactCustomProperty ReadArtifactCustomProperty(string sql, int artifactId, int artifactTypeId, int projectId)
        {
            // Each read opens and disposes its own connection.
            using (NpgsqlConnection connection = OpenConnection())
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
            {
                command.Parameters.AddWithValue("ArtifactId", artifactId);
                command.Parameters.AddWithValue("ArtifactTypeId", artifactTypeId);
                command.Parameters.AddWithValue("ProjectId", projectId);
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    // No row gives null, which callers read as 'no values stored'.
                    if (!reader.Read())
                    {
                        return null;
                    }
                    ArtifactCustomProperty artifactCustomProperty = new ArtifactCustomProperty();
                    // The reader's column names are lower case because PostgreSQL folds unquoted
                    // names to lower case.
                    artifactCustomProperty.ArtifactId = reader.GetInt32(reader.GetOrdinal("artifact_id"));
                    artifactCustomProperty.ArtifactTypeId = reader.GetInt32(reader.GetOrdinal("artifact_type_id"));
                    artifactCustomProperty.ProjectId = reader.GetInt32(reader.GetOrdinal("project_id"));
                    for (int number = 1; number <= CustomProperty.MAX_PROPERTY_NUMBER; number++)
                    {
                        // FieldName gives, say, 'Custom_05', and lowering it gives the column name
                        // 'custom_05'.
                        int ordinal = reader.GetOrdinal(FieldName(number).ToLowerInvariant());
                        // A database NULL becomes a null value rather than an empty string.
                        artifactCustomProperty.SetCustomProperty(number, reader.IsDBNull(ordinal) ? null : reader.GetString(ordinal));
                    }
                    // Accepting changes makes the values just read count as unchanged, not as
                    // edits.
                    artifactCustomProperty.AcceptChanges();
                    return artifactCustomProperty;
                }
            }
        }

        private static string FieldName(int propertyNumber)
        {
            // The number is padded to two digits, so 3 gives 'Custom_03' and 12 gives 'Custom_12'.
            return "Custom_" + propertyNumber.ToString("00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sets the default value (option Default) of each property that has no value yet
        /// </summary>
        /// <param name="projectTemplateId">The template</param>
        /// <param name="artifactCustomProperty">The values</param>
        /// <returns>The same values, with the defaults</returns>
        public ArtifactCustomProperty CustomProperty_PopulateDefaults(int projectTemplateId, ArtifactCustomProperty artifactCustomProperty)
        {
            const string METHOD_NAME = "CustomProperty_PopulateDefaults";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            // A null object passes through unchanged.
            if (artifactCustomProperty != null)
            {
                List<CustomProperty> definitions = artifactCustomProperty.CustomPropertyDefinitions;
                // With no definitions on the object, the template's live ones are read, without
                // lists, and kept on the object for later use.
                if (definitions == null || definitions.Count == 0)
                {
                    definitions = CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, (Artifact.ArtifactTypeEnum)artifactCustomProperty.ArtifactTypeId);
                    artifactCustomProperty.CustomPropertyDefinitions = definitions;
                }
                foreach (CustomProperty definition in definitions)
                {
                    // A definition with a null Options collection is treated as having no default.
                    CustomPropertyOptionValue defaultOption = (definition.Options ?? new TrackableCollection<CustomPropertyOptionValue>())
                        .FirstOrDefault(o => o.CustomPropertyOptionId == (int)CustomPropertyOptionEnum.Default);
                    // Only a null or empty value is replaced, and only by a non-empty default;
                    // whitespace-only counts as a value. For example, with default 'Medium', a
                    // null value becomes 'Medium' and 'Low' stays.
                    if (defaultOption != null && !String.IsNullOrEmpty(defaultOption.Value) && String.IsNullOrEmpty((string)artifactCustomProperty.CustomProperty(definition.PropertyNumber)))
                    {
                        artifactCustomProperty.SetCustomProperty(definition.PropertyNumber, defaultOption.Value);
                    }
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return artifactCustomProperty;
        }

        /// <summary>
        /// Checks the values against the definitions and their options (required, length, range, precision, type,
        /// list values)
        /// </summary>
        /// <param name="customPropertyDefinitions">The definitions</param>
        /// <param name="artifactCustomProperty">The values</param>
        /// <returns>The problems: field name (Custom_01 ...) -> message; empty when all is right</returns>
        public Dictionary<string, string> CustomProperty_Check(List<CustomProperty> customPropertyDefinitions, ArtifactCustomProperty artifactCustomProperty)
        {
            const string METHOD_NAME = "CustomProperty_Check";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            Dictionary<string, string> messages = new Dictionary<string, string>();
            // Missing definitions or values give an empty result, which callers read as no
            // problems.
            if (customPropertyDefinitions == null || artifactCustomProperty == null)
            {
                return messages;
            }
            // Deleted definitions are skipped, so a leftover value at their number is not checked.
            foreach (CustomProperty definition in customPropertyDefinitions.Where(d => !d.IsDeleted))
            {
                string fieldName = FieldName(definition.PropertyNumber);
                string value = (string)artifactCustomProperty.CustomProperty(definition.PropertyNumber);
                // Options are keyed by option id; if an option appears twice, the first value is
                // kept.
                Dictionary<int, string> options = (definition.Options ?? new TrackableCollection<CustomPropertyOptionValue>())
                    .GroupBy(o => o.CustomPropertyOptionId).ToDictionary(g => g.Key, g => g.First().Value);
                // Each definition gives at most one message: the first problem CheckValue finds.
                string message = CheckValue(definition, value, options);
                if (message != null)
                {
                    // Messages are keyed by field name, such as 'Custom_04', so a caller can tie
                    // each one to its field.
                    messages[fieldName] = message;
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
            return messages;
        }

        /// <summary>
        /// Checks one value, returning the problem (null if none)
        /// </summary>
        private string CheckValue(CustomProperty definition, string value, Dictionary<int, string> options)
        {
            string name = definition.Name;
            string option;
            // Empty is allowed unless the AllowEmpty option is present and reads as false; a
            // missing option, or one that reads as neither true nor false, allows it.
            bool allowEmpty = !options.TryGetValue((int)CustomPropertyOptionEnum.AllowEmpty, out option) || option.FromDatabaseSerialization_Boolean() != false;
            // Whitespace-only counts as empty, so such a value is either accepted as empty or
            // reported as required, and never checked as text.
            if (String.IsNullOrWhiteSpace(value))
            {
                return allowEmpty ? null : "A value for '" + name + "' is required";
            }

            // The bounds are read once here but used only by the numeric types.
            decimal? minValue = options.TryGetValue((int)CustomPropertyOptionEnum.MinValue, out option) ? option.FromDatabaseSerialization_Decimal() : null;
            decimal? maxValue = options.TryGetValue((int)CustomPropertyOptionEnum.MaxValue, out option) ? option.FromDatabaseSerialization_Decimal() : null;
            switch ((CustomProperty.CustomPropertyTypeEnum)definition.CustomPropertyTypeId)
            {
                case CustomProperty.CustomPropertyTypeEnum.Text:
                    {
                        int? maxLength = options.TryGetValue((int)CustomPropertyOptionEnum.MaxLength, out option) ? option.FromDatabaseSerialization_Int32() : null;
                        int? minLength = options.TryGetValue((int)CustomPropertyOptionEnum.MinLength, out option) ? option.FromDatabaseSerialization_Int32() : null;
                        // Length is counted on the value as given, untrimmed, and the maximum is
                        // checked before the minimum.
                        if (maxLength.HasValue && value.Length > maxLength.Value)
                        {
                            return "'" + name + "' can be at most " + maxLength.Value + " characters long";
                        }
                        if (minLength.HasValue && value.Length < minLength.Value)
                        {
                            return "'" + name + "' must be at least " + minLength.Value + " characters long";
                        }
                        return null;
                    }

                case CustomProperty.CustomPropertyTypeEnum.Integer:
                case CustomProperty.CustomPropertyTypeEnum.Decimal:
                    {
                        decimal? number = value.FromDatabaseSerialization_Decimal();
                        // An integer property rejects any value that differs from its truncation:
                        // a parsed 4.5 fails, while 4.0 equals its truncation 4 and passes.
                        if (!number.HasValue || (definition.CustomPropertyTypeId == (int)CustomProperty.CustomPropertyTypeEnum.Integer && number.Value != Decimal.Truncate(number.Value)))
                        {
                            return "'" + name + "' must be a " + ((definition.CustomPropertyTypeId == (int)CustomProperty.CustomPropertyTypeEnum.Integer) ? "whole number" : "number");
                        }
                        // Both bounds are inclusive: a value equal to the minimum or maximum
                        // passes.
                        if (minValue.HasValue && number.Value < minValue.Value)
                        {
                            return "'" + name + "' must be at least " + minValue.Value.ToString(CultureInfo.InvariantCulture);
                        }
                        if (maxValue.HasValue && number.Value > maxValue.Value)
                        {
                            return "'" + name + "' can be at most " + maxValue.Value.ToString(CultureInfo.InvariantCulture);
                        }
                        int? precision = options.TryGetValue((int)CustomPropertyOptionEnum.Precision, out option) ? option.FromDatabaseSerialization_Int32() : null;
                        // A value with more decimal places than allowed changes when rounded; for
                        // example with precision 2, 1.234 rounds to 1.23 and fails, while 1.20
                        // stays 1.20 and passes.
                        if (precision.HasValue && Decimal.Round(number.Value, precision.Value) != number.Value)
                        {
                            return "'" + name + "' can have at most " + precision.Value + " decimal places";
                        }
                        return null;
                    }

                case CustomProperty.CustomPropertyTypeEnum.Boolean:
                    // Anything that does not read as a boolean is refused.
                    return value.FromDatabaseSerialization_Boolean().HasValue ? null : "'" + name + "' must be yes or no";

                case CustomProperty.CustomPropertyTypeEnum.Date:
                    {
                        DateTime date;
                        // The value is parsed in the invariant culture with RoundtripKind, so the
                        // stored form has to parse the same way on any server culture.
                        if (!DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date))
                        {
                            return "'" + name + "' must be a date";
                        }
                        return null;
                    }

                case CustomProperty.CustomPropertyTypeEnum.List:
                case CustomProperty.CustomPropertyTypeEnum.MultiList:
                    {
                        // The stored value is read as a list of value ids; a value that gives no
                        // ids is refused.
                        List<int> valueIds = value.FromDatabaseSerialization_List_Int32();
                        if (valueIds.Count == 0)
                        {
                            return "'" + name + "' must be a value of its list";
                        }
                        // A List property holds one id; a MultiList property may hold several.
                        if (definition.CustomPropertyTypeId == (int)CustomProperty.CustomPropertyTypeEnum.List && valueIds.Count > 1)
                        {
                            return "'" + name + "' can have only one value";
                        }
                        // Without a list id on the definition, the ids are not checked against any
                        // list.
                        if (definition.CustomPropertyListId.HasValue)
                        {
                            // Duplicates are counted once on both sides, and inactive values count
                            // as members; for example ids 4, 4 and 9 with only 4 in the list give
                            // 1 known against 2 distinct, which is refused.
                            long known = Scalar<long>("SELECT COUNT(*) FROM TST_CUSTOM_PROPERTY_VALUE WHERE CUSTOM_PROPERTY_LIST_ID = @CustomPropertyListId AND CUSTOM_PROPERTY_VALUE_ID = ANY(@Ids)",
                                new { CustomPropertyListId = definition.CustomPropertyListId.Value, Ids = valueIds.Distinct().ToArray() });
                            if (known != valueIds.Distinct().Count())
                            {
                                return "'" + name + "' must be a value of its list";
                            }
                        }
                        return null;
                    }

                case CustomProperty.CustomPropertyTypeEnum.User:
                    {
                        int? userId = value.FromDatabaseSerialization_Int32();
                        // The value must read as an integer and match a row in TST_USER.
                        if (!userId.HasValue || Scalar<long>("SELECT COUNT(*) FROM TST_USER WHERE USER_ID = @UserId", new { UserId = userId.Value }) == 0)
                        {
                            return "'" + name + "' must be a user";
                        }
                        return null;
                    }

                // Types not handled above pass without a check once they are non-empty.
                default:
                    return null;
            }
        }

        #endregion
    }
}
