using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.ServiceModel;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Ajax.Json;

namespace Branonor.ElsaLix.Web.Services.Ajax
{
    /// <summary>
    /// Lists the files of a source code revision (the files grid of the revision details page): the files the
    /// revision changed, by name
    /// </summary>
    public class SourceCodeFileService : ListServiceBase, ISortedListService
    {
        //Used for referencing in log messages
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.Services.Ajax.SourceCodeFileService::";

        #region ISortedListService Members

        /// <summary>
        /// Returns the files of a revision: the first item holds the columns (name, path, size, action) with the
        /// filters applied and the counts, the others are the files, each keyed by its number (the
        /// sourceCodeFileSessionId of SourceCodeRedirect.aspx)
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="standardFilters">RevisionKey and BranchKey (the revision and branch shown), and any column
        /// name to the text the files must have in it</param>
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
                string revisionKey = null;
                string branchKey = null;
                if (standardFilters != null)
                {
                    standardFilters.TryGetValue("RevisionKey", out revisionKey);
                    standardFilters.TryGetValue("BranchKey", out branchKey);
                }

                //The columns, with the filters that the user typed in them
                SortedDataItem header = new SortedDataItem();
                Hashtable filters = new Hashtable();
                AddColumn(header, filters, standardFilters, "Name", Resources.Fields.Filename, Artifact.ArtifactFieldTypeEnum.Text);
                AddColumn(header, filters, standardFilters, "Path", Resources.Fields.FilePath, Artifact.ArtifactFieldTypeEnum.Text);
                AddColumn(header, filters, standardFilters, "Size", Resources.Fields.Size, Artifact.ArtifactFieldTypeEnum.Integer);
                AddColumn(header, filters, standardFilters, "Action", Resources.Fields.Action, Artifact.ArtifactFieldTypeEnum.Text);

                //The files of the revision by name, and how many there are without the filters
                SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);
                int visibleCount;
                int totalCount;
                List<SourceCodeFile> files = sourceCodeManager.RetrieveFilesForRevision(revisionKey, branchKey, "Name", true, 1, Int32.MaxValue, filters, out visibleCount);
                sourceCodeManager.RetrieveFilesForRevision(revisionKey, branchKey, "Name", true, 1, 0, null, out totalCount);
                header.visibleCount = visibleCount;
                header.totalCount = totalCount;

                List<SortedDataItem> dataItems = new List<SortedDataItem>();
                dataItems.Add(header);
                foreach (SourceCodeFile file in files)
                {
                    SortedDataItem dataItem = new SortedDataItem();
                    dataItem.PrimaryKey = file.FileId;
                    AddValue(dataItem, header, "Name", file.Name);
                    AddValue(dataItem, header, "Path", file.Path);
                    AddValue(dataItem, header, "Size", file.Size.ToString(CultureInfo.CurrentCulture));
                    AddValue(dataItem, header, "Action", file.Action);
                    dataItems.Add(dataItem);
                }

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
        /// Adds a column to the header item, its text being the filter the user typed in it (also added to the
        /// filters passed to the manager)
        /// </summary>
        private static void AddColumn(SortedDataItem header, Hashtable filters, JsonDictionaryOfStrings standardFilters, string fieldName, string caption, Artifact.ArtifactFieldTypeEnum fieldType)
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
        private static void AddValue(SortedDataItem dataItem, SortedDataItem header, string fieldName, string textValue)
        {
            DataItemField dataItemField = new DataItemField();
            dataItemField.FieldName = fieldName;
            dataItemField.FieldType = header.Fields[fieldName].FieldType;
            dataItemField.TextValue = textValue;
            dataItem.Fields.Add(fieldName, dataItemField);
        }
    }
}
