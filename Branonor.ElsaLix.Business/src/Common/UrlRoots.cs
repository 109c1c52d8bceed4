using System;
using System.Globalization;

namespace Branonor.ElsaLix.Common
{
    /// <summary>
    /// The addresses of the application's pages and artifacts (the 'rewriter' URLs that the URL rewriter module turns into the physical pages)
    /// </summary>
    /// <remarks>
    /// The shapes of the addresses (all relative to the application root, '~/'):
    /// <list type="bullet">
    /// <item>an artifact page of a project: ~/{projectId}/{Root}/{item}.aspx, or ~/{projectId}/{Root}/{item}/{tab}.aspx
    /// with a tab, where {item} is the artifact id (artifactId &gt; 0), 'List' (artifactId 0 or -4), 'Board' (-5),
    /// the token {art} (-2, replaced on the client by the id) or {0} (-3, a String.Format placeholder)</item>
    /// <item>the project home: ~/{projectId}.aspx, or ~/{projectId}/{tab}.aspx with a tab</item>
    /// <item>a program (project group) page: ~/pg/{projectGroupId}.aspx; its administration pages ~/pg/{projectGroupId}/Administration/{page}.aspx</item>
    /// <item>a template's administration pages: ~/pt/{projectTemplateId}/Administration/{page}.aspx</item>
    /// <item>the pages outside any project: ~/MyPage.aspx (system home), ~/Login.aspx, ~/Administration/Default.aspx</item>
    /// </list>
    /// The artifact links carry the number of their artifact type, so that an artifact type id casts to its link.
    /// </remarks>
    public static class UrlRoots
    {
        /// <summary>The artifact id that puts the {art} token in the address</summary>
        public const int ARTIFACT_ID_TOKEN = -2;

        /// <summary>The artifact id that puts the {0} placeholder in the address</summary>
        public const int ARTIFACT_ID_FORMAT = -3;

        /// <summary>The artifact id that gives the list page of the artifacts</summary>
        public const int ARTIFACT_ID_LIST = -4;

        /// <summary>The artifact id that gives the board page of the artifacts</summary>
        public const int ARTIFACT_ID_BOARD = -5;

        /// <summary>The token replaced on the client by the id of the artifact</summary>
        public const string TOKEN_ARTIFACT_ID = "{art}";

        /// <summary>
        /// The pages and artifacts that can be linked to
        /// </summary>
        public enum NavigationLinkEnum
        {
            None = 0,

            //Artifacts: the number is the artifact type id
            Requirements = 1,
            RequirementsList = 1,
            TestCases = 2,
            TestCaseList = 2,
            Incidents = 3,
            IncidentList = 3,
            INCIDENTS = 3,
            Releases = 4,
            ReleaseList = 4,
            RELEASES = 4,
            TestRuns = 5,
            Tasks = 6,
            TaskList = 6,
            TestSteps = 7,
            TestSets = 8,
            TestSetList = 8,
            AutomationHosts = 9,
            Documents = 13,
            Risks = 14,
            RiskList = 14,

            //Other pages of a project
            Builds = 20,
            ReleaseBuildDetails = 20,
            SourceCode = 21,
            SourceCodeList = 21,
            SourceCode_List = 21,
            TestExecute = 22,
            Screenshots = 23,
            ActivityHistory = 24,
            ProjectHome = 30,
            ProjectDashboard = 30,
            Projects = 30,
            Home = 30,

            //Program (project group) pages
            ProjectGroupHome = 40,

            //Pages outside any project
            SystemHome = 50,
            PROJECT_SELECTOR = 50,
            SessionLogin = 51,
            LOGIN = 51,
            Administration_Global = 52
        }

        /// <summary>
        /// Returns the address of a page or artifact
        /// </summary>
        /// <param name="navigationLink">The page or artifact type</param>
        /// <param name="projectId">The project (ignored by the pages outside any project)</param>
        /// <param name="artifactId">The artifact id, or 0/-4 for the list, -5 for the board, -2 for the {art} token, -3 for the {0} placeholder</param>
        /// <param name="tabName">The tab to open (optional)</param>
        /// <returns>The address, relative to the application root (~/...)</returns>
        public static string RetrieveURL(NavigationLinkEnum navigationLink, int projectId = 0, int artifactId = 0, string tabName = null)
        {
            string tab = String.IsNullOrWhiteSpace(tabName) ? null : tabName.Trim();
            switch (navigationLink)
            {
                case NavigationLinkEnum.SystemHome:
                    return "~/MyPage.aspx";

                case NavigationLinkEnum.SessionLogin:
                    return "~/Login.aspx";

                case NavigationLinkEnum.Administration_Global:
                    return "~/Administration/" + (tab ?? "Default") + ".aspx";

                case NavigationLinkEnum.ProjectGroupHome:
                    return RetrieveGroupURL(navigationLink, projectId);

                case NavigationLinkEnum.ProjectHome:
                    return "~/" + projectId.ToString(CultureInfo.InvariantCulture) + ((tab == null) ? "" : "/" + tab) + ".aspx";

                default:
                    string root = RetrieveArtifactRoot(navigationLink);
                    return "~/" + projectId.ToString(CultureInfo.InvariantCulture) + "/" + root + "/" + ItemSegment(artifactId) + ((tab == null) ? "" : "/" + tab) + ".aspx";
            }
        }

