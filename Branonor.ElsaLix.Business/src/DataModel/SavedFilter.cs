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

        /// <summary>Saved filter id</summary>
        public int SavedFilterId { get; set; }
        /// <summary>Project id</summary>
        public int ProjectId { get; set; }
        /// <summary>User id</summary>
        public int UserId { get; set; }
        /// <summary>Artifact type id</summary>
        public int ArtifactTypeId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Is shared</summary>
        public bool IsShared { get; set; }
        /// <summary>Project name</summary>
        public string ProjectName { get; set; }
        /// <summary>Artifact type name</summary>
        public string ArtifactTypeName { get; set; }

        /// <summary>The filter and sort entries</summary>
        public TrackableCollection<SavedFilterEntry> Entries { get; set; }
    }

    /// <summary>
    /// One entry of a saved filter: a field and its filter value, or the sort (TST_SAVED_FILTER_ENTRY)
    /// </summary>
    public class SavedFilterEntry : Entity
    {
        /// <summary>Saved filter id</summary>
        public int SavedFilterId { get; set; }
        /// <summary>Entry key</summary>
        public string EntryKey { get; set; }
        /// <summary>Entry value</summary>
        public string EntryValue { get; set; }
        /// <summary>Entry type code</summary>
        public int EntryTypeCode { get; set; }
    }
}
