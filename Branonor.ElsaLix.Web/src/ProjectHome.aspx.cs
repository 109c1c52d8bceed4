using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.Web.MasterPages;
using Branonor.ElsaLix.Web.ServerControls;
using Branonor.ElsaLix.Web.UserControls;
using Branonor.ElsaLix.Web.UserControls.WebParts;
using Branonor.ElsaLix.Web.UserControls.WebParts.ProjectHome;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;

using Branonor.ElsaLix.Web.Attributes;

using Client = Branonor.ElsaLix.Web.UserControls.GlobalNavigation.NavigationHighlightedLink;

namespace Branonor.ElsaLix.Web
{
    /// <summary>
    /// Displays the project home dashboard of widgets
    /// </summary>
    [HeaderSettings(Client.ProjectHome, null, "User-Product-Management/#product-home")]
    public class ProjectHome3 : PageLayout
    {
        /// <summary>
        /// Prefix for the method names passed to the logger in each event.
        /// </summary>
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.ProjectHome3::";

        protected UpdatePanelEx ajaxWebParts;
        protected WebPartManagerEx prtManager;
        protected System.Web.UI.WebControls.Label lblProjectName;
        protected System.Web.UI.WebControls.Label lblProjectId;
        protected UnityDropDownHierarchy ddlSelectRelease;
        protected HyperLinkEx lnkGeneral;
        protected HyperLinkEx lnkDevelopment;
        protected HyperLinkEx lnkTesting;
        protected LinkButtonEx btnBrowseView;
        protected LinkButtonEx btnDesignView;
        protected LinkButtonEx btnCustomize;
        protected MessageBox lblMessage;
        protected CatalogZone prtCatalogZone;
        protected PageCatalogPart prtPageCatalog;
        protected DeclarativeCatalogPart prtDeclarativeCatalog;
        protected EditorZone prtEditorZone;
        protected PropertyGridEditorPart prtPropertyGridEditor;
        protected WebPartZoneEx prtLeftZone;
        protected ProjectOverview ucProjectOverview;
        protected ActivityFeed ucActivityFeed;
        protected ReleaseTaskProgress ucReleaseTaskProgress;
        protected RequirementGraphs ucRequirementGraphs;
        protected TasksLateFinishing ucTasksLateFinishing;
        protected TaskGraphs ucTaskReports;
        protected TasksLateStarting ucTasksLateStarting;
        protected WebPartZoneEx prtRightZone;
        protected OpenIssues ucOpenIssues;
        protected RecentBuilds ucRecentBuilds;
        protected SourceCodeCommits ucSourceCodeCommits;
        protected IncidentSummary ucIncidentSummary;
        protected IncidentOpenCount ucIncidentOpenCount;
        protected RequirementsSummary ucRequirementsSummary;
        protected RequirementIncidentCount ucRequirementIncidentCount;
        protected IncidentAging ucIncidentAging;
        protected ScriptManagerProxyEx ajxScriptManager;
        

        /* Event Handlers */

        /// <summary>
        /// Constructor
        /// </summary>
        public ProjectHome3()
        {
        }

        /// <summary>
        /// Allows us to restrict the widgets that can be used
        /// </summary>
        protected void prtManager_WebPartAdding(object sender, WebPartAddingEventArgs e)
        {
            //Determine the name of the Web Part Control
            string controlName = ((WebPartBase)((GenericWebPart)e.WebPart).ChildControl).GetType().Name;

            //Initialize the list of keys to ensure that individuals can only add a widget once at most
            foreach (WebPart webPart in prtManager.WebParts)
            {
                if (webPart is GenericWebPart)
                {
                    GenericWebPart genericWebPart = (GenericWebPart)webPart;
                    // Matching is by the child control's short type name, not its full name.
                    // Closed widgets are skipped, so a widget the user closed can be added again.
                    if (genericWebPart.ChildControl.GetType().Name.Equals(controlName) && !genericWebPart.IsClosed)
                    {
                        // Cancelling stops the manager from adding the part. The error text is
                        // shown in the page message box.
                        e.Cancel = true;
                        lblMessage.Text = Resources.Messages.Global_CannotAddWidgetMoreThanOnce;
                        lblMessage.Type = MessageBox.MessageType.Error;
                        return;
                    }
                }
            }
        }