        /// <summary>
        /// Returns the address of a program (project group) page
        /// </summary>
        /// <param name="navigationLink">The page</param>
        /// <param name="projectGroupId">The program (project group)</param>
        /// <returns>The address, relative to the application root (~/...)</returns>
        public static string RetrieveGroupURL(NavigationLinkEnum navigationLink, int projectGroupId)
        {
            if (navigationLink != NavigationLinkEnum.ProjectGroupHome)
            {
                throw new ArgumentException("The link '" + navigationLink + "' is not a program page.", "navigationLink");
            }
            return "~/pg/" + projectGroupId.ToString(CultureInfo.InvariantCulture) + ".aspx";
        }

        /// <summary>
        /// Returns the address of an administration page of a project template
        /// </summary>
        /// <param name="projectTemplateId">The project template</param>
        /// <param name="pageName">The page (e.g. 'Default', 'TaskWorkflows')</param>
        /// <returns>The address, relative to the application root (~/...)</returns>
        public static string RetrieveTemplateAdminUrl(int projectTemplateId, string pageName)
        {
            return "~/pt/" + projectTemplateId.ToString(CultureInfo.InvariantCulture) + "/Administration/" + PageSegment(pageName) + ".aspx";
        }

        /// <summary>
        /// Returns the address of an administration page of a program (project group)
        /// </summary>
        /// <param name="projectGroupId">The program (project group)</param>
        /// <param name="pageName">The page (e.g. 'Default', 'Edit')</param>
        /// <returns>The address, relative to the application root (~/...)</returns>
        public static string RetrieveGroupAdminUrl(int projectGroupId, string pageName)
        {
            return "~/pg/" + projectGroupId.ToString(CultureInfo.InvariantCulture) + "/Administration/" + PageSegment(pageName) + ".aspx";
        }

        /// <summary>
        /// Returns the path segment naming the artifacts (or project page) of a link
        /// </summary>
        private static string RetrieveArtifactRoot(NavigationLinkEnum navigationLink)
        {
            switch (navigationLink)
            {
                case NavigationLinkEnum.Requirements: return "Requirement";
                case NavigationLinkEnum.TestCases: return "TestCase";
                case NavigationLinkEnum.Incidents: return "Incident";
                case NavigationLinkEnum.Releases: return "Release";
                case NavigationLinkEnum.TestRuns: return "TestRun";
                case NavigationLinkEnum.Tasks: return "Task";
                case NavigationLinkEnum.TestSteps: return "TestStep";
                case NavigationLinkEnum.TestSets: return "TestSet";
                case NavigationLinkEnum.AutomationHosts: return "AutomationHost";
                case NavigationLinkEnum.Documents: return "Document";
                case NavigationLinkEnum.Risks: return "Risk";
                case NavigationLinkEnum.Builds: return "Build";
                case NavigationLinkEnum.SourceCode: return "SourceCode";
                case NavigationLinkEnum.TestExecute: return "TestExecute";
                case NavigationLinkEnum.Screenshots: return "Screenshot";
                case NavigationLinkEnum.ActivityHistory: return "History";
                default:
                    throw new ArgumentException("The link '" + navigationLink + "' has no address.", "navigationLink");
            }
        }

        /// <summary>
        /// Returns the path segment for an artifact id (the id itself or the special item it stands for)
        /// </summary>
        private static string ItemSegment(int artifactId)
        {
            if (artifactId > 0)
            {
                return artifactId.ToString(CultureInfo.InvariantCulture);
            }
            switch (artifactId)
            {
                case ARTIFACT_ID_TOKEN:
                    return TOKEN_ARTIFACT_ID;
                case ARTIFACT_ID_FORMAT:
                    return "{0}";
                case ARTIFACT_ID_BOARD:
                    return "Board";
                default:
                    return "List";
            }
        }

        /// <summary>
        /// Checks a page name used in an address
        /// </summary>
        private static string PageSegment(string pageName)
        {
            if (String.IsNullOrWhiteSpace(pageName))
            {
                return "Default";
            }
            return pageName.Trim();
        }
    }
}
