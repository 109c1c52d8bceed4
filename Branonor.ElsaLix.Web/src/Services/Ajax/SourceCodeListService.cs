using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Ajax.Json;

namespace Branonor.ElsaLix.Web.Services.Ajax
{
    /// <summary>
    /// The base of the source code lists (the grids of the file and revision details pages): checks that the user may
    /// view the project's source code, builds the columns with the filters typed in them, and lists the rows the
    /// derived service reads from the repository
    /// </summary>
    public abstract class SourceCodeListService : ListServiceBase, ISortedListService
    {
        //Used for referencing in log messages
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.Services.Ajax.SourceCodeListService::";

        #region ISortedListService Members

        /// <summary>
        /// Returns the list: the first item holds the columns with the filters applied and the counts, the others are
        /// the rows, each keyed by the number SourceCodeRedirect.aspx takes
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="standardFilters">BranchKey and the key of the file or revision shown, and any column name to
        /// the text the rows must have in it</param>
        /// <returns>The header item then the rows</returns>
        public List<SortedDataItem> SortedList_Retrieve(int projectId, JsonDictionaryOfStrings standardFilters)
        {
            const string METHOD_NAME = CLASS_NAME + "SortedList_Retrieve";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Make sure we have a valid current user
            if (!CurrentUserId.HasValue)
            {
                throw new FaultException("Authentication failed.");
            }

            //Make sure the user's role in the project may view source code
            ProjectManager projectManager = new ProjectManager();
            ProjectUserView projectUser = projectManager.RetrieveUserMembershipById(projectId, CurrentUserId.Value);
            ProjectRole projectRole = (projectUser == null) ? null : projectManager.RetrieveRolePermissions(projectUser.ProjectRoleId);
            if (projectRole == null || !projectRole.IsSourceCodeView)
            {
                throw new FaultException("Authorization failed");
            }

            try
            {
                JsonDictionaryOfStrings scope = standardFilters ?? new JsonDictionaryOfStrings();
                string branchKey;
                scope.TryGetValue("BranchKey", out branchKey);

                //The columns, with the filters that the user typed in them
                SortedDataItem header = new SortedDataItem();
                Hashtable filters = new Hashtable();
                List<SortedDataItem> dataItems = new List<SortedDataItem>();
                dataItems.Add(header);
                AddRows(new SourceCodeManager(projectId), scope, branchKey, header, filters, dataItems);

                Logger.LogExitingEvent(METHOD_NAME);
                return dataItems;
            }
            catch (Exception exception)
            {
                //Log and re-throw
                Logger.LogErrorEvent(METHOD_NAME, exception);
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Adds the columns to the header (AddColumn), then the rows of the branch and the counts
        /// </summary>
        protected abstract void AddRows(SourceCodeManager sourceCodeManager, JsonDictionaryOfStrings standardFilters, string branchKey, SortedDataItem header, Hashtable filters, List<SortedDataItem> dataItems);

        /// <summary>
        /// Adds a column to the header item, its text being the filter the user typed in it (also added to the
        /// filters passed to the manager)
        /// </summary>
        protected static void AddColumn(SortedDataItem header, Hashtable filters, JsonDictionaryOfStrings standardFilters, string fieldName, string caption, Artifact.ArtifactFieldTypeEnum fieldType)
        {
            DataItemField dataItemField = new DataItemField();
            dataItemField.FieldName = fieldName;
            dataItemField.caption = caption;
            dataItemField.FieldType = fieldType;
            string filterValue;
            if (standardFilters != null && standardFilters.TryGetValue(fieldName, out filterValue) && !String.IsNullOrWhiteSpace(filterValue))
            {
                dataItemField.TextValue = filterValue.Trim();
                filters.Add(fieldName, dataItemField.TextValue);
            }
            header.Fields.Add(fieldName, dataItemField);
        }

        /// <summary>
        /// Adds the value of a column to a row
        /// </summary>
        protected static void AddValue(SortedDataItem dataItem, SortedDataItem header, string fieldName, string textValue)
        {
            DataItemField dataItemField = new DataItemField();
            dataItemField.FieldName = fieldName;
            dataItemField.FieldType = header.Fields[fieldName].FieldType;
            dataItemField.TextValue = textValue;
            dataItem.Fields.Add(fieldName, dataItemField);
        }
    }
}