        protected void prtManager_Init(object sender, EventArgs e)
        {
            const string METHOD_NAME = CLASS_NAME + "prtManager_Init";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Load the last project that the person saw if not coming from a home page link
            if (Page.User.Identity.IsAuthenticated)
            {
                //Try and retrieve the user object from the context
                UserManager userManager = new UserManager();
                try
                {
                    // An unknown login raises ArtifactNotExistsException. That exception is
                    // swallowed below, so the page still loads with the default dashboard.
                    User user = userManager.GetUserByLogin(Page.User.Identity.Name, false, false);
                    //If we have an authenticated user, use the last page they looked at
                    if (user.Profile.LastOpenedProjectId.HasValue)
                    {
                        int projectId = user.Profile.LastOpenedProjectId.Value;
                        // The dashboard instance is set to the last opened project during the
                        // manager's Init. This lets personalization load that project's layout. If
                        // there is no login, no stored project, or an unknown user, the default
                        // instance is left as is.
                        this.prtManager.DashboardInstanceId = projectId;
                    }
                }
                catch (ArtifactNotExistsException)
                {
                    //Ignore - not a big deal
                }
            }

            Logger.LogExitingEvent(METHOD_NAME);
            // The log is flushed at the end of each logged event so entries are written for this
            // request.
            Logger.Flush();
        }

