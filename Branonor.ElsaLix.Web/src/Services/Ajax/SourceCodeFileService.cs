using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Ajax.Json;

namespace Branonor.ElsaLix.Web.Services.Ajax
{
    /// <summary>
    /// Lists the files of a source code revision (the files grid of the revision details page): the files the
    /// revision changed, by name, each keyed by the sourceCodeFileSessionId of SourceCodeRedirect.aspx
    /// </summary>
    public class SourceCodeFileService : SourceCodeListService
    {
        /// <summary>
        /// Adds the columns (name, path, size, action) and the files of the revision given as RevisionKey, with how
        /// many there are without the filters
        /// </summary>
        protected override void AddRows(SourceCodeManager sourceCodeManager, JsonDictionaryOfStrings standardFilters, string branchKey, SortedDataItem header, Hashtable filters, List<SortedDataItem> dataItems)
        {
            string revisionKey;
            standardFilters.TryGetValue("RevisionKey", out revisionKey);
            AddColumn(header, filters, standardFilters, "Name", Resources.Fields.Filename, Artifact.ArtifactFieldTypeEnum.Text);
            AddColumn(header, filters, standardFilters, "Path", Resources.Fields.FilePath, Artifact.ArtifactFieldTypeEnum.Text);
            AddColumn(header, filters, standardFilters, "Size", Resources.Fields.Size, Artifact.ArtifactFieldTypeEnum.Integer);
            AddColumn(header, filters, standardFilters, "Action", Resources.Fields.Action, Artifact.ArtifactFieldTypeEnum.Text);

            int visibleCount;
            int totalCount;
            List<SourceCodeFile> files = sourceCodeManager.RetrieveFilesForRevision(revisionKey, branchKey, "Name", true, 1, Int32.MaxValue, filters, out visibleCount);
            sourceCodeManager.RetrieveFilesForRevision(revisionKey, branchKey, "Name", true, 1, 0, null, out totalCount);
            header.visibleCount = visibleCount;
            header.totalCount = totalCount;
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
        }
    }
}
