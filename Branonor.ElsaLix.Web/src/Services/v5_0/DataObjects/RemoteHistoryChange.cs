namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a history change entry in the system (inside a change set)
    /// </summary>
    public class RemoteHistoryChange
    {
        /// <summary>
        /// The id of the history change
        /// </summary>
        public int HistoryChangeId;

        /// <summary>
        /// The id of the parent change set this history item is a child of
        /// </summary>
        public int ChangeSetId;

        /// <summary>
        /// The id of the custom property this change affects
        /// </summary>
        /// <remarks>
        /// If system field will be null
        /// </remarks>
        public int? CustomPropertyId;

        /// <summary>
        /// The id of the system field being changed
        /// </summary>
        /// <remarks>
        /// If custom property will be null
        /// </remarks>
        public int? ArtifactFieldId;

        /// <summary>
        /// The internal name of the field that was changed
        /// </summary>
        public string FieldName;

        /// <summary>
        /// The old value of the property being changed as a string
        /// </summary>
        public string OldValue;

        /// <summary>
        /// The new value of the property being changed as a string
        /// </summary>
        public string NewValue;

        /// <summary>
        /// The user-friendly caption of the field
        /// </summary>
        public string FieldCaption;

        /// <summary>
        /// The associated parent change set
        /// </summary>
        public RemoteHistoryChangeSet ChangeSet;
    }
}
