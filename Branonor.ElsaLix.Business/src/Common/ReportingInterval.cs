namespace Branonor.ElsaLix.Common
{
    /// <summary>
    /// The period a report of counts over time covers, and the size of its steps
    /// </summary>
    public enum ReportingInterval
    {
        /// <summary>The 60 days up to the end date, by day</summary>
        Last60Days = 1,
        /// <summary>The 12 months up to the end date, by month</summary>
        Last12Months = 2
    }
}
