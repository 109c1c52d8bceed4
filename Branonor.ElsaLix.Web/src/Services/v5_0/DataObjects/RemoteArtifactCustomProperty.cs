using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Holds the value of a custom property for an artifact
    /// </summary>
    /// <remarks>
    /// The type of the custom property is defined in the definition field
    /// </remarks>
    public class RemoteArtifactCustomProperty
    {
        /// <summary>
        /// The property number, app-specific
        /// </summary>
        public int PropertyNumber;

        /// <summary>
        /// The string value of the custom property (for text field types)
        /// </summary>
        /// <remarks>
        /// Must specifiy one and only one property value besides the propertyNumber
        /// </remarks>
        public string StringValue;

        /// <summary>
        /// The integer value of the custom property (integer or custom list)
        /// </summary>
        /// <remarks>
        /// Must specifiy one and only one property value besides the propertyNumber
        /// </remarks>
        public int? IntegerValue;

        /// <summary>
        /// The boolean value of the custom property (checkbox field types)
        /// </summary>
        /// <remarks>
        /// Must specifiy one and only one property value besides the propertyNumber
        /// </remarks>
        public bool? BooleanValue;

        /// <summary>
        /// The datetime value of the custom property (datetime field types)
        /// </summary>
        /// <remarks>
        /// Must specifiy one and only one property value besides the propertyNumber
        /// </remarks>
        public DateTime? DateTimeValue;

        /// <summary>
        /// The decimal value of the custom property (decimal field types)
        /// </summary>
        /// <remarks>
        /// Must specifiy one and only one property value besides the propertyNumber
        /// </remarks>
        public decimal? DecimalValue;

        /// <summary>
        /// The list of values (multi-list type)
        /// </summary>
        /// <remarks>
        /// Must specifiy one and only one property value besides the propertyNumber
        /// </remarks>
        public List<int> IntegerListValue;

        /// <summary>
        /// The custom property definition. Optional, but will be required if you create a new custom property
        /// </summary>
        public RemoteCustomProperty Definition;
    }
}
