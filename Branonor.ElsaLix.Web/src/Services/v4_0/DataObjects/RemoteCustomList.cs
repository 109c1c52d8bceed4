using System;
using System.Collections.Generic;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a custom list that can be assigned to a custom property
    /// </summary>
    public class RemoteCustomList
    {
        /// <summary>
        /// The id of the list. Can be null for creation operations.
        /// </summary>
        public int? CustomPropertyListId;

        /// <summary>
        /// The project that the list is returned for
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// The name of the custom list
        /// </summary>
        public string Name;

        /// <summary>
        /// Is the list active or not
        /// </summary>
        public bool Active;

        /// <summary>
        /// The values of the list
        /// </summary>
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
        /// <param name="projectId">The ID of the project in which the list is being returned</param>
        /// <param name="customList">The custom list being converted into a Remote version</param>
        /// <remarks>The values are not copied, the caller adds them when needed</remarks>
        internal RemoteCustomList(int projectId, CustomPropertyList customList)
        {
            this.CustomPropertyListId = customList.CustomPropertyListId;
            this.ProjectId = projectId;
            this.Name = customList.Name;
            this.Active = customList.IsActive;
        }
    }
}
