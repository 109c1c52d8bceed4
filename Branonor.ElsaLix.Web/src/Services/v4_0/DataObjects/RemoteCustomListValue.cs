using System;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a value contained in a custom list
    /// </summary>
    public class RemoteCustomListValue
    {
        /// <summary>
        /// The id of the list value. Can be null for creation operations.
        /// </summary>
        public int? CustomPropertyValueId;

        /// <summary>
        /// The id of the custom list that the value belongs to
        /// </summary>
        public int CustomPropertyListId;

        /// <summary>
        /// The name of the custom list value
        /// </summary>
        public string Name;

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
        internal RemoteCustomListValue(CustomPropertyValue customPropertyValue)
        {
            this.CustomPropertyValueId = customPropertyValue.CustomPropertyValueId;
            this.CustomPropertyListId = customPropertyValue.CustomPropertyListId;
            this.Name = customPropertyValue.Name;
        }
    }
}
