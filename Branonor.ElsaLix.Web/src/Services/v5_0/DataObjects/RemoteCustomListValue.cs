using System;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a value contained in a custom property list
    /// </summary>
    /// <remarks>
    /// Artifact-Type-Id: 17
    /// </remarks>
    public class RemoteCustomListValue
    {
        /// <summary>
        /// The id of the list value. Can be null for creation operations.
        /// </summary>
        /// <remarks>
        /// Read-only (but required when updating)
        /// </remarks>
        public Nullable<int> CustomPropertyValueId;

        /// <summary>
        /// The id of the custom list that the value belongs to
        /// </summary>
        public int CustomPropertyListId;

        /// <summary>
        /// The name of the custom list value. Must be unique within a list
        /// </summary>
        public string Name;

        /// <summary>
        /// Is the list value active or not
        /// </summary>
        public bool Active;

        /// <summary>
        /// Default constructor
        /// </summary>
        public RemoteCustomListValue()
        {
        }

        /// <summary>
        /// Constructor for use when being returned by service calls
        /// </summary>
        /// <param name="customPropertyValue">The custom property value being converted into a Remote version</param>
        internal RemoteCustomListValue(DataModel.CustomPropertyValue customPropertyValue)
        {
            // The list id is copied from the model, so each value keeps pointing at its own list.
            // No project id is needed, unlike RemoteCustomList.
            this.CustomPropertyValueId = customPropertyValue.CustomPropertyValueId;
            this.CustomPropertyListId = customPropertyValue.CustomPropertyListId;
            this.Name = customPropertyValue.Name;
            // No filtering happens in this constructor. Inactive values are converted too, with
            // Active set to false, and the client decides what to show.
            this.Active = customPropertyValue.IsActive;
        }
    }
}
