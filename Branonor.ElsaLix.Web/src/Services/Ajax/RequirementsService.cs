using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.ServiceModel;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Ajax.Json;

namespace Branonor.ElsaLix.Web.Services.Ajax
{
    /// <summary>
    /// Serves the sorted list of the requirements of a project (the grid of the requirements list page)
    /// </summary>
    public class RequirementsService : ListServiceBase, ISortedListService
    {
        //Used for referencing in log messages
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.Services.Ajax.RequirementsService::";

        /// <summary>
        /// The number of requirements listed at most (the counts of the first item tell how many there are)
        /// </summary>
        private const int NUMBER_OF_ROWS = 500;

        /// <summary>
        /// The project settings of a user that hold the columns hidden in the list (field name: true when hidden)
        /// </summary>
        public const string PROJECT_SETTINGS_HIDDEN_COLUMNS = "RequirementsList.HiddenColumns";

        /// <summary>
        /// The lookup fields of the list and the properties of the list row that hold their display names
        /// </summary>
        private static readonly Dictionary<string, string> LOOKUP_NAMES = new Dictionary<string, string>
        {
            { "RequirementStatusId", "RequirementStatusName" },
            { "ImportanceId", "ImportanceName" },
            { "OwnerId", "OwnerName" },
            { "ReleaseId", "ReleaseVersionNumber" }
        };

        #region ISortedListService Members

        /// <summary>
        /// Returns the requirements of a project: the first item holds the columns (their captions and, as their
        /// text, the filters applied) with the visible and total counts, the others are the requirements
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="standardFilters">The filters (field name to value)</param>
        /// <returns>The columns, then the rows</returns>
        /// <exception cref="DataValidationException">A filter value cannot be read as its field's type</exception>
        public List<SortedDataItem> SortedList_Retrieve(int projectId, JsonDictionaryOfStrings standardFilters)
        {
            const string METHOD_NAME = "SortedList_Retrieve";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            //Make sure we have a valid current user
            if (!CurrentUserId.HasValue)
            {
                throw new FaultException("Authentication failed.");
            }
            int currentUserId = CurrentUserId.Value;

            //Make sure we are authorized to view requirements
            if (IsAuthorized(projectId, Project.PermissionEnum.View, Artifact.ArtifactTypeEnum.Requirement) == Project.AuthorizationState.Prohibited)
            {
                throw new FaultException("Authorization failed");
            }

            try
            {
                int projectTemplateId = (new TemplateManager()).RetrieveForProject(projectId).ProjectTemplateId;

                //The columns, less those the user hid
                SortedDataItem columnsItem = new SortedDataItem();
                List<string> hiddenColumns = GetProjectSettings(currentUserId, projectId, PROJECT_SETTINGS_HIDDEN_COLUMNS).Cast<DictionaryEntry>().Where(c => true.Equals(c.Value)).Select(c => (string)c.Key).ToList();
                AddDynamicColumns(Artifact.ArtifactTypeEnum.Requirement, null, projectId, projectTemplateId, currentUserId, columnsItem, hiddenColumns);

                //The filters, typed as the properties of the list row they match
                Hashtable filters = new Hashtable();
                if (standardFilters != null)
                {
                    foreach (KeyValuePair<string, string> standardFilter in standardFilters)
                    {
                        if (String.IsNullOrWhiteSpace(standardFilter.Value))
                        {
                            continue;
                        }
                        string value = standardFilter.Value.Trim();
                        DataItemField column;
                        columnsItem.Fields.TryGetValue(standardFilter.Key, out column);
                        PropertyInfo property = typeof(RequirementView).GetProperty(standardFilter.Key, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                        Type type = (property == null) ? null : (Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
                        if (type == typeof(int))
                        {
                            int number;
                            if (!Int32.TryParse(value, NumberStyles.Integer, CultureInfo.CurrentCulture, out number))
                            {
                                throw new DataValidationException(String.Format(Resources.ClientScript.Global_IntegerValidation, (column == null) ? standardFilter.Key : column.caption));
                            }
                            filters[standardFilter.Key] = number;
                        }
                        else
                        {
                            filters[standardFilter.Key] = value;
                        }
                        if (column != null)
                        {
                            column.TextValue = value;
                        }
                    }
                }

                //The rows
                RequirementManager requirementManager = new RequirementManager();
                List<RequirementView> requirements = requirementManager.Retrieve(currentUserId, projectId, 1, NUMBER_OF_ROWS, filters);
                columnsItem.visibleCount = requirements.Count;
                columnsItem.totalCount = (int)requirementManager.Count(currentUserId, projectId, filters);

                List<SortedDataItem> items = new List<SortedDataItem>();
                items.Add(columnsItem);
                CustomPropertyManager customPropertyManager = new CustomPropertyManager();
                List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(projectTemplateId, Artifact.ArtifactTypeEnum.Requirement, false, false, false);
                foreach (RequirementView requirement in requirements)
                {
                    ArtifactCustomProperty artifactCustomProperty = null;
                    if (customProperties.Count > 0)
                    {
                        artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_RetrieveByArtifactId(projectId, projectTemplateId, requirement.RequirementId, Artifact.ArtifactTypeEnum.Requirement, false, customProperties);
                    }
                    SortedDataItem dataItem = new SortedDataItem();
                    dataItem.PrimaryKey = requirement.RequirementId;
                    dataItem.Attachment = requirement.IsAttachments;
                    foreach (DataItemField column in columnsItem.Fields.Values)
                    {
                        DataItemField dataItemField = new DataItemField();
                        dataItemField.FieldName = column.FieldName;
                        dataItemField.FieldType = column.FieldType;
                        PopulateFieldRow(dataItem, dataItemField, requirement, customProperties, artifactCustomProperty, false);

                        //Lookups show the name of their value
                        string lookupName;
                        if (LOOKUP_NAMES.TryGetValue(column.FieldName, out lookupName))
                        {
                            dataItemField.TextValue = (string)typeof(RequirementView).GetProperty(lookupName).GetValue(requirement, null);
                        }
                        dataItem.Fields.Add(dataItemField.FieldName, dataItemField);
                    }
                    items.Add(dataItem);
                }

                Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
                return items;
            }
            catch (DataValidationException exception)
            {
                //Log, but re-throw
                Logger.LogWarningEvent(CLASS_NAME + METHOD_NAME, exception.Message);
                throw;
            }
            catch (Exception exception)
            {
                //Log and re-throw
                Logger.LogErrorEvent(CLASS_NAME + METHOD_NAME, exception);
                throw;
            }
        }

        #endregion
    }
}
