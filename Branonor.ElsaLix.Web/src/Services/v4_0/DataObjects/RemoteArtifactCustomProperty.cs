using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a custom property value on an artifact
    /// </summary>
    public class RemoteArtifactCustomProperty
    {
        /// <summary>
        /// Identifies the custom property
        /// </summary>
        public int PropertyNumber;

        /// <summary>
        /// Used if it is a string property
        /// </summary>
        public string StringValue;

        /// <summary>
        /// Used if it is an integer (or single list) property
        /// </summary>
        public int? IntegerValue;

        /// <summary>
        /// Used if it is a boolean property
        /// </summary>
        public bool? BooleanValue;

        /// <summary>
        /// Used if it is a date/time property
        /// </summary>
        public DateTime? DateTimeValue;

        /// <summary>
        /// Used if it is a decimal property
        /// </summary>
        public decimal? DecimalValue;

        /// <summary>
        /// Used if it is a multi-valued list property
        /// </summary>
        public List<int> IntegerListValue;
    }
}
