using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a specific custom list object that can be assigned to a custom property
    /// </summary>
    /// <remarks>
    /// Artifact-Type-Id: 17
    /// </remarks>
    public class RemoteCustomList
    {
        /// <summary>
        /// The id of the list. Can be null for creation operations.
        /// </summary>
        /// <remarks>
        /// Read-only (but required when updating)
        /// </remarks>
        public Nullable<int> CustomPropertyListId;

        /// <summary>
        /// The project that the list belongs to, if any
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// The name of the custom list. Must be unique
        /// </summary>
        public string Name;

        /// <summary>
        /// Is the list active or not
        /// </summary>
        public bool Active;

        /// <summary>
        /// Should the values be sorted on their name (the default is to sort on the position)
        /// </summary>
        public bool SortedOnValue;

        /// <summary>
        /// Holds any custom property values for the artifact.
        /// </summary>
        /// <remarks>
        /// Do not specify exact order of items in this list, set the appropriate propertyNumber and allow the system to sort them
        /// </remarks>
        public List<RemoteCustomListValue> Values;

        /// <summary>
        /// Default constructor
        /// </summary>
        public RemoteCustomList()
        {
        }

        /// <summary>
        /// Constructor for use when being returned by service calls
        /// </summary>
        /// <param name="projectId">The ID of the project in which the list value is being returned</param>
        /// <param name="customList">The custom list being converted into a Remote version</param>
        internal RemoteCustomList(int projectId, DataModel.CustomPropertyList customList)
        {
            // Values is left null rather than empty here, so clients must null-check it before
            // iterating.
            this.CustomPropertyListId = customList.CustomPropertyListId;
            // ProjectId comes from the caller's argument, not from the list, so it reports the
            // project the request was made in.
            this.ProjectId = projectId;
            this.Name = customList.Name;
            // The remote names (Active, SortedOnValue) differ from the model's IsActive and
            // IsSortedOnValue. Clients see the public field names, so keep these names when
            // changing the model.
            this.Active = customList.IsActive;
            this.SortedOnValue = customList.IsSortedOnValue;

            //This method doesn't populate the list of values at this point due to potential
            //performance overhead of retrieving them in all cases

        }
    }
}