        protected void prtManager_AuthorizeWebPart(Object sender, WebPartAuthorizationEventArgs e)
        {
            const string METHOD_NAME = CLASS_NAME + "prtManager_AuthorizeWebPart";
            Logger.LogEnteringEvent(METHOD_NAME);

            // Widgets start as authorized. Each artifact block below can only clear the flag,
            // never set it back. So a widget listed under several artifacts needs every one of
            // those view permissions. For example, IncidentTestCoverage is hidden if either
            // Incident or TestCase view is denied.
            e.IsAuthorized = true;

            ProjectManager projectManager = new ProjectManager();
            int projectRoleId = this.ProjectRoleId;

            //If the current user is a global administrator, use the "Administrator" project role
            if (this.UserIsAdmin && this.ProjectRoleId > 0)
            {
                // A global administrator is switched to role 1 only when they already hold a
                // project role (ProjectRoleId above zero). An administrator with no project role
                // keeps their own value.
                projectRoleId = (int)ProjectRole.RoleEnum.Administrator;
            }

            //Incidents
            if (projectManager.IsAuthorized(projectRoleId, Artifact.ArtifactTypeEnum.Incident, Project.PermissionEnum.AllowView) != Project.AuthorizationState.Authorized)
            {
                // Widgets are matched by their exact virtual path string. A widget whose path is
                // not listed in any block stays visible whatever the role.
                if (e.Path == "~/UserControls/WebParts/ProjectHome/OpenIssues.ascx" ||
                    e.Path == "~/UserControls/WebParts/ProjectHome/IncidentSummary.ascx" ||
                    e.Path == "~/UserControls/WebParts/ProjectHome/IncidentTestCoverage.ascx" ||
                    e.Path == "~/UserControls/WebParts/ProjectHome/IncidentOpenCount.ascx" ||
                    e.Path == "~/UserControls/WebParts/ProjectHome/IncidentAging.ascx" ||
                    e.Path == "~/UserControls/WebParts/ProjectHome/RequirementIncidentCount.ascx")
                {
                    e.IsAuthorized = false;
                }
            }
            //Tasks
            if (projectManager.IsAuthorized(projectRoleId, Artifact.ArtifactTypeEnum.Task, Project.PermissionEnum.AllowView) != Project.AuthorizationState.Authorized)
            {
                if (e.Path == "~/UserControls/WebParts/ProjectHome/TasksLateStarting.ascx" ||
                    e.Path == "~/UserControls/WebParts/ProjectHome/TasksLateFinishing.ascx" ||
                    e.Path == "~/UserControls/WebParts/ProjectHome/ReleaseTaskProgress.ascx" ||
                    e.Path == "~/UserControls/WebParts/ProjectHome/TaskGraphs.ascx")
                {
                    e.IsAuthorized = false;
                }
            }
            //Tests
            if (projectManager.IsAuthorized(projectRoleId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.AllowView) != Project.AuthorizationState.Authorized)
            {
                if (e.Path == "~/UserControls/WebParts/ProjectHome/TestExecutionStatus.ascx" ||
                    e.Path == "~/UserControls/WebParts/ProjectHome/RequirementsCoverageAll.ascx" ||
                    e.Path == "~/UserControls/WebParts/ProjectHome/RequirementsCoverageNew.ascx" ||
                    e.Path == "~/UserControls/WebParts/ProjectHome/IncidentTestCoverage.ascx" ||
                    e.Path == "~/UserControls/WebParts/ProjectHome/PendingTestRuns.ascx" ||
                    e.Path == "~/UserControls/WebParts/ProjectHome/ReleaseTestSummary.ascx")
                {
                    e.IsAuthorized = false;
                }
            }
            //Test Sets
            if (projectManager.IsAuthorized(projectRoleId, Artifact.ArtifactTypeEnum.TestSet, Project.PermissionEnum.AllowView) != Project.AuthorizationState.Authorized)
            {
                if (e.Path == "~/UserControls/WebParts/ProjectHome/TestSetStatus.ascx")
                {
                    e.IsAuthorized = false;
                }
            }
            //Risks
            if (projectManager.IsAuthorized(projectRoleId, Artifact.ArtifactTypeEnum.Risk, Project.PermissionEnum.AllowView) != Project.AuthorizationState.Authorized)
            {
                if (e.Path == "~/UserControls/WebParts/ProjectHome/OpenRisks.ascx" ||
                    e.Path == "~/UserControls/WebParts/ProjectHome/RiskSummary.ascx")
                {
                    e.IsAuthorized = false;
                }
            }
            //Requirements
            if (projectManager.IsAuthorized(projectRoleId, Artifact.ArtifactTypeEnum.Requirement, Project.PermissionEnum.AllowView) != Project.AuthorizationState.Authorized)
            {
                // The two RequirementsCoverage widgets and RequirementIncidentCount also appear in
                // other blocks. Losing either permission hides them.
                if (e.Path == "~/UserControls/WebParts/ProjectHome/RequirementsSummary.ascx" ||
                    e.Path == "~/UserControls/WebParts/ProjectHome/RequirementsCoverageAll.ascx" ||
                    e.Path == "~/UserControls/WebParts/ProjectHome/RequirementsCoverageNew.ascx" ||
                    e.Path == "~/UserControls/WebParts/ProjectHome/RequirementGraphs.ascx" ||
                    e.Path == "~/UserControls/WebParts/ProjectHome/RequirementIncidentCount.ascx"
                    )
                {
                    e.IsAuthorized = false;
                }

            }
            //Releases
            if (projectManager.IsAuthorized(projectRoleId, Artifact.ArtifactTypeEnum.Release, Project.PermissionEnum.AllowView) != Project.AuthorizationState.Authorized)
            {
                if (e.Path == "~/UserControls/WebParts/ProjectHome/ReleaseTaskProgress.ascx" ||
                    e.Path == "~/UserControls/WebParts/ProjectHome/RecentBuilds.ascx" ||
                    e.Path == "~/UserControls/WebParts/ProjectHome/ReleaseTestSummary.ascx")
                {
                    e.IsAuthorized = false;
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            const string METHOD_NAME = CLASS_NAME + "Page_Load";
            Logger.LogEnteringEvent(METHOD_NAME);

            // Handlers are attached on every request, postbacks included, because event wiring is
            // not kept between requests. Postback events fire after Load, so they still reach
            // these handlers.
            ddlSelectRelease.SelectedIndexChanged += new EventHandler(ddlSelectRelease_SelectedIndexChanged);

            //Hook up the toolbox buttons
            btnDesignView.Click += new EventHandler(btnDesignView_Click);
            btnBrowseView.Click += new EventHandler(btnBrowseView_Click);
            btnCustomize.Click += new EventHandler(btnCustomize_Click);
            this.prtManager.DisplayModeChanged += new WebPartDisplayModeEventHandler(prtManager_DisplayModeChanged);
            prtManager.WebPartAdding += new WebPartAddingEventHandler(prtManager_WebPartAdding);
            prtManager.WebPartAdded += new WebPartEventHandler(prtManager_WebPartAdded);
            prtManager.WebPartDrillDown += new WebPartEventHandler(prtManager_WebPartDrillDown);
            ddlSelectRelease.BaseUrl = UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.ReleaseList, this.ProjectId, UrlRoots.ARTIFACT_ID_TOKEN);

            //The widgets show their errors in the page's message box
            foreach (WebPart webPart in prtManager.WebParts)
            {
                if (webPart is GenericWebPart && ((GenericWebPart)webPart).ChildControl is WebPartBase)
                {
                    ((WebPartBase)((GenericWebPart)webPart).ChildControl).Message = lblMessage;
                }
            }

            if (!this.IsPostBack)
            {
                //Assign values

                //Display the project id and name
                lblProjectId.Text = "PR" + this.ProjectId;

                string projectName = this.ProjectName;
                lblProjectName.Text = projectName;

                //Update the page title with the project name
                ((Main)((Dashboard)Master).Master).PageTitle = "PR" + this.ProjectId + " - " + projectName;

                //Set toolbox
                this.btnBrowseView.Visible = false;
                this.btnDesignView.Visible = true;
                this.btnCustomize.Visible = true;

                // First load always starts in browse mode with the matching zone styling. The
                // mode-change handler keeps the styling in step after that.
                this.prtManager.DisplayMode = WebPartManager.BrowseDisplayMode;
                this.prtLeftZone.CssClass = "BrowseView";
                this.prtRightZone.CssClass = "BrowseView";

                //Load the list of releases
                ReleaseManager releaseManager = new ReleaseManager();
                // Only this project's releases fill the selector, and only on first load.
                // Postbacks rely on the drop-down's view state.
                List<ReleaseView> releases = releaseManager.RetrieveByProjectId(this.ProjectId, false, true, false);
                this.ddlSelectRelease.DataSource = releases;

                //Fill navigation links
                this.lnkGeneral.NavigateUrl = UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.ProjectHome, this.ProjectId, 0, "General");
                this.lnkDevelopment.NavigateUrl = UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.ProjectHome, this.ProjectId, 0, "Dev");
                this.lnkTesting.NavigateUrl = UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.ProjectHome, this.ProjectId, 0, "Test");

