namespace Branonor.ElsaLix.Common
{
    /// <summary>
    /// The charts that the chart viewer draws (the number is the chart type passed in its query string)
    /// </summary>
    public enum ChartTypes
    {
        RequirementSummary = 1,
        RequirementCoverage = 2,
        TestCaseSummary = 3,
        TestRunSummary = 4,
        IncidentSummary = 5,
        TestRunProgressRate = 6,
        IncidentProgressRate = 7,
        IncidentCumulativeCount = 8,
        IncidentOpenCount = 9,
        IncidentAging = 10,
        IncidentTurnaround = 11,
        TaskSummary = 12,
        TaskVelocity = 13,
        TaskBurnUp = 14,
        TaskBurnDown = 15
    }
}
