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
    /// Lists the revisions of a source code file (the revisions grid of the file details page): the revisions of a
    /// branch that changed the file, newest first
    /// </summary>
    public class SourceCodeRevisionService : ListServiceBase, ISortedListService
    {
        //Used for referencing in log messages
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.Services.Ajax.SourceCodeRevisionService::";

        #region ISortedListService Members

        /// <summary>
        /// Returns the revisions of a file: the first item holds the columns (revision, author, date, message) with
        /// the filters applied and the counts, the others are the revisions, each keyed by its number (the
        /// sourceCodeRevSessionId of SourceCodeRedirect.aspx)
        /// </summary>
        /// <param name="projectId">The project</param>
        /// <param name="standardFilters">FileKey and BranchKey (the file and branch shown), and any column name to
        /// the text the revisions must have in it</param>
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
                string fileKey = null;
                string branchKey = null;
                if (standardFilters != null)
                {
                    standardFilters.TryGetValue("FileKey", out fileKey);
                    standardFilters.TryGetValue("BranchKey", out branchKey);
                }

                //The columns, with the filters that the user typed in them
                SortedDataItem header = new SortedDataItem();
                Hashtable filters = new Hashtable();
                AddColumn(header, filters, standardFilters, "Name", Resources.Fields.Revision, Artifact.ArtifactFieldTypeEnum.Text);
                AddColumn(header, filters, standardFilters, "AuthorName", Resources.Fields.Author, Artifact.ArtifactFieldTypeEnum.Text);
                AddColumn(header, filters, standardFilters, "UpdateDate", Resources.Fields.Date, Artifact.ArtifactFieldTypeEnum.DateTime);
                AddColumn(header, filters, standardFilters, "Message", Resources.Fields.Message, Artifact.ArtifactFieldTypeEnum.Text);

                //The revisions of the file, newest first, and how many there are without the filters
                SourceCodeManager sourceCodeManager = new SourceCodeManager(projectId);
                int visibleCount;
                int totalCount;
                List<SourceCodeCommit> revisions = sourceCodeManager.RetrieveRevisionsForFile(fileKey, branchKey, "UpdateDate", false, 1, Int32.MaxValue, filters, out visibleCount);
                sourceCodeManager.RetrieveRevisionsForFile(fileKey, branchKey, "UpdateDate", false, 1, 0, null, out totalCount);
                header.visibleCount = visibleCount;
                header.totalCount = totalCount;

                List<SortedDataItem> dataItems = new List<SortedDataItem>();
                dataItems.Add(header);
                foreach (SourceCodeCommit revision in revisions)
                {
                    SortedDataItem dataItem = new SortedDataItem();
                    dataItem.PrimaryKey = revision.RevisionId;
                    AddValue(dataItem, header, "Name", revision.Name);
                    AddValue(dataItem, header, "AuthorName", revision.AuthorName);
                    AddValue(dataItem, header, "UpdateDate", GlobalFunctions.LocalizeDate(revision.UpdateDate).ToString(CultureInfo.CurrentCulture));
                    AddValue(dataItem, header, "Message", revision.Message);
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
