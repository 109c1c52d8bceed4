using System;
using System.Runtime.Serialization;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a date range passed to the web service
    /// </summary>
    [DataContract()]
    public class DateRange
    {
        /// <summary>
        /// The start of the range (null leaves the range open at the start)
        /// </summary>
        [DataMember()]
        public DateTime? StartDate;

        /// <summary>
        /// The end of the range (null leaves the range open at the end)
        /// </summary>
        [DataMember()]
        public DateTime? EndDate;
    }
}
