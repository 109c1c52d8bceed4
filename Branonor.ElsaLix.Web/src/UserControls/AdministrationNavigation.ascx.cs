/*
 * User control for the administration menu links, which data-binds itself on each load so the
 * binding expressions on those links in its markup are evaluated.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.ServerControls;

namespace Branonor.ElsaLix.Web.UserControls
{
    public class AdministrationNavigation : System.Web.UI.UserControl
    {
        /// <summary>
        /// ASP.NET fills these fields from the markup controls with the same IDs, so renaming a
        /// field also means renaming its ID there.
        /// </summary>
        protected HyperLinkEx lnkViewEditProjects;
        protected HyperLinkEx lnkEditNotifications;
        protected HyperLinkEx lnkViewEditUsers;
        protected HyperLinkEx lnkProjectMembership;
        protected HyperLinkEx lnkActiveSessions;
        protected HyperLinkEx lnkViewEditRoles;
        protected HyperLinkEx lnkEditIncidentTypes;
        protected HyperLinkEx lnkEditIncidentStatuses;
        protected HyperLinkEx lnkEditIncidentPriorities;
        protected HyperLinkEx lnkEditIncidentSeverities;
        protected HyperLinkEx lnkEditIncidentWorkflows;
        protected HyperLinkEx lnkEditCustomProperties;
        protected HyperLinkEx lnkEditPropertyLists;
        protected HyperLinkEx lnkGeneralSettings;
        protected HyperLinkEx lnkLicenseDetails;
        protected HyperLinkEx Hyperlinkex1;
        protected HyperLinkEx Hyperlinkex2;
        protected HyperLinkEx lnkLdapConfiguration;
        protected HyperLinkEx lnkAddOnsDownloads;
		protected HyperLink lnkActiveUsers;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// DataBind covers this control and all its child controls, so link expressions resolve
			// on every request, postbacks included.
			this.DataBind();
		}
	}
}
