using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Web.Classes
{
    /// <summary>
    /// Builds the addresses of the application's pages and artifacts (the 'rewriter' URLs of <see cref="UrlRoots"/>)
    /// and, as an HTTP module, serves such an address with the page of the web root that shows it
    /// </summary>
    /// <remarks>
    /// The rewriting (the module is registered in web.config):
    /// <list type="bullet">
    /// <item>~/{projectId}.aspx, ~/{projectId}/{tab}.aspx: ProjectHome.aspx?projectId=..&amp;tab=..</item>
    /// <item>~/{projectId}/{Root}/List.aspx: {Root}sList.aspx or {Root}List.aspx; ~/{projectId}/{Root}/Board.aspx: PlanningBoard.aspx;
    /// ~/{projectId}/{Root}/{artifactId}[/{tab}].aspx: {Root}Details.aspx?artifactId=..&amp;tab=.. (each with projectId=..)</item>
    /// <item>~/pg/{projectGroupId}.aspx: ProjectGroupHome.aspx?projectGroupId=..;
    /// ~/pg/{projectGroupId}/Administration/{page}.aspx: Administration/Program/{page}.aspx?projectGroupId=..</item>
    /// <item>~/pt/{projectTemplateId}/Administration/{page}.aspx: Administration/ProjectTemplate/{page}.aspx?projectTemplateId=..</item>
    /// </list>
    /// An address is rewritten only when the page it maps to exists; the query string of the request is kept.
    /// </remarks>
    public class UrlRewriterModule : IHttpModule
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.Classes.UrlRewriterModule::";

        /// <summary>The query string parameter of the program (project group)</summary>
        public const string PARAMETER_PROJECT_GROUP_ID = "projectGroupId";

        /// <summary>The query string parameter of the project template</summary>
        public const string PARAMETER_PROJECT_TEMPLATE_ID = "projectTemplateId";

        /// <summary>The query string parameter of the artifact</summary>
        public const string PARAMETER_ARTIFACT_ID = "artifactId";

        /// <summary>The query string parameter of the tab</summary>
        public const string PARAMETER_TAB = "tab";

        private static readonly Regex REGEX_PROJECT_HOME = new Regex(@"^/(?<projectId>\d+)(/(?<tab>[A-Za-z0-9_]+))?\.aspx$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex REGEX_ARTIFACT = new Regex(@"^/(?<projectId>\d+)/(?<root>[A-Za-z]+)/(?<item>\d+|List|Board)(/(?<tab>[A-Za-z0-9_]+))?\.aspx$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex REGEX_GROUP_HOME = new Regex(@"^/pg/(?<projectGroupId>\d+)\.aspx$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex REGEX_GROUP_ADMIN = new Regex(@"^/pg/(?<projectGroupId>\d+)/Administration/(?<page>[A-Za-z0-9_]+)\.aspx$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex REGEX_TEMPLATE_ADMIN = new Regex(@"^/pt/(?<projectTemplateId>\d+)/Administration/(?<page>[A-Za-z0-9_]+)\.aspx$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        #region Addresses

        /// <summary>
        /// Returns the address of a page or artifact
        /// </summary>
        /// <param name="navigationLink">The page or artifact type</param>
        /// <param name="projectId">The project (ignored by the pages outside any project)</param>
        /// <param name="artifactId">The artifact, or 0/-4 for the list, -5 for the board, -2 for the {art} token, -3 for the {0} placeholder</param>
        /// <param name="tabName">The tab to open (optional)</param>
        /// <returns>The address, relative to the application root (~/...)</returns>
        public static string RetrieveRewriterURL(UrlRoots.NavigationLinkEnum navigationLink, int projectId = 0, int artifactId = 0, string tabName = null)
        {
            return UrlRoots.RetrieveURL(navigationLink, projectId, artifactId, tabName);
        }

        /// <summary>
        /// Returns the address of a program (project group) page
        /// </summary>
        /// <param name="navigationLink">The page</param>
        /// <param name="projectGroupId">The program (project group)</param>
        /// <returns>The address, relative to the application root (~/...)</returns>
        public static string RetrieveGroupRewriterURL(UrlRoots.NavigationLinkEnum navigationLink, int projectGroupId)
        {
            return UrlRoots.RetrieveGroupURL(navigationLink, projectGroupId);
        }

        /// <summary>
        /// Returns the address of an administration page of a project template
        /// </summary>
        /// <param name="projectTemplateId">The project template</param>
        /// <param name="pageName">The page (e.g. 'Default')</param>
        /// <returns>The address, relative to the application root (~/...)</returns>
        public static string RetrieveTemplateAdminUrl(int projectTemplateId, string pageName)
        {
            return UrlRoots.RetrieveTemplateAdminUrl(projectTemplateId, pageName);
        }

        /// <summary>
        /// Turns an address relative to the application root (~/...) into the absolute path the browser uses
        /// </summary>
        /// <param name="url">The address (one not starting with ~ is returned as it is)</param>
        /// <returns>The absolute path</returns>
        public static string ResolveUrl(string url)
        {
            if (String.IsNullOrEmpty(url) || !url.StartsWith("~", StringComparison.Ordinal))
            {
                return url;
            }
            string applicationPath = (HttpRuntime.AppDomainAppVirtualPath ?? "/").TrimEnd('/');
            return applicationPath + url.Substring(1);
        }

        #endregion

        #region Module

        /// <summary>
        /// Hooks the module into the application's requests
        /// </summary>
        /// <param name="context">The application</param>
        public void Init(HttpApplication context)
        {
            context.BeginRequest += new EventHandler(Application_BeginRequest);
        }

        /// <summary>
        /// Nothing to release
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Serves a rewriter address with the page that shows it
        /// </summary>
        private void Application_BeginRequest(object sender, EventArgs e)
        {
            HttpContext context = ((HttpApplication)sender).Context;
            string physicalPage = RetrievePhysicalUrl(context.Request.AppRelativeCurrentExecutionFilePath, delegate(string path)
            {
                return File.Exists(context.Server.MapPath(path));
            });
            if (physicalPage != null)
            {
                string queryString = context.Request.Url.Query;
                if (!String.IsNullOrEmpty(queryString) && queryString.Length > 1)
                {
                    physicalPage += "&" + queryString.Substring(1);
                }
                context.RewritePath(physicalPage, false);
            }
        }

        /// <summary>
        /// Returns the page of the web root (with its query string) that serves a rewriter address
        /// </summary>
        /// <param name="appRelativePath">The path of the request, relative to the application root (~/...)</param>
        /// <param name="pageExists">Tells whether a page (~/...) exists in the web root</param>
        /// <returns>The page (~/...?...), or null when the path is no rewriter address or its page does not exist</returns>
        public static string RetrievePhysicalUrl(string appRelativePath, Predicate<string> pageExists)
        {
            if (String.IsNullOrEmpty(appRelativePath) || !appRelativePath.StartsWith("~/", StringComparison.Ordinal))
            {
                return null;
            }
            string path = appRelativePath.Substring(1);
            List<string> candidates = new List<string>();
            string query = null;

            Match match = REGEX_PROJECT_HOME.Match(path);
            if (match.Success)
            {
                candidates.Add("~/ProjectHome.aspx");
                query = GlobalFunctions.PARAMETER_PROJECT_ID + "=" + match.Groups["projectId"].Value;
                if (match.Groups["tab"].Success)
                {
                    query += "&" + PARAMETER_TAB + "=" + match.Groups["tab"].Value;
                }
            }
            else if ((match = REGEX_ARTIFACT.Match(path)).Success)
            {
                string root = match.Groups["root"].Value;
                string item = match.Groups["item"].Value;
                query = GlobalFunctions.PARAMETER_PROJECT_ID + "=" + match.Groups["projectId"].Value;
                if (String.Equals(item, "List", StringComparison.OrdinalIgnoreCase))
                {
                    candidates.Add("~/" + root + "sList.aspx");
                    candidates.Add("~/" + root + "List.aspx");
                }
                else if (String.Equals(item, "Board", StringComparison.OrdinalIgnoreCase))
                {
                    candidates.Add("~/PlanningBoard.aspx");
                }
                else
                {
                    candidates.Add("~/" + root + "Details.aspx");
                    query += "&" + PARAMETER_ARTIFACT_ID + "=" + item;
                }
                if (match.Groups["tab"].Success)
                {
                    query += "&" + PARAMETER_TAB + "=" + match.Groups["tab"].Value;
                }
            }
            else if ((match = REGEX_GROUP_HOME.Match(path)).Success)
            {
                candidates.Add("~/ProjectGroupHome.aspx");
                query = PARAMETER_PROJECT_GROUP_ID + "=" + match.Groups["projectGroupId"].Value;
            }
            else if ((match = REGEX_GROUP_ADMIN.Match(path)).Success)
            {
                candidates.Add("~/Administration/Program/" + match.Groups["page"].Value + ".aspx");
                query = PARAMETER_PROJECT_GROUP_ID + "=" + match.Groups["projectGroupId"].Value;
            }
            else if ((match = REGEX_TEMPLATE_ADMIN.Match(path)).Success)
            {
                candidates.Add("~/Administration/ProjectTemplate/" + match.Groups["page"].Value + ".aspx");
                query = PARAMETER_PROJECT_TEMPLATE_ID + "=" + match.Groups["projectTemplateId"].Value;
            }

            foreach (string candidate in candidates)
            {
                if (pageExists(candidate))
                {
                    return candidate + "?" + query;
                }
            }
            return null;
        }

        #endregion
    }
}
