using System;

namespace Branonor.ElsaLix.Common
{
    /// <summary>
    /// A filter on a date column: from a start date and/or up to an end date (either may be left open)
    /// </summary>
    /// <remarks>
    /// Unless <see cref="ConsiderTimes"/> is set, only the date parts are compared and both ends are
    /// inclusive, so a range ending on a day covers that whole day.
    /// </remarks>
    [Serializable]
    public class DateRange
    {
        /// <summary>The start of the range (null for open)</summary>
        public DateTime? StartDate { get; set; }

        /// <summary>The end of the range (null for open)</summary>
        public DateTime? EndDate { get; set; }

        /// <summary>Are the times of day compared too (else only the dates)</summary>
        public bool ConsiderTimes { get; set; }
    }
}