                //Databind
                this.DataBind();

                //Set the selected value to same as the Releases drop-down. If there is no setting, release setting code will handle this
                //We need to manually check the currently selected release version as opposed to the web control handling this since binding occurs after this.
                try
                {
                    // A stored release id below 1 means "no release". It maps to the empty
                    // drop-down entry.
                    int scopedReleaseId = this.GetProjectSetting("ProjectHome.GeneralSettings", "SelectedReleaseId", -1);
                    if (scopedReleaseId < 1)
                    {
                        this.ddlSelectRelease.SelectedValue = "";
                    }
                    else
                    {
                        // This line throws if the saved release is no longer in the bound list.
                        // The catch then resets the stored value to -1.
                        this.ddlSelectRelease.SelectedValue = scopedReleaseId.ToString();
                    }
                }
                catch (Exception)
                {
                    //If there is a error parsing, it means either nothing is saved or old settings are saved. Resave.
                    this.SaveProjectSetting("ProjectHome.GeneralSettings", "SelectedReleaseId", -1);
                }
            }

            //Look for error messages
            if (Request.QueryString["errorMessage"] != null)
            {
                // The query-string message is HTML encoded with the AntiXSS encoder before
                // display, because the value comes straight from the URL.
                lblMessage.Text = Microsoft.Security.Application.Encoder.HtmlEncode(Request.QueryString["errorMessage"]);
                lblMessage.Type = MessageBox.MessageType.Error;
            }
            else
            {
                // The message is cleared on every request without an errorMessage, so errors do
                // not persist across postbacks.
                lblMessage.Text = "";
            }

