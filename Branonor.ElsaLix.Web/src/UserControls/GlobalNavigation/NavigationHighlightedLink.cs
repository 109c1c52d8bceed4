namespace Branonor.ElsaLix.Web.UserControls.GlobalNavigation
{
    /// <summary>
    /// The link of the global navigation that is highlighted on a page (also the start page a user can choose)
    /// </summary>
    public enum NavigationHighlightedLink
    {
        None = 0,
        ProjectHome = 1,
        ProjectGroupHome = 2,
        Requirements = 3,
        TestCases = 4,
        PlanningBoard = 5,
        Iterations = 6,
        SourceCode = 7,
        Reports = 8,
        Administration = 9
    }
}
