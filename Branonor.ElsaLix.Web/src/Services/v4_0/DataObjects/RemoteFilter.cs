using System;
using System.Runtime.Serialization;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a single filter expression
    /// </summary>
    [DataContract()]
    public class RemoteFilter
    {
        /// <summary>
        /// The name of the property to filter on
        /// </summary>
        [DataMember()]
        public string PropertyName;

        /// <summary>
        /// The filter value for an integer property
        /// </summary>
        [DataMember()]
        public int? IntValue;

        /// <summary>
        /// The filter value for a string property
        /// </summary>
        [DataMember()]
        public string StringValue;

        /// <summary>
        /// The filter value for a date property
        /// </summary>
        [DataMember()]
        public DateRange DateRangeValue;
    }
}