            //Make sure the last saved setting is the default
            string savedValue = this.GetProjectSetting("ProjectHome.GeneralSettings", "ProjectHomePage", "");
            // "Dev" is written only when the stored value differs. This keeps this dashboard the
            // project's home page without a save on every load.
            if (savedValue != "Dev")
            {
                this.SaveProjectSetting("ProjectHome.GeneralSettings", "ProjectHomePage", "Dev");
            }

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Routes a widget's drill-down to its list page. Widgets declared on the page are matched
        /// by reference to their fields. Widgets that only come from the catalog have no field, so
        /// they are matched by type. Each handler redirects with endResponse true, which ends the
        /// request, so only the first matching branch runs.
        /// </summary>
        private void prtManager_WebPartDrillDown(object sender, WebPartEventArgs e)
        {
            //Determine what type of web part it
            if (e.WebPart != null && e.WebPart is GenericWebPart)
            {
                GenericWebPart genericWebPart = (GenericWebPart)e.WebPart;
                if (genericWebPart.ChildControl != null && genericWebPart.ChildControl is WebPartBase)
                {
                    WebPartBase webPart = (WebPartBase)genericWebPart.ChildControl;

                    //Requirements Summary
                    if (webPart == this.ucRequirementsSummary)
                    {
                        this.ucRequirementSummary_DrillDown();
                    }
                    if (webPart is RequirementsCoverageNew)
                    {
                        this.ucRequirementsCoverage_DrillDown();
                    }
                    if (webPart == this.ucReleaseTaskProgress)
                    {
                        this.ucReleaseTaskProgress_DrillDown();
                    }
                    if (webPart == this.ucTasksLateFinishing)
                    {
                        this.ucTasksLateFinishing_DrillDown();
                    }
                    //Issues Summary
                    if (webPart == this.ucOpenIssues)
                    {
                        // The widget instance is passed in so its OrganizeBy choice can decide the
                        // incident list sort.
                        this.ucIssueList_DrillDown((OpenIssues) webPart);
                    }
                    if (webPart is OpenRisks)
                    {
                        this.ucRiskList_DrillDown();
                    }
                    if (webPart is TestExecutionStatus)
                    {
                        this.ucTestExecutionStatus_DrillDown();
                    }
                    if (webPart is ReleaseTestSummary)
                    {
                        this.ucReleaseTestSummary_DrillDown();
                    }
                    if (webPart == this.ucIncidentSummary)
                    {
                        this.ucIncidentSummary_DrillDown();
                    }
                    // The requirement incident count widget deliberately reuses the requirements
                    // summary drill-down. It goes to the requirements list without setting any
                    // filter.
                    if (webPart == this.ucRequirementIncidentCount)
                    {
                        this.ucRequirementSummary_DrillDown();
                    }
                    if (webPart == this.ucIncidentOpenCount)
                    {
                        this.ucIncidentOpenCount_DrillDown();
                    }
                    if (webPart == this.ucTaskReports)
                    {
                        this.ucTaskReports_DrillDown();
                    }
                    if (webPart == this.ucActivityFeed)
                    {
                        this.ucActivityFeed_DrillDown();
                    }
                    if (webPart is TestSetStatus)
                    {
                        this.ucTestSetStatus_DrillDown();
                    }
                    if (webPart is IncidentAging)
                    {
                        this.ucIncidentAging_DrillDown();
                    }
                    if (webPart is TasksLateStarting)
                    {
                        this.ucTasksLateStarting_DrillDown();
                    }
                    if (webPart is RisksSummary)
                    {
                        this.ucRiskList_DrillDown();
                    }
                }
            }
        }

        /// <summary>
        /// Loads data into a widget as soon as it is added from the catalog. Without this, it would
        /// render empty until the next reload.
        /// </summary>
        private void prtManager_WebPartAdded(object sender, WebPartEventArgs e)
        {
            //Load data on the newly added widget
            this.LoadWidget((GenericWebPart)e.WebPart);
        }

