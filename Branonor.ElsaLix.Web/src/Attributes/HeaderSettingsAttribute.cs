using System;
using Branonor.ElsaLix.Web.UserControls.GlobalNavigation;

namespace Branonor.ElsaLix.Web.Attributes
{
    /// <summary>
    /// Tells the main master page how to show the header of a page: the link of the global navigation to
    /// highlight, the site map entry (breadcrumb), the section of the help to link to and the page's title
    /// </summary>
    /// <remarks>
    /// The site map and title are names of entries of the Main resources; a text that is no such name is shown as it is.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class HeaderSettingsAttribute : Attribute
    {
        /// <summary>
        /// The header settings of a page
        /// </summary>
        /// <param name="highlightedLink">The link of the global navigation to highlight</param>
        /// <param name="siteMapKey">The site map entry (breadcrumb) of the page, or null</param>
        /// <param name="helpPath">The section of the help that describes the page</param>
        public HeaderSettingsAttribute(NavigationHighlightedLink highlightedLink, string siteMapKey, string helpPath)
            : this(highlightedLink, siteMapKey, helpPath, null)
        {
        }

        /// <summary>
        /// The header settings of a page
        /// </summary>
        /// <param name="highlightedLink">The link of the global navigation to highlight</param>
        /// <param name="siteMapKey">The site map entry (breadcrumb) of the page, or null</param>
        /// <param name="helpPath">The section of the help that describes the page</param>
        /// <param name="pageTitleKey">The title of the page, or null</param>
        public HeaderSettingsAttribute(NavigationHighlightedLink highlightedLink, string siteMapKey, string helpPath, string pageTitleKey)
        {
            this.HighlightedLink = highlightedLink;
            this.SiteMapKey = siteMapKey;
            this.HelpPath = helpPath;
            this.PageTitleKey = pageTitleKey;
        }

        /// <summary>The link of the global navigation to highlight</summary>
        public NavigationHighlightedLink HighlightedLink { get; private set; }

        /// <summary>The site map entry (breadcrumb) of the page</summary>
        public string SiteMapKey { get; private set; }

        /// <summary>The section of the help that describes the page</summary>
        public string HelpPath { get; private set; }

        /// <summary>The title of the page</summary>
        public string PageTitleKey { get; private set; }
    }
}
