using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Ajax.Json;

namespace Branonor.ElsaLix.Web.Services.Ajax
{
    /// <summary>
    /// Lists the revisions of a source code file (the revisions grid of the file details page): the revisions of a
    /// branch that changed the file, newest first, each keyed by the sourceCodeRevSessionId of SourceCodeRedirect.aspx
    /// </summary>
    public class SourceCodeRevisionService : SourceCodeListService
    {
        /// <summary>
        /// Adds the columns (revision, author, date, message) and the revisions of the file given as FileKey, with how
        /// many there are without the filters
        /// </summary>
        protected override void AddRows(SourceCodeManager sourceCodeManager, JsonDictionaryOfStrings standardFilters, string branchKey, SortedDataItem header, Hashtable filters, List<SortedDataItem> dataItems)
        {
            string fileKey;
            standardFilters.TryGetValue("FileKey", out fileKey);
            AddColumn(header, filters, standardFilters, "Name", Resources.Fields.Revision, Artifact.ArtifactFieldTypeEnum.Text);
            AddColumn(header, filters, standardFilters, "AuthorName", Resources.Fields.Author, Artifact.ArtifactFieldTypeEnum.Text);
            AddColumn(header, filters, standardFilters, "UpdateDate", Resources.Fields.Date, Artifact.ArtifactFieldTypeEnum.DateTime);
            AddColumn(header, filters, standardFilters, "Message", Resources.Fields.Message, Artifact.ArtifactFieldTypeEnum.Text);

            int visibleCount;
            int totalCount;
            List<SourceCodeCommit> revisions = sourceCodeManager.RetrieveRevisionsForFile(fileKey, branchKey, "UpdateDate", false, 1, Int32.MaxValue, filters, out visibleCount);
            sourceCodeManager.RetrieveRevisionsForFile(fileKey, branchKey, "UpdateDate", false, 1, 0, null, out totalCount);
            header.visibleCount = visibleCount;
            header.totalCount = totalCount;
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
        }
    }
}