        /// <summary>
        /// Loads the data of a widget that can be reloaded. A widget that cannot load shows its message, as on its
        /// first load.
        /// </summary>
        private void LoadWidget(GenericWebPart webPart)
        {
            if (webPart.ChildControl is IWebPartReloadable)
            {
                try
                {
                    ((IWebPartReloadable)webPart.ChildControl).LoadAndBindData();
                }
                catch (Exception exception)
                {
                    Logger.LogErrorEvent(CLASS_NAME + "LoadWidget", exception);
                    lblMessage.Text = Resources.Messages.Global_UnableToLoad + " '" + webPart.Title + "'";
                    lblMessage.Type = MessageBox.MessageType.Error;
                }
            }
        }

        /// <summary>
        /// The release whose figures the widgets show: the one chosen in the project home's release selector (null
        /// for all the releases)
        /// </summary>
        /// <param name="page">The page of the widget</param>
        public static int? GetSelectedReleaseId(Page page)
        {
            PageLayout pageLayout = page as PageLayout;
            int releaseId = (pageLayout == null) ? -1 : pageLayout.GetProjectSetting("ProjectHome.GeneralSettings", "SelectedReleaseId", -1);
            return (releaseId < 1) ? (int?)null : releaseId;
        }

        /// <summary>
        /// The filters that keep the items of the release chosen in the project home's release selector (null for
        /// all the releases)
        /// </summary>
        /// <param name="page">The page of the widget</param>
        /// <param name="fieldName">The field of the items that holds their release</param>
        public static Hashtable GetReleaseFilters(Page page, string fieldName)
        {
            int? releaseId = GetSelectedReleaseId(page);
            if (!releaseId.HasValue)
            {
                return null;
            }
            Hashtable filters = new Hashtable();
            filters.Add(fieldName, releaseId.Value);
            return filters;
        }

        private void prtManager_DisplayModeChanged(object sender, WebPartDisplayModeEventArgs e)
        {
            // Zones get the DesignView class in any mode that allows page design, and BrowseView
            // otherwise. This keeps the styling in step with the mode.
            if (prtManager.DisplayMode.AllowPageDesign)
            {
                this.prtLeftZone.CssClass = "DesignView";
                this.prtRightZone.CssClass = "DesignView";
            }
            else
            {
                this.prtLeftZone.CssClass = "BrowseView";
                this.prtRightZone.CssClass = "BrowseView";
            }
        }
        #region Toolbox Events

        /// <summary>
        /// Button Widget Customization
        /// </summary>
        private void btnCustomize_Click(System.Object sender, System.EventArgs e)
        {
            btnBrowseView.Visible = false;
            btnDesignView.Visible = true;
            // Catalog mode shows the widget catalog. The design button stays visible and the
            // browse button hidden, as in browse mode.
            this.prtManager.DisplayMode = WebPartManager.CatalogDisplayMode;
        }

        /// <summary>
        /// Button BrowseView
        /// </summary>
        private void btnBrowseView_Click(System.Object sender, System.EventArgs e)
        {
            btnBrowseView.Visible = false;
            btnDesignView.Visible = true;
            this.prtManager.DisplayMode = WebPartManager.BrowseDisplayMode;
        }

        /// <summary>
        /// Button DesignView
        /// </summary>
        private void btnDesignView_Click(System.Object sender, System.EventArgs e)
        {
            btnBrowseView.Visible = true;
            btnDesignView.Visible = false;
            // Edit mode lets widgets be moved and edited. The browse button is shown so the user
            // can return.
            this.prtManager.DisplayMode = WebPartManager.EditDisplayMode;
        }

        #endregion

        #region Drill-Down Event Handlers

