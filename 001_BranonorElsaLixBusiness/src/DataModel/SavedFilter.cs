using System;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// A filter (and sort) that a user saved for a list of artifacts (TST_SAVED_FILTER)
    /// </summary>
    /// <remarks>ProjectName and ArtifactTypeName are not columns: they come from the view VW_SAVED_FILTER_LIST</remarks>
    public class SavedFilter : Entity
    {
        public SavedFilter()
        {
            Entries = new TrackableCollection<SavedFilterEntry>();
        }

        public int SavedFilterId { get; set; }
        public int ProjectId { get; set; }
        public int UserId { get; set; }
        public int ArtifactTypeId { get; set; }
        public string Name { get; set; }
        public bool IsShared { get; set; }
        public string ProjectName { get; set; }
        public string ArtifactTypeName { get; set; }

        /// <summary>The filter and sort entries</summary>
        public TrackableCollection<SavedFilterEntry> Entries { get; set; }
    }

    /// <summary>
    /// One entry of a saved filter: a field and its filter value, or the sort (TST_SAVED_FILTER_ENTRY)
    /// </summary>
    public class SavedFilterEntry : Entity
    {
        public int SavedFilterId { get; set; }
        public string EntryKey { get; set; }
        public string EntryValue { get; set; }
        public int EntryTypeCode { get; set; }
    }
}