        /// <summary>
        /// Called when the user clicks on the drilldown for late tasks starting
        /// </summary>
        private void ucTasksLateStarting_DrillDown()
        {
            ProjectSettingsCollection settings = this.GetProjectSettings("TaskFiltersList");
            // Existing task filters are cleared so the list shows only the filter chosen by the
            // widget.
            settings.Clear();

            //Get the release Id
            int releaseId = this.GetProjectSetting("ProjectHome.GeneralSettings", "SelectedReleaseId", -1);
            // Only the exact value -1 is treated as "no release filter". Any other stored id
            // becomes the task list's ReleaseId filter.
            if (releaseId != -1)
            {
                settings.Add("ReleaseId", releaseId);
            }
            settings.Add("ProgressId", (int)Task.TaskProgressEnum.LateStarting);
            // Filters are saved before the redirect because the task list page reads them from the
            // stored settings, and the redirect ends this request.
            settings.Save();

            //We also need to sort the task list by priority
            this.SaveProjectSetting("TaskSortExpression", "SortExpression", "TaskPriorityName ASC");

            //Redirect to the task list page
            Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.TaskList, this.ProjectId), true);
        }

        /// <summary>
        /// Called when the user clicks on the drilldown for late tasks finishing
        /// </summary>
        private void ucTasksLateFinishing_DrillDown()
        {
            ProjectSettingsCollection settings = this.GetProjectSettings("TaskFiltersList");
            settings.Clear();

            //Get the release Id
            int releaseId = this.GetProjectSetting("ProjectHome.GeneralSettings", "SelectedReleaseId", -1);
            // Same rule as for late-starting tasks: -1 means no release filter.
            if (releaseId != -1)
            {
                settings.Add("ReleaseId", releaseId);
            }
            settings.Add("ProgressId", (int)Task.TaskProgressEnum.LateFinishing);
            settings.Save();

            //We also need to sort the task list by priority
            this.SaveProjectSetting("TaskSortExpression", "SortExpression", "TaskPriorityName ASC");

            //Redirect to the task list page
            Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.TaskList, this.ProjectId), true);
        }


        /// <summary>
        /// Called whenever the release drop-down has a new value selected
        /// </summary>
        private void ddlSelectRelease_SelectedIndexChanged(object sender, EventArgs e)
        {
            const string METHOD_NAME = CLASS_NAME + "ddlSelectRelease_SelectedIndexChanged";
            Logger.LogEnteringEvent(METHOD_NAME);

            //Save the setting
            int scopedReleaseId;
            // An empty selection is stored as -1, the same "no release" value the drill-downs test
            // for. A non-numeric value would make Int32.Parse throw.
            if (this.ddlSelectRelease.SelectedValue == "")
            {
                scopedReleaseId = -1;
            }
            else
            {
                scopedReleaseId = Int32.Parse(this.ddlSelectRelease.SelectedValue);
            }
            this.SaveProjectSetting("ProjectHome.GeneralSettings", "SelectedReleaseId", scopedReleaseId);

            //Reload widgets
            this.ReloadWidgets(false);
            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Reloads the widgets when drill-down changes occur
        /// </summary>
        public void ReloadWidgets(bool setRelease)
        {
            //reload data on all widgets
            foreach (WebPart webPart in prtManager.WebParts)
            {
                // Only widgets that implement IWebPartReloadable are refreshed. Other widgets keep
                // their data until the next full load.
                if (webPart is GenericWebPart)
                {
                    this.LoadWidget((GenericWebPart)webPart);
                }
            }

            //If needed, reset the release
            if (setRelease)
            {
                try
                {
                    int scopedReleaseId = this.GetProjectSetting("ProjectHome.GeneralSettings", "SelectedReleaseId", -1);
                    // Only -1 maps to the empty entry here, while Page_Load treats any value below
                    // 1 that way.
                    if (scopedReleaseId == -1)
                    {
                        this.ddlSelectRelease.SelectedValue = "";
                    }
                    else
                    {
                        this.ddlSelectRelease.SelectedValue = scopedReleaseId.ToString();
                    }
                }
                catch (Exception)
                {
                    //Ignore errors here
                }
            }
        }

        /// <summary>
        /// Called when the requirement summary widget is drilled down
        /// </summary>
        private void ucRequirementSummary_DrillDown()
        {
            // No filters are set, so the requirements list opens with whatever filters it last
            // used.
            Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.Requirements, this.ProjectId), true);
        }

        /// <summary>
        /// Called when the activity feed widget is drilled down
        /// </summary>
        private void ucActivityFeed_DrillDown()
        {
            Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.ActivityHistory, this.ProjectId), true);
        }

        /// <summary>
        /// Called when the requirements coverage widget is drilled down
        /// </summary>
        private void ucRequirementsCoverage_DrillDown()
        {
            Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.Requirements, this.ProjectId), true);
        }

        /// <summary>
        /// Called when the incidents by age widget is drilled down
        /// </summary>
        private void ucIncidentAging_DrillDown()
        {
            Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.IncidentList, this.ProjectId), true);
        }

        /// <summary>
        /// Called when the user drills down on the count of incidents widget
        /// </summary>
        private void ucIncidentOpenCount_DrillDown()
        {
            Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.IncidentList, this.ProjectId), true);
        }

        /// <summary>
        /// Called when the test set status widget is drilled down
        /// </summary>
        private void ucTestSetStatus_DrillDown()
        {
            Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.TestSetList, this.ProjectId), true);
        }

        /// <summary>
        /// Called when the issues summary widget is drilled down
        /// </summary>
        private void ucIssueList_DrillDown(OpenIssues userControl)
        {
            //Set the settings and redirect
            ProjectSettingsCollection settings = this.GetProjectSettings("IncidentFiltersList");
            int scopedReleaseId = this.GetProjectSetting("ProjectHome.GeneralSettings", "SelectedReleaseId", -1);

            //Build the settings
            settings.Clear();
            settings.Add("IncidentStatusId", -2);           // all open issues
            settings.Add("IncidentTypeId", -2);             // all issues

            // Only a positive release id is added as the detected-release filter. Zero and
            // negative values leave the incident list unscoped.
            if (scopedReleaseId > 0)
            {
                settings.Add("DetectedReleaseId", scopedReleaseId);
            }
            settings.Save();

            // The list is sorted to match how the widget grouped its issues, by severity or by
            // priority.
            if (userControl.OrganizeBy == OpenIssues.OpenIssueOrganizeBy.Severity)
            {
                this.SaveProjectSetting("IncidentSortExpression", "SortExpression", "SeverityName ASC");
            }
            else
            {
                this.SaveProjectSetting("IncidentSortExpression", "SortExpression", "PriorityName ASC");
            }
            Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.IncidentList, this.ProjectId), true);
        }

        /// <summary>
        /// Called when the risks summary widget is drilled down
        /// </summary>
        private void ucRiskList_DrillDown()
        {
            //Set the settings and redirect
            ProjectSettingsCollection settings = this.GetProjectSettings("RiskList.Filters");
            int scopedReleaseId = this.GetProjectSetting("ProjectHome.GeneralSettings", "SelectedReleaseId", -1);

            //Build the settings
            settings.Clear();
            // Old risk filters are cleared first, so only the open-status and release filters
            // apply.
            settings.Add("RiskStatusId", -2);           // all open risks

            // A risk list filter is added only for a positive release id, as with incidents.
            if (scopedReleaseId > 0)
            {
                settings.Add("ReleaseId", scopedReleaseId);
            }
            settings.Save();

            Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.RiskList, this.ProjectId), true);
        }

        /// <summary>
        /// Called when the incident summary widget is drilled down
        /// </summary>
        private void ucIncidentSummary_DrillDown()
        {
            Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(UrlRoots.NavigationLinkEnum.IncidentList, this.ProjectId), true);
        }

        /// <summary>
        /// Called when the task reports widget is drilled down
        /// </summary>
        private void ucTaskReports_DrillDown()
        {
            Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(Common.UrlRoots.NavigationLinkEnum.TaskList, this.ProjectId), true);
        }

        /// <summary>
        /// Called when the release test summary widget is drilled down
        /// </summary>
        private void ucReleaseTestSummary_DrillDown()
        {
            Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(Common.UrlRoots.NavigationLinkEnum.ReleaseList, this.ProjectId), true);
        }

        /// <summary>
        /// Called when the release task progress widget is drilled down
        /// </summary>
        private void ucReleaseTaskProgress_DrillDown()
        {
            Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(Common.UrlRoots.NavigationLinkEnum.ReleaseList, this.ProjectId), true);
        }

        /// <summary>
        /// Called when the execution status widget is drilled down
        /// </summary>
        private void ucTestExecutionStatus_DrillDown()
        {
            Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(Common.UrlRoots.NavigationLinkEnum.TestCaseList, this.ProjectId), true);
        }
        #endregion
    }
}
