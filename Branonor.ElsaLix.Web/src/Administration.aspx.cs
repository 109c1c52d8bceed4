using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataSets;
using Branonor.ElsaLix.Web.Attributes;
using Branonor.ElsaLix.Web.UserControls.GlobalNavigation;
using ArtifactType = Branonor.ElsaLix.Business.DataAccess.ArtifactType;

namespace Branonor.ElsaLix.Web
{
	/// <summary>
	/// This page allows the users to query the administration section
	/// </summary>
	[HeaderSettings(NavigationHighlightedLink.Administration, "Administration Home", "3. System Administration")]
	public class Administration : AdministrationBase
	{
		/// <summary>
		/// Holds the value to use when creating a custom property value of type list or multilist
		/// </summary>
		protected const string DEFAULT_CUSTOM_PROPERTY_VALUE_NAME = "New Value";

		/// <summary>
		/// Holds the value to use when creating a new workflow
		/// </summary>
		protected const string DEFAULT_WORKFLOW_NAME = "New Workflow";

		/// <summary>
		/// Holds the value to use when creating a new project role
		/// </summary>
		protected const string DEFAULT_PROJECT_ROLE_NAME = "New Project Role";

        const string CLASS_NAME = "Branonor.ElsaLix.Web.Administration::";

        protected int projectId = -1;


		protected int userId;
        protected string projectName = "";
        protected string productName = "";

		protected UserControls.AdministrationNavigation tstAdministrationNavigation;
		protected SortedList<string, string> flagList;

		protected System.Web.UI.WebControls.Label lblProjectName;

		protected ProjectData projectUserDataSet;
		protected ProjectData projectRoleDataSet;
		protected UserData userDataSet;

		protected System.Web.UI.WebControls.LinkButton btnPrevious;
		protected System.Web.UI.WebControls.Repeater rptPaginationLinks;
		protected System.Web.UI.WebControls.LinkButton btnNext;

		protected CustomPropertyData customPropertyDataSet;

		protected IncidentData incidentTypeDataSet;
		protected IncidentData incidentStatusDataSet;
		protected IncidentData incidentPriorityDataSet;
		protected IncidentData incidentSeverityDataSet;

		protected WorkflowData workflowDataSet;

		protected System.Data.DataSet userLookupDataSet;
		protected System.Data.DataSet artifactTypeDataSet;
		protected ProjectData projectListDataSet;

		protected System.Web.UI.WebControls.Label lblMessage;
		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary;
		protected System.Web.UI.WebControls.Panel pnlViewEditProjects;

		protected ServerControls.DataGridEx grdProjectManagement;
		protected ServerControls.ImageButtonEx btnProjectListFilter;
		protected ServerControls.ImageButtonEx btnProjectListAdd;
		protected ServerControls.ImageButtonEx btnProjectListClearFilters;

		protected System.Web.UI.WebControls.Panel pnlViewEditUsers;

		protected ServerControls.LinkButtonEx btnUserLdapImport;
		protected ServerControls.DataGridEx grdUserManagement;
		protected ServerControls.ImageButtonEx btnUserListFilter;
		protected ServerControls.ImageButtonEx btnUserListAdd;
		protected ServerControls.ImageButtonEx btnUserListClearFilters;
		protected System.Web.UI.WebControls.Panel pnlProjectMembership;
		protected System.Web.UI.WebControls.Label lblMembershipProjectName;
		protected ServerControls.DataGridEx grdUserMembership;
		protected ServerControls.ImageButtonEx btnProjectMembershipUpdate;
		protected ServerControls.ImageButtonEx btnProjectMembershipAdd;
		protected ServerControls.ImageButtonEx btnProjectMembershipDelete;
		protected System.Web.UI.WebControls.Panel pnlAddMembership;
		protected ServerControls.DropDownListEx ddlAddMembershipUser;
		protected ServerControls.DropDownListEx ddlAddMembershipRole;
		protected ServerControls.ImageButtonEx btnAddMembershipInsert;
		protected ServerControls.ImageButtonEx btnAddMembershipCancel;

		protected System.Web.UI.WebControls.Panel pnlViewEditRoles;
		protected ServerControls.DataGridEx grdProjectRolesList;
		protected ServerControls.ImageButtonEx btnRoleAdd;

		protected System.Web.UI.WebControls.Panel pnlEditIncidentTypes;
		protected System.Web.UI.WebControls.Label lblIncidentTypesProjectName;
		protected ServerControls.DataGridEx grdEditIncidentTypes;
		protected ServerControls.ImageButtonEx btnIncidentTypesUpdate;
		protected ServerControls.ImageButtonEx btnIncidentTypesAdd;

		protected System.Web.UI.WebControls.Panel pnlEditIncidentStatuses;
		protected System.Web.UI.WebControls.Label lblIncidentStatusesProjectName;
		protected ServerControls.DataGridEx grdEditIncidentStatuses;
		protected ServerControls.ImageButtonEx btnIncidentStatusUpdate;
		protected ServerControls.ImageButtonEx btnIncidentStatusAdd;

		protected System.Web.UI.WebControls.Panel pnlEditIncidentPriorities;
		protected System.Web.UI.WebControls.Label lblIncidentPrioritiesProjectName;
		protected ServerControls.DataGridEx grdEditIncidentPriorities;
		protected ServerControls.ImageButtonEx btnIncidentPriorityUpdate;
		protected ServerControls.ImageButtonEx btnIncidentPriorityAdd;

		protected System.Web.UI.WebControls.Panel pnlEditIncidentSeverities;
		protected System.Web.UI.WebControls.Label lblIncidentSeveritiesProjectName;
		protected ServerControls.DataGridEx grdEditIncidentSeverities;
		protected ServerControls.ImageButtonEx btnIncidentSeverityUpdate;
		protected ServerControls.ImageButtonEx btnIncidentSeverityAdd;

		protected System.Web.UI.WebControls.Panel pnlEditWorkflows;
		protected System.Web.UI.WebControls.Label lblWorkflowsProjectName;
		protected ServerControls.DataGridEx grdEditWorkflows;
		protected ServerControls.ImageButtonEx btnWorkflowUpdate;
		protected ServerControls.ImageButtonEx btnWorkflowAdd;

		protected System.Web.UI.WebControls.Panel pnlEditCustomProperties;
		protected System.Web.UI.WebControls.Label lblCustomPropertiesProjectName;
		protected ServerControls.DataGridEx grdEditCustomProperties;
		protected ServerControls.ImageButtonEx btnCustomPropertiesUpdate;

		protected System.Web.UI.WebControls.Panel pnlEditPropertyLists;
		protected System.Web.UI.WebControls.Label lblCustomValuesProjectName;
		protected ServerControls.DataGridEx grdEditPropertyValues;
		protected ServerControls.ImageButtonEx btnPropertyValuesUpdate;
		protected ServerControls.ImageButtonEx btnPropertyValuesAdd;

		protected System.Web.UI.WebControls.Panel pnlLdapConfiguration;
		protected ServerControls.TextBoxEx txtLdapHost;
		protected ServerControls.TextBoxEx txtLdapBaseDn;
		protected ServerControls.TextBoxEx txtLdapBindDn;
		protected ServerControls.TextBoxEx txtLdapBindPassword;
		protected ServerControls.TextBoxEx txtLdapLogin;
		protected ServerControls.TextBoxEx txtLdapFirstName;
		protected ServerControls.TextBoxEx txtLdapLastName;
		protected ServerControls.TextBoxEx txtLdapMiddleInitial;
		protected ServerControls.TextBoxEx txtLdapEmailAddress;
		protected ServerControls.TextBoxEx txtLdapSampleUser;
		protected ServerControls.TextBoxEx txtLdapSamplePassword;
		protected ServerControls.ImageButtonEx btnLdapUpdate;
		protected System.Web.UI.WebControls.Panel pnlActiveSessions;
		protected ServerControls.DataGridEx grdActiveSessions;
		protected System.Web.UI.WebControls.Panel pnlEmailSettings;
		protected ServerControls.TextBoxEx txtEmailWebServerUrl;
		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator7;
		protected ServerControls.TextBoxEx txtEmailHostName;
		protected ServerControls.TextBoxEx txtEmailPortNumber;
		protected ServerControls.TextBoxEx txtEmailUserName;
		protected ServerControls.TextBoxEx txtEmailPassword;
		protected ServerControls.ImageButtonEx btnEmailUpdate;
		protected System.Web.UI.WebControls.Panel pnlGeneralSettings;
		protected ServerControls.TextBoxEx txtGeneralAttachmentsFolder;
		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator8;
		protected ServerControls.DropDownListEx ddlGeneralRichTextArtifactDesc;
		protected ServerControls.DropDownListEx ddlGeneralRichTextTestSteps;
		protected ServerControls.ImageButtonEx btnGeneralUpdate;
		protected System.Web.UI.WebControls.Panel pnlDataSynchronization;
		protected ServerControls.DataGridEx grdDataSynchronization;
		protected System.Web.UI.WebControls.Panel pnlLicenseDetails;
		protected ServerControls.DropDownListEx ddlLicenseProduct;

		protected System.Web.UI.WebControls.Label lblLicenseVersion;
		protected System.Web.UI.WebControls.Label lblLicenseType;
		protected System.Web.UI.WebControls.Label lblConcurrentUsers;
		protected ServerControls.HyperLinkEx lnkActiveSessions;
		protected System.Web.UI.WebControls.Label lblLicenseExpiration;
		protected ServerControls.TextBoxEx txtLicenseOrganization;
		protected ServerControls.TextBoxEx txtLicenseKey;
		protected ServerControls.HyperLinkEx lnkCustomerArea;
		protected ServerControls.HyperLinkEx lnkProductPurchase;
		protected ServerControls.ImageButtonEx btnLicenseUpdate;
		protected System.Web.UI.WebControls.ObjectDataSource srcProductTypes;
		protected System.Web.UI.WebControls.Panel pnlEditProjectNotifications;
		protected System.Web.UI.WebControls.Label lblNotificationsProjectName;
		protected System.Web.UI.WebControls.Repeater rptNotificationArtifactType;
		protected ServerControls.ImageButtonEx btnUpdateNotifications;
		protected System.Web.UI.WebControls.Panel pnlProjectDataCaching;
		protected ServerControls.LabelEx lblDataCachingProjectName;
		protected ServerControls.LinkButtonEx btnRefreshTestStatusCache;
		protected ServerControls.LinkButtonEx btnRefreshTaskProgressCache;

		protected void Page_Load(Object sender, System.EventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "Page_Load");

			base.Page_Load(sender, e);

			//Clear out the message if it exists
			lblMessage.Text = "";

			//See if we have an errors
			if (CheckLastError() != null)
			{
				lblMessage.Text = "You cannot put &gt; or &lt; symbols inside the text boxes!";
			}


			projectListDataSet = new ProjectData();
			userDataSet = new UserData();
			userLookupDataSet = new DataSet();
			projectRoleDataSet = new ProjectData();
			projectUserDataSet = new ProjectData();
			customPropertyDataSet = new CustomPropertyData();
			artifactTypeDataSet = new DataSet();
			incidentTypeDataSet = new IncidentData();
			incidentStatusDataSet = new IncidentData();
			incidentPriorityDataSet = new IncidentData();
			incidentSeverityDataSet = new IncidentData();
			workflowDataSet = new WorkflowData();

			this.btnProjectMembershipUpdate.Click += new System.Web.UI.ImageClickEventHandler(this.btnProjectMembershipUpdate_Click);
			this.btnProjectMembershipDelete.Click += new System.Web.UI.ImageClickEventHandler(this.btnProjectMembershipDelete_Click);
			this.btnProjectMembershipAdd.Click += new System.Web.UI.ImageClickEventHandler(this.btnProjectMembershipAdd_Click);
			this.btnAddMembershipCancel.Click += new System.Web.UI.ImageClickEventHandler(this.btnAddMembershipCancel_Click);
			this.btnAddMembershipInsert.Click += new System.Web.UI.ImageClickEventHandler(this.btnAddMembershipInsert_Click);
			this.grdProjectRolesList.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.grdProjectRolesList_ItemCommand);
			this.btnRoleAdd.Click += new System.Web.UI.ImageClickEventHandler(this.btnRoleAdd_Click);
			this.btnProjectListFilter.Click += new System.Web.UI.ImageClickEventHandler(this.btnProjectListFilter_Click);
			this.btnProjectListClearFilters.Click += new System.Web.UI.ImageClickEventHandler(this.btnProjectListClearFilters_Click);
			this.btnProjectListAdd.Click += new System.Web.UI.ImageClickEventHandler(this.btnProjectListAdd_Click);
			this.grdProjectManagement.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.grdProjectManagement_PageIndexChanged);
			this.grdProjectManagement.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.grdProjectManagement_ItemCommand);
			this.btnUserListFilter.Click += new System.Web.UI.ImageClickEventHandler(this.btnUserListFilter_Click);
			this.btnUserListClearFilters.Click += new System.Web.UI.ImageClickEventHandler(this.btnUserListClearFilters_Click);
			this.btnUserListAdd.Click += new System.Web.UI.ImageClickEventHandler(this.btnUserListAdd_Click);
			this.grdUserManagement.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.grdUserManagement_PageIndexChanged);
			this.grdUserManagement.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.grdUserManagement_ItemCommand);
			this.btnUserLdapImport.Click += new System.EventHandler(this.btnUserLdapImport_Click);
			this.btnIncidentTypesAdd.Click += new System.Web.UI.ImageClickEventHandler(this.btnIncidentTypesAdd_Click);
			this.btnIncidentTypesUpdate.Click += new System.Web.UI.ImageClickEventHandler(this.btnIncidentTypesUpdate_Click);
			this.btnIncidentStatusAdd.Click += new System.Web.UI.ImageClickEventHandler(this.btnIncidentStatusAdd_Click);
			this.btnIncidentStatusUpdate.Click += new System.Web.UI.ImageClickEventHandler(this.btnIncidentStatusUpdate_Click);
			this.btnIncidentPriorityAdd.Click += new System.Web.UI.ImageClickEventHandler(this.btnIncidentPriorityAdd_Click);
			this.btnIncidentPriorityUpdate.Click += new System.Web.UI.ImageClickEventHandler(this.btnIncidentPriorityUpdate_Click);
			this.btnIncidentSeverityAdd.Click += new System.Web.UI.ImageClickEventHandler(this.btnIncidentSeverityAdd_Click);
			this.btnIncidentSeverityUpdate.Click += new System.Web.UI.ImageClickEventHandler(this.btnIncidentSeverityUpdate_Click);
			this.btnWorkflowAdd.Click += new System.Web.UI.ImageClickEventHandler(this.btnWorkflowAdd_Click);
			this.btnWorkflowUpdate.Click += new System.Web.UI.ImageClickEventHandler(this.btnWorkflowUpdate_Click);
			this.grdEditWorkflows.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.grdEditWorkflows_ItemCommand);
			this.btnLicenseUpdate.Click += new System.Web.UI.ImageClickEventHandler(this.btnLicenseUpdate_Click);
			this.btnEmailUpdate.Click += new System.Web.UI.ImageClickEventHandler(this.btnEmailUpdate_Click);
			this.btnGeneralUpdate.Click += new System.Web.UI.ImageClickEventHandler(this.btnGeneralUpdate_Click);
			this.grdDataSynchronization.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.grdDataSynchronization_ItemCommand);
			this.btnLdapUpdate.Click += new System.Web.UI.ImageClickEventHandler(this.btnLdapUpdate_Click);
			this.grdActiveSessions.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.grdActiveSessions_ItemCommand);
			this.rptNotificationArtifactType.ItemDataBound += new System.Web.UI.WebControls.RepeaterItemEventHandler(this.rptNotificationArtifactType_ItemDataBound);
			this.btnUpdateNotifications.Click += new System.Web.UI.ImageClickEventHandler(this.btnUpdateNotifications_Click);
			this.btnRefreshTaskProgressCache.Click += new System.EventHandler(this.btnRefreshTaskProgressCache_Click);
			this.btnRefreshTestStatusCache.Click += new System.EventHandler(this.btnRefreshTestStatusCache_Click);

			//See if Admin Section Can be Accessed
			bool authCheck = false;
			if (Session["projectRoleId"] != null)
			{
				Project project = new Project();
				int projectRoleId = (int)Session["projectRoleId"];
				if (project.IsAuthorized(projectRoleId, ArtifactType.None, Project.Permission.ProjectAdmin))
				{
					authCheck = true;
				}
			}
			if ((bool)Session[SESSION_USER_IS_ADMIN])
			{
				authCheck = true;
			}

            productName = Configuration.GetProductType();

			//Call the various methods to populate the items
			if (!IsPostBack)
			{
				userId = (int)Session["userId"];

				Project project = new Project();

				//Get the flag lookup
				flagList = project.RetrieveFlagLookup();

				//Hide all the panels
				pnlViewEditProjects.Visible = false;
				pnlViewEditUsers.Visible = false;
				pnlProjectMembership.Visible = false;
				pnlActiveSessions.Visible = false;
				pnlEditCustomProperties.Visible = false;
				pnlEditPropertyLists.Visible = false;
				pnlLicenseDetails.Visible = false;
				pnlEditIncidentTypes.Visible = false;
				pnlEditIncidentStatuses.Visible = false;
				pnlEditIncidentPriorities.Visible = false;
				pnlEditIncidentSeverities.Visible = false;
				pnlEditWorkflows.Visible = false;
				pnlViewEditRoles.Visible = false;
				pnlLdapConfiguration.Visible = false;
				pnlEditProjectNotifications.Visible = false;
				pnlEmailSettings.Visible = false;
				pnlDataSynchronization.Visible = false;
				pnlGeneralSettings.Visible = false;
				pnlProjectDataCaching.Visible = false;

				//See if we have a special page context
				if (Request.QueryString[PARAMETER_ADMINISTRATION_PANEL] == null || Request.QueryString[PARAMETER_ADMINISTRATION_PANEL] == ADMINISTRATION_PANEL_VIEW_EDIT_PROJECTS)
				{
					pnlViewEditProjects.Visible = true;
					LoadProjectManagementData();
				}
				else
				{
					if (Request.QueryString[PARAMETER_ADMINISTRATION_PANEL] == ADMINISTRATION_PANEL_VIEW_EDIT_USERS)
					{
						//We need to check to ensure this user has admin privileges
						if ((bool)Session[SESSION_USER_IS_ADMIN])
						{
							pnlViewEditUsers.Visible = true;
							LoadUserManagementData();
						}
						else
						{
							lblMessage.Text = "You need to be a System Administrator to view/edit users!";
						}
					}
					if (Request.QueryString[PARAMETER_ADMINISTRATION_PANEL] == ADMINISTRATION_PANEL_PROJECT_MEMBERSHIP)
					{
						//Check to see if they can edit project membership from admin
                        if (authCheck)
						{
							if (Session["projectId"] == null)
							{
								lblMessage.Text = "You need to first select a project from the View/Edit Projects page!";
							}
							else
							{
								pnlProjectMembership.Visible = true;
								LoadProjectMembership();
							}
						}
						else
						{
							lblMessage.Text = "You don't have permission to edit the membership of this project!";
						}
					}
					if (Request.QueryString[PARAMETER_ADMINISTRATION_PANEL] == ADMINISTRATION_PANEL_VIEW_EDIT_ROLES)
					{
						//We need to check to ensure this user has admin privileges
						if ((bool)Session[SESSION_USER_IS_ADMIN])
						{
							pnlViewEditRoles.Visible = true;
							LoadRoleManagementData();
						}
						else
						{
							lblMessage.Text = "You need to be a System Administrator to view/edit users!";
						}
					}
					if (Request.QueryString[PARAMETER_ADMINISTRATION_PANEL] == ADMINISTRATION_PANEL_ACTIVE_SESSIONS)
					{
						//We need to check to ensure this user has admin privileges
						if ((bool)Session[SESSION_USER_IS_ADMIN])
						{
							LoadActiveSessions();
						}
						else
						{
							lblMessage.Text = "You need to be a System Administrator to view/edit active sessions!";
						}

					}
					if (Request.QueryString[PARAMETER_ADMINISTRATION_PANEL] == ADMINISTRATION_PANEL_EMAIL_SETTINGS)
					{
						//We need to check to ensure this user has admin privileges
						if ((bool)Session[SESSION_USER_IS_ADMIN])
						{
							LoadEmailSettings();
						}
						else
						{
							lblMessage.Text = "You need to be a System Administrator to view/edit email settings!";
						}

					}
					if (Request.QueryString[PARAMETER_ADMINISTRATION_PANEL] == ADMINISTRATION_PANEL_GENERAL_SETTINGS)
					{
						//We need to check to ensure this user has admin privileges
						if ((bool)Session[SESSION_USER_IS_ADMIN])
						{
							LoadGeneralSettings();
						}
						else
						{
							lblMessage.Text = "You need to be a System Administrator to view/edit general system settings!";
						}

					}
					if (Request.QueryString[PARAMETER_ADMINISTRATION_PANEL] == ADMINISTRATION_PANEL_DATA_SYNCHRONIZATION)
					{
						//We need to check to ensure this user has admin privileges
						if ((bool)Session[SESSION_USER_IS_ADMIN])
						{
							LoadDataSynchronization();
						}
						else
						{
							lblMessage.Text = "You need to be a System Administrator to view/edit data-sync info!";
						}

					}
					if (Request.QueryString[PARAMETER_ADMINISTRATION_PANEL] == ADMINISTRATION_PANEL_EDIT_INCIDENT_TYPES)
					{
						//We need to check to ensure this user has project admin privileges
                        if (authCheck)
						{
							if (Session["projectId"] == null)
							{
								lblMessage.Text = "You need to first select a project from the View/Edit Projects page!";
							}
							else
							{
								pnlEditIncidentTypes.Visible = true;
								LoadIncidentTypes();
							}
						}
						else
						{
							lblMessage.Text = "You don't have permission to edit the incident types of this project!";
						}
					}
					if (Request.QueryString[PARAMETER_ADMINISTRATION_PANEL] == ADMINISTRATION_PANEL_EDIT_INCIDENT_STATUSES)
					{
						//We need to check to ensure this user has project admin privileges
                        if (authCheck)
						{
							if (Session["projectId"] == null)
							{
								lblMessage.Text = "You need to first select a project from the View/Edit Projects page!";
							}
							else
							{
								pnlEditIncidentStatuses.Visible = true;
								LoadIncidentStatuses();
							}
						}
						else
						{
							lblMessage.Text = "You don't have permission to edit the incident statuses of this project!";
						}
					}
					if (Request.QueryString[PARAMETER_ADMINISTRATION_PANEL] == ADMINISTRATION_PANEL_EDIT_INCIDENT_PRIORITIES)
					{
						//We need to check to ensure this user has project admin privileges
                        if (authCheck)
						{
							if (Session["projectId"] == null)
							{
								lblMessage.Text = "You need to first select a project from the View/Edit Projects page!";
							}
							else
							{
								pnlEditIncidentPriorities.Visible = true;
								LoadIncidentPriorities();
							}
						}
						else
						{
							lblMessage.Text = "You don't have permission to edit the incident priorities of this project!";
						}
					}
					if (Request.QueryString[PARAMETER_ADMINISTRATION_PANEL] == ADMINISTRATION_PANEL_EDIT_INCIDENT_SEVERITIES)
					{
						//We need to check to ensure this user has project admin privileges
                        if (authCheck)
						{
							if (Session["projectId"] == null)
							{
								lblMessage.Text = "You need to first select a project from the View/Edit Projects page!";
							}
							else
							{
								pnlEditIncidentSeverities.Visible = true;
								LoadIncidentSeverities();
							}
						}
						else
						{
							lblMessage.Text = "You don't have permission to edit the incident severities of this project!";
						}
					}
					if (Request.QueryString[PARAMETER_ADMINISTRATION_PANEL] == ADMINISTRATION_PANEL_EDIT_INCIDENT_WORKFLOWS)
					{
						//We need to check to ensure this user has project admin privileges
                        if (authCheck)
						{
							if (Session["projectId"] == null)
							{
								lblMessage.Text = "You need to first select a project from the View/Edit Projects page!";
							}
							else
							{
								pnlEditWorkflows.Visible = true;
								LoadIncidentWorkflows();
							}
						}
						else
						{
							lblMessage.Text = "You don't have permission to edit the incident workflows of this project!";
						}
					}
					if (Request.QueryString[PARAMETER_ADMINISTRATION_PANEL] == ADMINISTRATION_PANEL_EDIT_CUSTOM_PROPERTIES)
					{
						//We need to check to ensure this user has project admin privileges
                        if (authCheck)
						{
							if (Session["projectId"] == null)
							{
								lblMessage.Text = "You need to first select a project from the View/Edit Projects page!";
							}
							else
							{
								pnlEditCustomProperties.Visible = true;
								LoadProjectCustomProperties();
							}
						}
						else
						{
							lblMessage.Text = "You don't have permission to edit the custom properties of this project!";
						}
					}
					if (Request.QueryString[PARAMETER_ADMINISTRATION_PANEL] == ADMINISTRATION_PANEL_EDIT_PROPERTY_LISTS)
					{
						//We need to check to ensure this user has project admin privileges
                        if (authCheck)
						{
							if (Session["projectId"] == null)
							{
								lblMessage.Text = "You need to first select a project from the View/Edit Projects page!";
							}
							else
							{
								pnlEditPropertyLists.Visible = true;
								LoadProjectPropertyValues();
							}
						}
						else
						{
							lblMessage.Text = "You don't have permission to edit the property values of this project!";
						}
					}
					if (Request.QueryString[PARAMETER_ADMINISTRATION_PANEL] == ADMINISTRATION_PANEL_EDIT_PROJECT_NOTIFICATIONS)
					{
						//We need to check to ensure this user has project admin privileges
                        if (authCheck)
						{
							if (Session["projectId"] == null)
							{
								lblMessage.Text = "You need to first select a project from the View/Edit Projects page!";
							}
							else
							{
								pnlEditProjectNotifications.Visible = true;
								LoadProjectNotificationSettings();
							}
						}
						else
						{
							lblMessage.Text = "You don't have permission to edit the property values of this project!";
						}
					}
					if (Request.QueryString[PARAMETER_ADMINISTRATION_PANEL] == ADMINISTRATION_PANEL_PROJECT_DATA_CACHING)
					{
						//We need to check to ensure this user has project admin privileges
                        if (authCheck)
						{
							if (Session["projectId"] == null)
							{
								lblMessage.Text = "You need to first select a project from the View/Edit Projects page!";
							}
							else
							{
								pnlProjectDataCaching.Visible = true;
								lblDataCachingProjectName.Text = (String)Session[SESSION_PROJECT_NAME];
							}
						}
						else
						{
							lblMessage.Text = "You don't have permission to change the data caching of this project!";
						}
					}
					if (Request.QueryString[PARAMETER_ADMINISTRATION_PANEL] == ADMINISTRATION_PANEL_LICENSE_DETAILS)
					{
						//We need to check to ensure this user has project admin privileges
						if ((bool)Session[SESSION_USER_IS_ADMIN])
						{
							LoadLicenseDetails();
						}
						else
						{
							lblMessage.Text = "You need to be a System Administrator to view license details!";
						}
					}
					if (Request.QueryString[PARAMETER_ADMINISTRATION_PANEL] == ADMINISTRATION_PANEL_LDAP_CONFIGURATION)
					{
						//We need to check to ensure this user has project admin privileges
						if ((bool)Session[SESSION_USER_IS_ADMIN])
						{
							LoadLdapConfiguration();
						}
						else
						{
							lblMessage.Text = "You need to be a System Administrator to view the LDAP configuration!";
						}
					}
				}
			}


			this.btnPropertyValuesAdd.Click += new System.Web.UI.ImageClickEventHandler(this.btnPropertyValuesAdd_Click);
			this.btnPropertyValuesUpdate.Click += new System.Web.UI.ImageClickEventHandler(this.btnPropertyValuesUpdate_Click);

			if (grdEditPropertyValues.Controls.Count > 0 && grdEditPropertyValues.Controls[0].Controls.Count > 0)
			{
				//Update the dataGrid filters
				ServerControls.DropDownListEx ddlArtifactTypeFilter = (ServerControls.DropDownListEx)((DataGridItem)(grdEditPropertyValues.Controls[0].Controls[0])).Cells[0].FindControl("ddlArtifactTypeFilter");
				ddlArtifactTypeFilter.SelectedIndexChanged += new System.EventHandler(this.grdEditPropertyValues_ddlArtifactTypeFilter_SelectedIndexChanged);

				ServerControls.DropDownListEx ddlCustomPropertyFilter = (ServerControls.DropDownListEx)((DataGridItem)(grdEditPropertyValues.Controls[0].Controls[0])).Cells[0].FindControl("ddlCustomPropertyFilter");
				ddlCustomPropertyFilter.SelectedIndexChanged += new System.EventHandler(this.grdEditPropertyValues_ddlCustomPropertyFilter_SelectedIndexChanged);
			}

			this.btnCustomPropertiesUpdate.Click += new System.Web.UI.ImageClickEventHandler(this.btnCustomPropertiesUpdate_Click);
			if (grdEditCustomProperties.Controls.Count > 0 && grdEditCustomProperties.Controls[0].Controls.Count > 0)
			{
				//Update the dataGrid filters
				ServerControls.DropDownListEx ddlArtifactTypeFilter = (ServerControls.DropDownListEx)((DataGridItem)(grdEditCustomProperties.Controls[0].Controls[0])).Cells[0].FindControl("ddlArtifactTypeFilter");
				ddlArtifactTypeFilter.SelectedIndexChanged += new System.EventHandler(this.grdEditCustomProperties_ddlArtifactTypeFilter_SelectedIndexChanged);
			}

            Logger.LogExitingEvent(CLASS_NAME + "Page_Load");
            Logger.Flush();
		}

        #region Admin Links Event Handlers
		private void btnRefreshTestStatusCache_Click(object sender, EventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnRefreshTestStatusCache_Click");

			Project projectBL = new Project();
			projectId = (int)Session["projectId"];
			
			//Now refresh the test status cache
			projectBL.RefreshTestStatusCache(projectId);

			lblMessage.Text = "Test Status Cache Successfully Refreshed.";

            Logger.LogExitingEvent(CLASS_NAME + "btnRefreshTestStatusCache_Click");
            Logger.Flush();
		}

		private void btnRefreshTaskProgressCache_Click(object sender, EventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnRefreshTaskProgressCache_Click");

			Project projectBL = new Project();
			projectId = (int)Session["projectId"];

			//Now refresh the task progress cache
			projectBL.RefreshTaskProgressCache(projectId);

			lblMessage.Text = "Task Progress Cache Successfully Refreshed.";

            Logger.LogExitingEvent(CLASS_NAME + "btnRefreshTaskProgressCache_Click");
            Logger.Flush();
		}
		#endregion

        #region Role Management
		private void grdProjectRolesList_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "grdProjectRolesList_ItemCommand");

			if (e.CommandName == "Edit")
			{
				int projectRoleId = Int32.Parse(e.CommandArgument.ToString());
				Response.Redirect("AdministrationRoleDetails.aspx?projectRoleId="+projectRoleId.ToString(), true);
			}
			if (e.CommandName == "Delete")
			{
				int projectRoleId = Int32.Parse(e.CommandArgument.ToString());
				Project projectBL = new Project();
				projectBL.DeleteProjectRole(projectRoleId);
				LoadRoleManagementData();
			}

            Logger.LogExitingEvent(CLASS_NAME + "grdProjectRolesList_ItemCommand");
            Logger.Flush();
		}

		private void btnRoleAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnRoleAdd_Click");

			Project projectBL = new Project();
			projectBL.InsertProjectRole(DEFAULT_PROJECT_ROLE_NAME, "", false, true);
			LoadRoleManagementData();

            Logger.LogExitingEvent(CLASS_NAME + "btnRoleAdd_Click");
            Logger.Flush();
		}
		#endregion

        #region Project Management
		private void grdProjectManagement_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "grdProjectManagement_ItemCommand");

			userId = (int)Session["userId"];

			if (e.CommandName == "Edit")
			{
				//Transfer to the project details page
				Server.Transfer("AdministrationProjectDetails.aspx?projectId="+e.CommandArgument);
			}
			if (e.CommandName == "Delete")
			{
				projectId = Int32.Parse((string)e.CommandArgument);
				Project projectBL = new Project();
				projectBL.Delete(userId, projectId);

				//See if the user deleted the currently open project
                if (Session["projectId"] != null && (int)Session["projectId"] == projectId)
                {
                    Session["projectId"] = null;
                }

				//Now reload the project data
				LoadProjectManagementData();

				//Force a reload of the global navigation
				((MasterPages.Main)Master).TstGlobalNavigation.LoadAndBind(true);
			}
			if (e.CommandName == "Copy")
			{
				projectId = Int32.Parse((string)e.CommandArgument);
				Project projectBL = new Project();
				projectBL.Copy(userId, projectId);
				LoadProjectManagementData();

				//Force a reload of the global navigation
				((MasterPages.Main)Master).TstGlobalNavigation.LoadAndBind(true);
			}
			if (e.CommandName == "Select")
			{
				//We want to set the currently active session project - and change the
				//user's role to that of the new project
				//First get our current project and current userId
				projectId = Int32.Parse((string)e.CommandArgument);
				Project projectBL = new Project();
				ProjectData projectDataSet = projectBL.RetrieveById(projectId);
				Session["projectId"] = projectId;
				Session[SESSION_PROJECT_NAME] = projectDataSet.Project[0].Name;

				//Now we need to change the project role ID of the session variable to that of the new project
				userId = (int)Session["userId"];
				ProjectData userMembershipDataSet = projectBL.RetrieveUserMembershipById(projectId, userId);

				//See if the user has a role id and save it
				if (userMembershipDataSet.ProjectUser.Count > 0)
				{
					Session["projectRoleId"] = userMembershipDataSet.ProjectUser[0].ProjectRoleId;
					Session[SESSION_PROJECT_ROLE_NAME] = userMembershipDataSet.ProjectUser[0].ProjectRoleName;
				}

				//Update the user record to save the project Id as the last project opened
				User userBL = new User();
				userBL.UpdateLastOpenedProject(userId, projectId);

				//Now reload the project data
				LoadProjectManagementData();

				//Force a reload of the global navigation
				((MasterPages.Main)Master).TstGlobalNavigation.LoadAndBind(true);
			}

            Logger.LogExitingEvent(CLASS_NAME + "grdProjectManagement_ItemCommand");
            Logger.Flush();
		}

		private void grdUserManagement_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "grdUserManagement_ItemCommand");

			//We need to check for the 'page' command as we don't want to process this here
			if (e.CommandName != "Page")
			{
				Server.Transfer(e.CommandName+"?userId="+e.CommandArgument);
			}

            Logger.LogExitingEvent(CLASS_NAME + "grdUserManagement_ItemCommand");
            Logger.Flush();
		}

		private void btnProjectListFilter_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnProjectListFilter_Click");

			//We need to get the various controls in the header row
			Hashtable filters = new Hashtable();
			string filterValue, filterField;
			System.Web.UI.Control currentControl;

			//Check to ensure the dates are valid

			Branonor.ElsaLix.Web.ServerControls.TextBoxEx txtDate = (Branonor.ElsaLix.Web.ServerControls.TextBoxEx)((DataGridItem)grdProjectManagement.Controls[0].Controls[2]).Cells[2].Controls[1];
			if (!IsValidDate(txtDate.Text))
			{
				if (txtDate.Text != "")
				{
					lblMessage.Text = "You need to enter a valid date!";
					return;
				}
			}

			//Iterate through the various columns, ignore command buttons
			for (int i = 0; i < grdProjectManagement.Columns.Count - 1; i++)
			{
				filterValue = "";
				filterField = "";
				currentControl = ((DataGridItem)grdProjectManagement.Controls[0].Controls[2]).Cells[i].Controls[1];

				//If the control is type textbox, grab the value as a string
				if (currentControl.GetType() == typeof(ServerControls.TextBoxEx))
				{
					filterValue = ((ServerControls.TextBoxEx)currentControl).Text;
					filterField = ((ServerControls.TextBoxEx)currentControl).MetaData;
				}
				//Else, if the control is a dropdownlist, grab it's value as a string
				if (currentControl.GetType() == typeof(ServerControls.DropDownListEx))
				{
					filterValue = ((ServerControls.DropDownListEx)currentControl).SelectedItem.Value;
					filterField = ((ServerControls.DropDownListEx)currentControl).MetaData;
				}

				//If the filter value isn't equal to a blank string, it becomes a new filter to be applied to our data
				if (filterValue != "")
				{
					if (filterField == "ProjectId" && !IsNumeric(filterValue))
					{
						lblMessage.Text = "You need to enter a numeric project id to filter on!";
						return;
					}
					//Add the new filter
					filters.Add(filterField, filterValue);
				}
			}

			//Now assign the filters and reload the data
			ProjectListFilter = filters;
			LoadProjectManagementData();

            Logger.LogExitingEvent(CLASS_NAME + "btnProjectListFilter_Click");
            Logger.Flush();
		}

		private void btnProjectListClearFilters_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnProjectListClearFilters_Click");

			//We simply ask for all filters to be cleared and reload the data
			ProjectListFilter = null;
			LoadProjectManagementData();

            Logger.LogExitingEvent(CLASS_NAME + "btnProjectListClearFilters_Click");
            Logger.Flush();
		}

		private void btnUserListFilter_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnUserListFilter_Click");

			//We need to get the various controls in the header row
			Hashtable filters = new Hashtable();
			grdUserManagement.CurrentPageIndex = 0;
			string filterValue, filterField;
			System.Web.UI.Control currentControl;

			//Iterate through the various columns, ignore command buttons
			for (int i = 0; i < grdUserManagement.Columns.Count - 1; i++)
			{
				filterValue = "";
				filterField = "";
				currentControl = ((DataGridItem)grdUserManagement.Controls[0].Controls[2]).Cells[i].Controls[1];

				//If the control is type textbox, grab the value as a string
				if (currentControl.GetType() == typeof(ServerControls.TextBoxEx))
				{
					filterValue = ((ServerControls.TextBoxEx)currentControl).Text;
					filterField = ((ServerControls.TextBoxEx)currentControl).MetaData;
				}
				//Else, if the control is a dropdownlist, grab it's value as a string
				if (currentControl.GetType() == typeof(ServerControls.DropDownListEx))
				{
					filterValue = ((ServerControls.DropDownListEx)currentControl).SelectedItem.Value;
					filterField = ((ServerControls.DropDownListEx)currentControl).MetaData;
				}

				//If the filter value isn't equal to a blank string, it becomes a new filter to be applied to our data
				if (filterValue != "")
				{
					if (filterField == "UserId" && !IsNumeric(filterValue))
					{
						lblMessage.Text = "You need to enter a numeric user id to filter on!";
						return;
					}
					//Add the new filter
					filters.Add(filterField, filterValue);
				}
			}

			//Now assign the filters and reload the data
			UserListFilter = filters;
			LoadUserManagementData();

            Logger.LogExitingEvent(CLASS_NAME + "btnUserListFilter_Click");
            Logger.Flush();
		}

		private void btnUserListClearFilters_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnUserListClearFilters_Click");

			//We simply ask for all filters to be cleared and reload the data
			UserListFilter = null;
			LoadUserManagementData();

            Logger.LogExitingEvent(CLASS_NAME + "btnUserListClearFilters_Click");
            Logger.Flush();
		}
		#endregion

        #region DataGrid Pagination
		/// <summary>
		/// Fires whenever the data-grid position is changed so we can update the
		/// pagination panel and label to reflect the new page
		/// </summary>
		/// <param name="source"></param>
		/// <param name="e"></param>
		private void grdUserManagement_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "grdUserManagement_PageIndexChanged");

			try
			{
				//Set the current DataGrid page
				grdUserManagement.CurrentPageIndex = e.NewPageIndex;

				//Update the Session tracking variable
				UserPaginationStartRow = e.NewPageIndex;

				//Update the DataGrid with data retrieved according to the const values
				LoadUserManagementData();
			}
			catch (Exception exception)
			{
                Logger.LogErrorEvent(CLASS_NAME + "grdUserManagement_PageIndexChanged", exception);

                Logger.Flush();

				//Rethrow for the base exception handler
				throw exception;
			}

            Logger.LogExitingEvent(CLASS_NAME + "grdUserManagement_PageIndexChanged");
            Logger.Flush();
		}

		/// <summary>
		/// Fires whenever the data-grid position is changed so we can update the
		/// pagination panel and label to reflect the new page
		/// </summary>
		/// <param name="source"></param>
		/// <param name="e"></param>
		private void grdProjectManagement_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "grdProjectManagement_PageIndexChanged");

			try
			{
				//Set the current DataGrid page
				grdProjectManagement.CurrentPageIndex = e.NewPageIndex;

				//Update the Session tracking variable
				ProjectPaginationStartRow = e.NewPageIndex;

				//Update the DataGrid with data retrieved according to the const values
				LoadProjectManagementData();
			}
			catch (Exception exception)
			{
                Logger.LogErrorEvent(CLASS_NAME + "grdProjectManagement_PageIndexChanged", exception);

                Logger.Flush();

				//Rethrow for the base exception handler
				throw exception;
			}

            Logger.LogExitingEvent(CLASS_NAME + "grdProjectManagement_PageIndexChanged");
            Logger.Flush();
		}
		#endregion

        #region Membership Management
		private void btnProjectMembershipUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnProjectMembershipUpdate_Click");

			if (Session["projectId"] != null)
			{
				Project projectBL = new Project();
				projectId = (int)Session["projectId"];
				projectUserDataSet = projectBL.RetrieveUserMembershipById(projectId);
				projectRoleDataSet = projectBL.RetrieveProjectRoles(true);

				//Now iterate through the various rows and reset the role id accordingly
				int count = projectUserDataSet.ProjectUser.Count;
				for (int i = 0; i < count; i++)
				{
					ServerControls.DropDownListEx ddlRoles = (ServerControls.DropDownListEx)grdUserMembership.Items[i].Cells[3].Controls[1];
					int projectRoleId = Int32.Parse(ddlRoles.SelectedValue);

					//Check to see if the dataset needs to be updated
					if (projectRoleId != projectUserDataSet.ProjectUser[i].ProjectRoleId)
					{
						projectUserDataSet.ProjectUser[i].ProjectRoleId = projectRoleId;
					}
				}

				//Now update
				projectBL.Update(projectUserDataSet);

				//Now reload the dataset
				projectUserDataSet = projectBL.RetrieveUserMembershipById(projectId);

				//Rebind the datagrid
				grdUserMembership.DataBind();
			}

            Logger.LogExitingEvent(CLASS_NAME + "btnProjectMembershipUpdate_Click");
            Logger.Flush();
		}

		private void btnProjectMembershipDelete_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnProjectMembershipDelete_Click");

			if (Session["projectId"] != null)
			{
				Project projectBL = new Project();
				projectId = (int)Session["projectId"];
				projectUserDataSet = projectBL.RetrieveUserMembershipById(projectId);
				projectRoleDataSet = projectBL.RetrieveProjectRoles(true);

				//Now iterate through the various rows and delete the ones that are checked
				int count = projectUserDataSet.ProjectUser.Count;
				for (int i = 0; i < count; i++)
				{
					CheckBox chkDelete = (CheckBox)grdUserMembership.Items[i].Cells[0].Controls[1];
					if (chkDelete.Checked)
					{
						projectUserDataSet.ProjectUser[i].Delete();
					}
				}

				//Now update
				projectBL.DeleteUserMembership(projectUserDataSet);

				//Now reload the dataset
				projectUserDataSet = projectBL.RetrieveUserMembershipById(projectId);

				//Rebind the datagrid
				grdUserMembership.DataBind();
			}

            Logger.LogExitingEvent(CLASS_NAME + "btnProjectMembershipDelete_Click");
            Logger.Flush();
		}

		private void btnProjectMembershipAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnProjectMembershipAdd_Click");

			Project projectBL = new Project();
			User userBL = new User();
			projectRoleDataSet = projectBL.RetrieveProjectRoles(true);
			userLookupDataSet = userBL.RetrieveActiveLookup();

			//Just bring up the panel
			pnlAddMembership.Visible = true;
			pnlAddMembership.DataBind();

            Logger.LogExitingEvent(CLASS_NAME + "btnProjectMembershipAdd_Click");
            Logger.Flush();
		}

		private void btnAddMembershipCancel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnAddMembershipCancel_Click");

			pnlAddMembership.Visible = false;

            Logger.LogExitingEvent(CLASS_NAME + "btnAddMembershipCancel_Click");
            Logger.Flush();
		}

		private void btnUserListAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnUserListAdd_Click");

			Server.Transfer("AdministrationUserDetails.aspx?userId=");

            Logger.LogExitingEvent(CLASS_NAME + "btnUserListAdd_Click");
            Logger.Flush();
		}

		private void btnUserLdapImport_Click(object sender, System.EventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnUserLdapImport_Click");

			Response.Redirect("AdministrationUserLdapImport.aspx");

            Logger.LogExitingEvent(CLASS_NAME + "btnUserLdapImport_Click");
            Logger.Flush();
		}

		private void btnProjectListAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnProjectListAdd_Click");

			Server.Transfer("AdministrationProjectDetails.aspx?projectId=");

            Logger.LogExitingEvent(CLASS_NAME + "btnProjectListAdd_Click");
            Logger.Flush();
		}

		private void btnAddMembershipInsert_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnAddMembershipInsert_Click");

			pnlAddMembership.Visible = false;
			if (Session["projectId"] != null)
			{
				projectId = (int)Session["projectId"];
				Project projectBL = new Project();
				User userBL = new User();

				//Even though we don't need these datasets - we have to load them so that their datasource
				//is bound and we can get the selected values
				projectRoleDataSet = projectBL.RetrieveProjectRoles(true);
				userLookupDataSet = userBL.RetrieveActiveLookup();
				int userId = Int32.Parse(ddlAddMembershipUser.SelectedValue);
				int projectRoleId = Int32.Parse(ddlAddMembershipRole.SelectedValue);

				try
				{
					projectBL.InsertUserMembership(userId, projectId, projectRoleId);
				}
				catch (ProjectDuplicateMembershipRecordException)
				{
					lblMessage.Text = "You can't add a user that's already a member!";
				}
				
				//Now reload the dataset
				projectUserDataSet = projectBL.RetrieveUserMembershipById(projectId);

				//Rebind the datagrid
				grdUserMembership.DataBind();
			}

            Logger.LogExitingEvent(CLASS_NAME + "btnAddMembershipInsert_Click");
            Logger.Flush();
		}
        #endregion

        #region Incident Management
        #region Incident Types Edit
		/// <summary>
		/// Called whenever the user adds a new incident type
		/// </summary>
		private void btnIncidentTypesAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnIncidentTypesAdd_Click");

			try
			{
				//Load the global variables
				projectId = (int)Session["projectId"];
				projectName = (string) Session[SESSION_PROJECT_NAME];

				//First insert the new value
				Incident incidentBL = new Incident();
				incidentBL.InsertIncidentType(projectId, DEFAULT_CUSTOM_PROPERTY_VALUE_NAME, -1, false, false, false, true);

				//Now we need to requery and update everything
				LoadIncidentTypes();
			}
			catch (Exception exception)
			{
                Logger.LogErrorEvent(CLASS_NAME + "btnIncidentTypesAdd_Click", exception);

                Logger.Flush();

				//Rethrow for the base exception handler
				throw exception;
			}

            Logger.LogExitingEvent(CLASS_NAME + "btnIncidentTypesAdd_Click");
            Logger.Flush();
		}

		/// <summary>
		/// Called whenever the user adds a new incident status
		/// </summary>
		private void btnIncidentStatusAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnIncidentStatusAdd_Click");

			try
			{
				//Load the global variables
				projectId = (int)Session["projectId"];
				projectName = (string) Session[SESSION_PROJECT_NAME];

				//First insert the new value
				Incident incidentBL = new Incident();
				incidentBL.InsertIncidentStatus(projectId, DEFAULT_CUSTOM_PROPERTY_VALUE_NAME, true, false, true);

				//Now we need to requery and update everything
				LoadIncidentStatuses();
			}
			catch (Exception exception)
			{
                Logger.LogErrorEvent(CLASS_NAME + "btnIncidentStatusAdd_Click", exception);

                Logger.Flush();

				//Rethrow for the base exception handler
				throw exception;
			}

            Logger.LogExitingEvent(CLASS_NAME + "btnIncidentStatusAdd_Click");
            Logger.Flush();
		}

		/// <summary>
		/// Called whenever the user adds a new incident priority
		/// </summary>
		private void btnIncidentPriorityAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnIncidentPriorityAdd_Click");

			try
			{
				//Load the global variables
				projectId = (int)Session["projectId"];
				projectName = (string) Session[SESSION_PROJECT_NAME];

				//First insert the new value
				Incident incidentBL = new Incident();
				incidentBL.InsertIncidentPriority(projectId, DEFAULT_CUSTOM_PROPERTY_VALUE_NAME, "ffffff", true);

				//Now we need to requery and update everything
				LoadIncidentPriorities();
			}
			catch (Exception exception)
			{
                Logger.LogErrorEvent(CLASS_NAME + "btnIncidentPriorityAdd_Click", exception);

                Logger.Flush();

				//Rethrow for the base exception handler
				throw exception;
			}

            Logger.LogExitingEvent(CLASS_NAME + "btnIncidentPriorityAdd_Click");
            Logger.Flush();
		}

		/// <summary>
		/// Called whenever the user adds a new incident severity
		/// </summary>
		private void btnIncidentSeverityAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnIncidentSeverityAdd_Click");

			try
			{
				//Load the global variables
				projectId = (int)Session["projectId"];
				projectName = (string) Session[SESSION_PROJECT_NAME];

				//First insert the new value
				Incident incidentBL = new Incident();
				incidentBL.InsertIncidentSeverity(projectId, DEFAULT_CUSTOM_PROPERTY_VALUE_NAME, "ffffff", true);

				//Now we need to requery and update everything
				LoadIncidentSeverities();
			}
			catch (Exception exception)
			{
                Logger.LogErrorEvent(CLASS_NAME + "btnIncidentSeverityAdd_Click", exception);

                Logger.Flush();

				//Rethrow for the base exception handler
				throw exception;
			}

            Logger.LogExitingEvent(CLASS_NAME + "btnIncidentSeverityAdd_Click");
            Logger.Flush();
		}

		/// <summary>
		/// Called whenever the user updates the incident type list
		/// </summary>
		private void btnIncidentTypesUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnIncidentTypesUpdate_Click");

			//Check to ensure the form validates - check the active toggle buttons
			if (!IsValid)
			{
				return;
			}

			try
			{
				//Load the global variables
				projectId = (int)Session["projectId"];
				projectName = (string) Session[SESSION_PROJECT_NAME];

				#region Loop through the various dropdown lists and update the underlying dataset
				//Now get the lookup values
				Incident incidentBL = new Incident();

				incidentTypeDataSet = incidentBL.RetrieveIncidentTypes(projectId, false);

				//Now we need to get the values out of the incident type data grid
				for (int i = 0; i < grdEditIncidentTypes.Items.Count; i++)
				{
					if (grdEditIncidentTypes.Items[i].ItemType == System.Web.UI.WebControls.ListItemType.Item || grdEditIncidentTypes.Items[i].ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem)
					{
						//Get the various web-controls on this page
						ServerControls.TextBoxEx txtName = (ServerControls.TextBoxEx)grdEditIncidentTypes.Items[i].Cells[1].Controls[1];
						ServerControls.DropDownListEx ddlWorkflowTransitions = (ServerControls.DropDownListEx)grdEditIncidentTypes.Items[i].Cells[2].Controls[1];
						ServerControls.CheckBoxEx chkIssue = (ServerControls.CheckBoxEx)grdEditIncidentTypes.Items[i].Cells[3].Controls[1];
						ServerControls.CheckBoxEx chkRisk = (ServerControls.CheckBoxEx)grdEditIncidentTypes.Items[i].Cells[4].Controls[1];
						ServerControls.RadioButtonEx rbDefaultYn = (ServerControls.RadioButtonEx)grdEditIncidentTypes.Items[i].Cells[5].Controls[1];
                        ServerControls.DropDownListEx ddlActiveYn = (ServerControls.DropDownListEx)grdEditIncidentTypes.Items[i].Cells[6].Controls[1];

						//Make sure that an inactive value was not set as the default value
						if (rbDefaultYn.Checked && ddlActiveYn.SelectedValue != "Y")
						{
							lblMessage.Text = "You cannot set the default incident type to an inactive value";
							return;
						}

						//Get the DataSetValue
						int customPropertyValueId = Int32.Parse(txtName.MetaData);
						IncidentData.IncidentTypeRow incidentTypeRow = incidentTypeDataSet.IncidentType.FindByIncidentTypeId(customPropertyValueId);

						//We have to check for a null row, as it will be null if the incident type value has been deleted or if the user added a new row
						if (incidentTypeRow != null)
						{
							//Update the value
							incidentTypeRow.Name = txtName.Text;
							incidentTypeRow.WorkflowId = Int32.Parse(ddlWorkflowTransitions.SelectedValue);
							incidentTypeRow.IssueYn = (chkIssue.Checked) ? "Y": "N";
							incidentTypeRow.RiskYn = (chkRisk.Checked) ? "Y": "N";
							incidentTypeRow.DefaultYn = (rbDefaultYn.Checked) ? "Y": "N";
							incidentTypeRow.ActiveYn = ddlActiveYn.SelectedValue;
						}
					}
				}

				#endregion

				//Update the dataset and then repopulate the page
				incidentBL.UpdateIncidentTypes(incidentTypeDataSet);

				LoadIncidentTypes();
			}
			catch (Exception exception)
			{
                Logger.LogErrorEvent(CLASS_NAME + "btnIncidentTypesUpdate_Click", exception);

                Logger.Flush();

				//Rethrow for the base exception handler
				throw exception;
			}

            Logger.LogExitingEvent(CLASS_NAME + "btnIncidentTypesUpdate_Click");
            Logger.Flush();
		}
		#endregion

        #region  Incident Statuses Edit
		/// <summary>
		/// Called whenever the user updates the incident status list
		/// </summary>
		private void btnIncidentStatusUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnIncidentStatusUpdate_Click");

			//Check to ensure the form validates - check the active toggle buttons
			if (!IsValid)
			{
				return;
			}

			try
			{
				//Load the global variables
				projectId = (int)Session["projectId"];
				projectName = (string) Session[SESSION_PROJECT_NAME];

				#region Loop through the various dropdown lists and update the underlying dataset
				//Now get the lookup values
				Incident incidentBL = new Incident();

				incidentStatusDataSet = incidentBL.RetrieveIncidentStatuses(projectId, false);

				//Now we need to get the values out of the incident status data grid
				for (int i = 0; i < grdEditIncidentStatuses.Items.Count; i++)
				{
					if (grdEditIncidentStatuses.Items[i].ItemType == System.Web.UI.WebControls.ListItemType.Item || grdEditIncidentStatuses.Items[i].ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem)
					{
						//Get the various web-controls on this page
						ServerControls.TextBoxEx txtName = (ServerControls.TextBoxEx)grdEditIncidentStatuses.Items[i].Cells[1].Controls[1];
						ServerControls.CheckBoxEx chkOpen = (ServerControls.CheckBoxEx)grdEditIncidentStatuses.Items[i].Cells[2].Controls[1];
						ServerControls.RadioButtonEx rbDefaultYn = (ServerControls.RadioButtonEx)grdEditIncidentStatuses.Items[i].Cells[3].Controls[1];
						ServerControls.DropDownListEx ddlActiveYn = (ServerControls.DropDownListEx)grdEditIncidentStatuses.Items[i].Cells[4].Controls[1];

						//Make sure that an inactive value was not set as the default value
						if (rbDefaultYn.Checked && ddlActiveYn.SelectedValue != "Y")
						{
							lblMessage.Text = "You cannot set the default incident status to an inactive value";
							return;
						}

						//Get the DataSetValue
						int customPropertyValueId = Int32.Parse(txtName.MetaData);
						IncidentData.IncidentStatusRow incidentStatusRow = incidentStatusDataSet.IncidentStatus.FindByIncidentStatusId(customPropertyValueId);

						//We have to check for a null row, as it will be null if the incident status value has been deleted or if the user added a new row
						if (incidentStatusRow != null)
						{
							//Update the value
							incidentStatusRow.Name = txtName.Text;
							incidentStatusRow.OpenStatusYn = (chkOpen.Checked) ? "Y": "N";
							incidentStatusRow.DefaultYn = (rbDefaultYn.Checked) ? "Y": "N";
							incidentStatusRow.ActiveYn = ddlActiveYn.SelectedValue;
						}
					}
				}

				#endregion

				//Update the dataset and then repopulate the page
				incidentBL.UpdateIncidentStatuses(incidentStatusDataSet);

				LoadIncidentStatuses();
			}
			catch (Exception exception)
			{
                Logger.LogErrorEvent(CLASS_NAME + "btnIncidentStatusUpdate_Click", exception);

                Logger.Flush();

				//Rethrow for the base exception handler
				throw exception;
			}

            Logger.LogExitingEvent(CLASS_NAME + "btnIncidentStatusUpdate_Click");

            Logger.Flush();
		}

		#region Incident Workflows Edit

		/// <summary>
		/// Called whenever the user adds a new incident workflow
		/// </summary>
		private void btnWorkflowAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnWorkflowAdd_Click");

			try
			{
				//Load the global variables
				projectId = (int)Session["projectId"];
				projectName = (string) Session[SESSION_PROJECT_NAME];

				//First insert the new value
				Workflow workflowBL = new Workflow();
				workflowBL.Insert(projectId, DEFAULT_WORKFLOW_NAME, false, false, true);

				//Now requery and update everything
				LoadIncidentWorkflows();
			}
			catch (Exception exception)
			{
                Logger.LogErrorEvent(CLASS_NAME + "btnWorkflowAdd_Click", exception);

                Logger.Flush();

				//Rethrow for the base exception handler
				throw exception;
			}

            Logger.LogExitingEvent(CLASS_NAME + "btnWorkflowAdd_Click");
            Logger.Flush();
		}

		/// <summary>
		/// Called whenever the user copies, deletes, or edits an incident workflow
		/// </summary>
		private void grdEditWorkflows_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "grdEditWorkflows_ItemCommand");

			try
			{
				//Load the global variables
				projectId = (int)Session["projectId"];
				projectName = (string) Session[SESSION_PROJECT_NAME];

				//Check for the various custom actions
				if (e.CommandName.ToLower() == "workflowcopy")
				{
					//First get the workflow ID
					int workflowId = Int32.Parse(e.CommandArgument.ToString());

					//Now call the BL to copy the workflow
					Workflow workflowBL = new Workflow();
					workflowBL.Copy(workflowId);

					//Reload the datagrid
					LoadIncidentWorkflows();
				}

				if (e.CommandName.ToLower() == "workflowdelete")
				{
					//First get the workflow ID
					int workflowId = Int32.Parse(e.CommandArgument.ToString());

					//Now call the BL to delete the workflow
					Workflow workflowBL = new Workflow();
					try
					{
						workflowBL.Delete(workflowId);
					}
					catch (WorkflowInUseException exception)
					{
						lblMessage.Text = exception.Message;
					}

					//Reload the datagrid
					LoadIncidentWorkflows();
				}

				if (e.CommandName.ToLower() == "workflowsteps")
				{
					//First get the workflow ID
					int workflowId = Int32.Parse(e.CommandArgument.ToString());
					Response.Redirect("AdministrationWorkflowDetails.aspx?workflowId=" + workflowId.ToString());
				}
			}
			catch (Exception exception)
			{
                Logger.LogErrorEvent(CLASS_NAME + "grdEditWorkflows_ItemCommand", exception);

                Logger.Flush();

				//Rethrow for the base exception handler
				throw exception;
			}

            Logger.LogExitingEvent(CLASS_NAME + "grdEditWorkflows_ItemCommand");
            Logger.Flush();
		}

		private void btnWorkflowUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnWorkflowUpdate_Click");

			//Check to ensure the form validates - check the active toggle buttons
			if (!IsValid)
			{
				return;
			}

			try
			{
				//Load the global variables
				projectId = (int)Session["projectId"];
				projectName = (string)Session[SESSION_PROJECT_NAME];

				#region Loop through the various dropdown lists and update the underlying dataset
				//Now get the lookup values
				Workflow workflowBL = new Workflow();

				workflowDataSet = workflowBL.Retrieve(projectId, false);

				//Keep track of the number of active workflows
				int activeCount = 0;

				//Now we need to get the values out of the workflow data grid
				for (int i = 0; i < grdEditWorkflows.Items.Count; i++)
				{
					if (grdEditWorkflows.Items[i].ItemType == System.Web.UI.WebControls.ListItemType.Item || grdEditWorkflows.Items[i].ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem)
					{
						//Get the various web-controls on this page
						ServerControls.TextBoxEx txtName = (ServerControls.TextBoxEx)grdEditWorkflows.Items[i].Cells[0].Controls[1];
						ServerControls.RadioButtonEx rbDefaultYn = (ServerControls.RadioButtonEx)grdEditWorkflows.Items[i].Cells[1].Controls[1];
						ServerControls.CheckBoxEx chkNotify = (ServerControls.CheckBoxEx)grdEditWorkflows.Items[i].Cells[2].Controls[1];
						ServerControls.DropDownListEx ddlActiveYn = (ServerControls.DropDownListEx)grdEditWorkflows.Items[i].Cells[3].Controls[1];

						//Get the DataSetValue
						int workflowId = Int32.Parse(txtName.MetaData);
						WorkflowData.WorkflowRow workflowRow = workflowDataSet.Workflow.FindByWorkflowId(workflowId);

						if (ddlActiveYn.SelectedValue == "Y")
						{
							activeCount++;
						}

						//We have to check for a null row, as it will be null if the workflow has been deleted or if the user added a new row
						if (workflowRow != null)
						{
							//Update the value
							workflowRow.Name = txtName.Text;
							workflowRow.DefaultYn = (rbDefaultYn.Checked) ? "Y" : "N";
							workflowRow.NotifyYn = (chkNotify.Checked) ? "Y" : "N";
							workflowRow.ActiveYn = ddlActiveYn.SelectedValue;
						}
					}
				}

				//Make sure that at least one of the workflows is marked as active
				if (activeCount == 0)
				{
					lblMessage.Text = "At least one Workflow needs to be marked as Active.";
					return;
				}

				#endregion

				//Update the dataset and then repopulate the page
				try
				{
					workflowBL.Update(workflowDataSet);
				}
				catch (WorkflowInUseException exception)
				{
					lblMessage.Text = exception.Message;
				}
				catch (WorkflowMustBeActiveException exception)
				{
					lblMessage.Text = exception.Message;
				}
				LoadIncidentWorkflows();
			}
			catch (Exception exception)
			{
                Logger.LogErrorEvent(CLASS_NAME + "btnWorkflowUpdate_Click", exception);

                Logger.Flush();

				//Rethrow for the base exception handler
				throw exception;
			}

            Logger.LogExitingEvent(CLASS_NAME + "btnWorkflowUpdate_Click");
            Logger.Flush();
		}
		#endregion
        #endregion

        #region  Incident Priorities Edit

		/// <summary>
		/// Called whenever the user updates the incident priority list
		/// </summary>
		private void btnIncidentPriorityUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnIncidentPriorityUpdate_Click");

			//Check to ensure the form validates - check the active toggle buttons
			if (!IsValid)
			{
				return;
			}

			try
			{
				//Load the global variables
				projectId = (int)Session["projectId"];
				projectName = (string) Session[SESSION_PROJECT_NAME];

				#region Loop through the various dropdown lists and update the underlying dataset
				//Now get the lookup values
				Incident incidentBL = new Incident();

				incidentPriorityDataSet = incidentBL.RetrieveIncidentPriorities(projectId, false);

				//Keep track of the number of active count
				int activeCount = 0;

				//Now we need to get the values out of the incident priority data grid
				for (int i = 0; i < grdEditIncidentPriorities.Items.Count; i++)
				{
					if (grdEditIncidentPriorities.Items[i].ItemType == System.Web.UI.WebControls.ListItemType.Item || grdEditIncidentPriorities.Items[i].ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem)
					{
						//Get the various web-controls on this page
						ServerControls.TextBoxEx txtName = (ServerControls.TextBoxEx)grdEditIncidentPriorities.Items[i].Cells[1].Controls[1];
						ServerControls.ColorPicker cpColor = (ServerControls.ColorPicker)grdEditIncidentPriorities.Items[i].Cells[2].Controls[1];
						ServerControls.DropDownListEx ddlActiveYn = (ServerControls.DropDownListEx)grdEditIncidentPriorities.Items[i].Cells[3].Controls[1];

						//Get the DataSetValue
						int customPropertyValueId = Int32.Parse(txtName.MetaData);
						IncidentData.IncidentPriorityRow incidentPriorityRow = incidentPriorityDataSet.IncidentPriority.FindByPriorityId(customPropertyValueId);

						if (ddlActiveYn.SelectedValue == "Y")
						{
							activeCount++;
						}

						//We have to check for a null row, as it will be null if the incident priority value has been deleted or if the user added a new row
						if (incidentPriorityRow != null)
						{
							//Update the value
							incidentPriorityRow.Name = txtName.Text;
							incidentPriorityRow.Color = cpColor.Text;
							incidentPriorityRow.ActiveYn = ddlActiveYn.SelectedValue;
						}
					}
				}

				//Make sure that at least one of the incident priorities is marked as active
				if (activeCount == 0)
				{
					lblMessage.Text = "At least one Incident Priority needs to be marked as Active.";
					return;
				}
				#endregion

				//Update the dataset and then repopulate the page
				incidentBL.UpdateIncidentPriorities(incidentPriorityDataSet);

				LoadIncidentPriorities();
			}
			catch (Exception exception)
			{
                Logger.LogErrorEvent(CLASS_NAME + "btnIncidentPriorityUpdate_Click", exception);

                Logger.Flush();

				//Rethrow for the base exception handler
				throw exception;
			}

            Logger.LogExitingEvent(CLASS_NAME + "btnIncidentPriorityUpdate_Click");
            Logger.Flush();
		}
		#endregion

        #region  Incident Severities Edit

		/// <summary>
		/// Called whenever the user updates the incident severity list
		/// </summary>
		private void btnIncidentSeverityUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnIncidentSeverityUpdate_Click");

			//Check to ensure the form validates - check the active toggle buttons
			if (!IsValid)
			{
				return;
			}

			try
			{
				//Load the global variables
				projectId = (int)Session["projectId"];
				projectName = (string) Session[SESSION_PROJECT_NAME];

				#region Loop through the various dropdown lists and update the underlying dataset
				//Now get the lookup values
				Incident incidentBL = new Incident();

				incidentSeverityDataSet = incidentBL.RetrieveIncidentSeverities(projectId, false);

				//Keep track of the number of active count
				int activeCount = 0;

				//Now we need to get the values out of the incident severity data grid
				for (int i = 0; i < grdEditIncidentSeverities.Items.Count; i++)
				{
					if (grdEditIncidentSeverities.Items[i].ItemType == System.Web.UI.WebControls.ListItemType.Item || grdEditIncidentSeverities.Items[i].ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem)
					{
						//Get the various web-controls on this page
						ServerControls.TextBoxEx txtName = (ServerControls.TextBoxEx)grdEditIncidentSeverities.Items[i].Cells[1].Controls[1];
						ServerControls.ColorPicker cpColor = (ServerControls.ColorPicker)grdEditIncidentSeverities.Items[i].Cells[2].Controls[1];
						ServerControls.DropDownListEx ddlActiveYn = (ServerControls.DropDownListEx)grdEditIncidentSeverities.Items[i].Cells[3].Controls[1];

						//Get the DataSetValue
						int customPropertyValueId = Int32.Parse(txtName.MetaData);
						IncidentData.IncidentSeverityRow incidentSeverityRow = incidentSeverityDataSet.IncidentSeverity.FindBySeverityId(customPropertyValueId);

						if (ddlActiveYn.SelectedValue == "Y")
						{
							activeCount++;
						}

						//We have to check for a null row, as it will be null if the incident severity value has been deleted or if the user added a new row
						if (incidentSeverityRow != null)
						{
							//Update the value
							incidentSeverityRow.Name = txtName.Text;
							incidentSeverityRow.Color = cpColor.Text;
							incidentSeverityRow.ActiveYn = ddlActiveYn.SelectedValue;
						}
					}
				}

				//Make sure that at least one of the incident severities is marked as active
				if (activeCount == 0)
				{
					lblMessage.Text = "At least one Incident Priority needs to be marked as Active.";
					return;
				}
				#endregion

				//Update the dataset and then repopulate the page
				incidentBL.UpdateIncidentSeverities(incidentSeverityDataSet);

				LoadIncidentSeverities();
			}
			catch (Exception exception)
			{
                Logger.LogErrorEvent(CLASS_NAME + "btnIncidentSeverityUpdate_Click", exception);

                Logger.Flush();

				//Rethrow for the base exception handler
				throw exception;
			}

            Logger.LogExitingEvent(CLASS_NAME + "btnIncidentSeverityUpdate_Click");
            Logger.Flush();
		}
            #endregion
        #endregion

        #region  Custom Property Management
		/// <summary>
		/// Called whenever the user adds a new custom property value
		/// </summary>
		private void btnPropertyValuesAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnPropertyValuesAdd_Click");

			try
			{
				//Load the global variables
				projectId = (int)Session["projectId"];
				projectName = (string) Session[SESSION_PROJECT_NAME];

				//We need to get the dropdownlist selected values in order to reselect them after the update operation
				ServerControls.DropDownListEx ddlArtifactTypeFilter = (ServerControls.DropDownListEx)((DataGridItem)(grdEditPropertyValues.Controls[0].Controls[0])).Cells[0].Controls[1];
				ServerControls.DropDownListEx ddlCustomPropertyFilter = (ServerControls.DropDownListEx)((DataGridItem)(grdEditPropertyValues.Controls[0].Controls[0])).Cells[0].Controls[3];
				int selectedArtifactType = ddlArtifactTypeFilter.SelectedIndex;
				int selectedCustomProperty = ddlCustomPropertyFilter.SelectedIndex;

				if (selectedArtifactType == 0 || selectedCustomProperty == 0)
				{
					lblMessage.Text = "You need to select an artifact type and custom property first!";
					return;
				}

				//Get the filter values selected
				ArtifactType artifactTypeId = (ArtifactType)Int32.Parse(ddlArtifactTypeFilter.SelectedValue);
				int customPropertyId = Int32.Parse(ddlCustomPropertyFilter.SelectedValue);

				//First save the current values (as we're going to re-request the data)
				UpdatePropertyValues(customPropertyId, artifactTypeId);

				//We call the BL method to insert the new value
				CustomProperty customPropertyBL = new CustomProperty();
				customPropertyBL.InsertPropertyValue(customPropertyId, projectId, artifactTypeId, DEFAULT_CUSTOM_PROPERTY_VALUE_NAME, true);

				//Now we need to requery and update everything
				LoadProjectPropertyValues();

				//Now reassign the values selected for the dropdown lists
				ddlArtifactTypeFilter = (ServerControls.DropDownListEx)((DataGridItem)(grdEditPropertyValues.Controls[0].Controls[0])).Cells[0].Controls[1];
				ddlArtifactTypeFilter.SelectedIndex = selectedArtifactType;
				ddlCustomPropertyFilter = (ServerControls.DropDownListEx)((DataGridItem)(grdEditPropertyValues.Controls[0].Controls[0])).Cells[0].Controls[3];
				ddlCustomPropertyFilter.SelectedIndex = selectedCustomProperty;
			}

			catch (Exception exception)
			{
                Logger.LogErrorEvent(CLASS_NAME + "btnPropertyValuesAdd_Click", exception);

                Logger.Flush();

				//Rethrow for the base exception handler
				throw exception;
			}

            Logger.LogExitingEvent(CLASS_NAME + "btnPropertyValuesAdd_Click");
            Logger.Flush();
		}

		/// <summary>
		/// Called whenever the user updates the custom property values
		/// </summary>
		private void btnPropertyValuesUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnPropertyValuesUpdate_Click");

			//Check to ensure the form validates - check the active toggles and abbreviation values
			if (!IsValid)
			{
				return;
			}
			try
			{
				//Load the global variables
				projectId = (int)Session["projectId"];
				projectName = (string) Session[SESSION_PROJECT_NAME];

				//We need to get the dropdownlist selected values in order to reselect them after the update operation
				ServerControls.DropDownListEx ddlArtifactTypeFilter = (ServerControls.DropDownListEx)((DataGridItem)(grdEditPropertyValues.Controls[0].Controls[0])).Cells[0].Controls[1];
				ServerControls.DropDownListEx ddlCustomPropertyFilter = (ServerControls.DropDownListEx)((DataGridItem)(grdEditPropertyValues.Controls[0].Controls[0])).Cells[0].Controls[3];
				int selectedArtifactType = ddlArtifactTypeFilter.SelectedIndex;
				int selectedCustomProperty = ddlCustomPropertyFilter.SelectedIndex;

				if (selectedArtifactType == 0 || selectedCustomProperty == 0)
				{
					lblMessage.Text = "You need to select an artifact type and custom property first!";
					return;
				}

				//Get the filter values selected
				ArtifactType artifactTypeId = (ArtifactType)Int32.Parse(ddlArtifactTypeFilter.SelectedValue);
				int customPropertyId = Int32.Parse(ddlCustomPropertyFilter.SelectedValue);

				UpdatePropertyValues(customPropertyId, artifactTypeId);

				//Now we need to requery and update everything
				LoadProjectPropertyValues();

				//Now reassign the values selected for the dropdown lists
				ddlArtifactTypeFilter = (ServerControls.DropDownListEx)((DataGridItem)(grdEditPropertyValues.Controls[0].Controls[0])).Cells[0].Controls[1];
				ddlArtifactTypeFilter.SelectedIndex = selectedArtifactType;
				ddlCustomPropertyFilter = (ServerControls.DropDownListEx)((DataGridItem)(grdEditPropertyValues.Controls[0].Controls[0])).Cells[0].Controls[3];
				ddlCustomPropertyFilter.SelectedIndex = selectedCustomProperty;
			}
			catch (Exception exception)
			{
                Logger.LogErrorEvent(CLASS_NAME + "btnPropertyValuesUpdate_Click", exception);

                Logger.Flush();

				//Rethrow for the base exception handler
				throw exception;
			}

            Logger.LogExitingEvent(CLASS_NAME + "btnPropertyValuesUpdate_Click");
            Logger.Flush();
		}

		/// <summary>
		/// Saves the custom property values entered in the data grid
		/// </summary>
		protected void UpdatePropertyValues(int customPropertyId, ArtifactType artifactType)
		{
			//We have to do this so that we can get the identity row
			CustomProperty customPropertyBL = new CustomProperty();
			customPropertyDataSet = customPropertyBL.RetrieveValuesByCustomPropertyId(projectId, customPropertyId, artifactType);

			//Iterate through the various rows and update their name and activeYn
			for (int i = 0; i < grdEditPropertyValues.Items.Count; i++)
			{
				if (grdEditPropertyValues.Items[i].ItemType == System.Web.UI.WebControls.ListItemType.Item || grdEditPropertyValues.Items[i].ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem)
				{
					//Get the various web-controls on this page
					ServerControls.TextBoxEx txtName = (ServerControls.TextBoxEx)grdEditPropertyValues.Items[i].Cells[1].Controls[1];
					ServerControls.DropDownListEx ddlActiveYn = (ServerControls.DropDownListEx)grdEditPropertyValues.Items[i].Cells[2].Controls[1];

					//Get the DataSetValue
					int customPropertyValueId = Int32.Parse(txtName.MetaData);
					string name = txtName.Text.Trim();
					string activeYn = ddlActiveYn.SelectedValue;

					CustomPropertyData.CustomPropertyValueRow customPropertyValueRow = customPropertyDataSet.CustomPropertyValue.FindByCustomPropertyValueId(customPropertyValueId);

					//We have to check for a null row, as it will be null if the custom property value has been deleted
					if (customPropertyValueRow != null)
					{
						//Update the name and active flag
						if (customPropertyValueRow.Name != name)
						{
							customPropertyValueRow.Name = name;
						}
						if (customPropertyValueRow.ActiveYn != activeYn)
						{
							customPropertyValueRow.ActiveYn = activeYn;
						}
					}
				}
			}

			//Save the values
			customPropertyBL.UpdatePropertyValues(customPropertyDataSet);
		}

		/// <summary>
		/// Fires whenever the user moves from one custom property to another
		/// </summary>
		protected void grdEditPropertyValues_ddlCustomPropertyFilter_SelectedIndexChanged(object source, System.EventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "grdEditPropertyValues_ddlCustomPropertyFilter_SelectedIndexChanged");

			//We need to get the dropdownlist selected values in order to reselect them after the update operation
			ServerControls.DropDownListEx ddlArtifactTypeFilter = (ServerControls.DropDownListEx)((DataGridItem)(grdEditPropertyValues.Controls[0].Controls[0])).Cells[0].FindControl("ddlArtifactTypeFilter");
			ServerControls.DropDownListEx ddlCustomPropertyFilter = (ServerControls.DropDownListEx)((DataGridItem)(grdEditPropertyValues.Controls[0].Controls[0])).Cells[0].FindControl("ddlCustomPropertyFilter");
			int selectedArtifactType = ddlArtifactTypeFilter.SelectedIndex;
			int selectedCustomProperty = ddlCustomPropertyFilter.SelectedIndex;

			//Reload the data using the selected filter values
			LoadProjectPropertyValues();

			//Now reassign the values selected for the dropdown-lists
			ddlArtifactTypeFilter = (ServerControls.DropDownListEx)((DataGridItem)(grdEditPropertyValues.Controls[0].Controls[0])).Cells[0].FindControl("ddlArtifactTypeFilter");
			ddlArtifactTypeFilter.SelectedIndex = selectedArtifactType;
			ddlCustomPropertyFilter = (ServerControls.DropDownListEx)((DataGridItem)(grdEditPropertyValues.Controls[0].Controls[0])).Cells[0].FindControl("ddlCustomPropertyFilter");
			ddlCustomPropertyFilter.SelectedIndex = selectedCustomProperty;

            Logger.LogExitingEvent(CLASS_NAME + "grdEditPropertyValues_ddlCustomPropertyFilter_SelectedIndexChanged");
            Logger.Flush();
		}

		/// <summary>
		/// Fires whenever the user moves from one artifact type to another
		/// </summary>
		protected void grdEditPropertyValues_ddlArtifactTypeFilter_SelectedIndexChanged(object source, System.EventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "grdEditPropertyValues_ddlArtifactTypeFilter_SelectedIndexChanged");

			//We need to get the dropdownlist selected values in order to reselect them after the update operation
			ServerControls.DropDownListEx ddlArtifactTypeFilter = (ServerControls.DropDownListEx)((DataGridItem)(grdEditPropertyValues.Controls[0].Controls[0])).Cells[0].FindControl("ddlArtifactTypeFilter");
			int selectedArtifactType = ddlArtifactTypeFilter.SelectedIndex;
			//Reload the data using the selected filter values
			LoadProjectPropertyValues();

			//Now reassign the values selected for the dropdown-lists
			ddlArtifactTypeFilter = (ServerControls.DropDownListEx)((DataGridItem)(grdEditPropertyValues.Controls[0].Controls[0])).Cells[0].FindControl("ddlArtifactTypeFilter");
			ddlArtifactTypeFilter.SelectedIndex = selectedArtifactType;

            Logger.LogExitingEvent(CLASS_NAME + "grdEditPropertyValues_ddlArtifactTypeFilter_SelectedIndexChanged");
            Logger.Flush();
		}

		/// <summary>
		/// Called whenever the user updates the custom property definitions
		/// </summary>
		private void btnCustomPropertiesUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnCustomPropertiesUpdate_Click");

			try
			{
				//Load the global variables
				projectId = (int)Session["projectId"];
				projectName = (string) Session[SESSION_PROJECT_NAME];

				//We need to get the dropdownlist selected values in order to reselect them after the update operation
				ServerControls.DropDownListEx ddlArtifactTypeFilter = (ServerControls.DropDownListEx)((DataGridItem)(grdEditCustomProperties.Controls[0].Controls[0])).Cells[0].FindControl("ddlArtifactTypeFilter");
				int selectedArtifactType = ddlArtifactTypeFilter.SelectedIndex;

				//Get the filter values selected
				ArtifactType artifactTypeId = (ArtifactType)Int32.Parse(ddlArtifactTypeFilter.SelectedValue);

				//We have to do this so that we can get the identity row
				CustomProperty customPropertyBL = new CustomProperty();
				customPropertyDataSet = customPropertyBL.RetrieveProjectCustomProperties(projectId, artifactTypeId, false);

				//Iterate through the various rows and update their alias
				for (int i = 0; i < grdEditCustomProperties.Items.Count; i++)
				{
					if (grdEditCustomProperties.Items[i].ItemType == System.Web.UI.WebControls.ListItemType.Item || grdEditCustomProperties.Items[i].ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem)
					{
						//Get the various web-controls on this page
						ServerControls.TextBoxEx txtAlias = (ServerControls.TextBoxEx)grdEditCustomProperties.Items[i].Cells[2].Controls[1];

						//Get the DataSetValue
						int customPropertyId = Int32.Parse(txtAlias.MetaData);
						string alias = txtAlias.Text.Trim();

						//Now locate the row based on composite primary key
						CustomPropertyData.ProjectCustomPropertyRow projectCustomPropertyRow = customPropertyDataSet.ProjectCustomProperty.FindByCustomPropertyIdProjectIdArtifactTypeId(customPropertyId, projectId, (int)artifactTypeId);

						//See if we have a new name, create a new row, otherwise update or delete existing ones
						if (alias == "")
						{
							//We need to delete the row
							if (projectCustomPropertyRow != null)
							{
								projectCustomPropertyRow.Delete();
							}
						}
						else
						{
							//We need to create a new row or modify existing row
							if (projectCustomPropertyRow == null)
							{
								//Create the new row and insert
								projectCustomPropertyRow = customPropertyDataSet.ProjectCustomProperty.NewProjectCustomPropertyRow();
								projectCustomPropertyRow.CustomPropertyId = customPropertyId;
								projectCustomPropertyRow.ArtifactTypeId = (int)artifactTypeId;
								projectCustomPropertyRow.ProjectId = projectId;
								projectCustomPropertyRow.Alias = alias;
								customPropertyDataSet.ProjectCustomProperty.AddProjectCustomPropertyRow(projectCustomPropertyRow);
							}
							else
							{
								//Modify the underlying row
								if (projectCustomPropertyRow.Alias != alias)
								{
									projectCustomPropertyRow.Alias = alias;
								}
							}
						}
					}
				}

				//Save the values
				customPropertyBL.SaveProjectProperties(customPropertyDataSet);

				//Now we need to requery and update everything
				LoadProjectCustomProperties();

				//Now reassign the values selected for the dropdown lists
				ddlArtifactTypeFilter = (ServerControls.DropDownListEx)((DataGridItem)(grdEditCustomProperties.Controls[0].Controls[0])).Cells[0].FindControl("ddlArtifactTypeFilter");
				ddlArtifactTypeFilter.SelectedIndex = selectedArtifactType;

				if (artifactTypeId == ArtifactType.Incident)
				{
					lblMessage.Text = "Custom Properties Updated. Any new custom properties need to be setup in the workflow so that they are editable.";
				}
				else
				{
					lblMessage.Text = "Custom Properties Updated";
				}
			}
			catch (Exception exception)
			{
				Logger.LogErrorEvent(CLASS_NAME + "btnCustomPropertiesUpdate_Click", exception);

                Logger.Flush();

				//Rethrow for the base exception handler
				throw exception;
			}

            Logger.LogExitingEvent(CLASS_NAME + "btnCustomPropertiesUpdate_Click");
            Logger.Flush();
		}

		/// <summary>
		/// Fires whenever the user moves from one artifact type to another
		/// </summary>
		private void grdEditCustomProperties_ddlArtifactTypeFilter_SelectedIndexChanged(object source, System.EventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "grdEditCustomProperties_ddlArtifactTypeFilter_SelectedIndexChanged");

			//We need to get the dropdownlist selected values in order to reselect them after the update operation
			ServerControls.DropDownListEx ddlArtifactTypeFilter = (ServerControls.DropDownListEx)((DataGridItem)(grdEditCustomProperties.Controls[0].Controls[0])).Cells[0].FindControl("ddlArtifactTypeFilter");
			int selectedArtifactType = ddlArtifactTypeFilter.SelectedIndex;
			//Reload the data using the selected filter values
			LoadProjectCustomProperties();

			//Now reassign the values selected for the dropdown-lists
			ddlArtifactTypeFilter = (ServerControls.DropDownListEx)((DataGridItem)(grdEditCustomProperties.Controls[0].Controls[0])).Cells[0].FindControl("ddlArtifactTypeFilter");
			ddlArtifactTypeFilter.SelectedIndex = selectedArtifactType;

            Logger.LogExitingEvent(CLASS_NAME + "grdEditCustomProperties_ddlArtifactTypeFilter_SelectedIndexChanged");
            Logger.Flush();
		}
		#endregion

        #region  LDAP Configuration
		private void btnLdapUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnLdapUpdate_Click");

			if (!IsValid)
			{
				return;
			}

			LdapClient client = new LdapClient();
			client.LdapHost = this.txtLdapHost.Text;
			client.LdapBaseDn = this.txtLdapBaseDn.Text;
			client.LdapBindDn = this.txtLdapBindDn.Text;
			client.LdapBindPassword = this.txtLdapBindPassword.Text;
			client.LdapLogin = this.txtLdapLogin.Text;
			client.LdapFirstName = this.txtLdapFirstName.Text;
			client.LdapLastName = this.txtLdapLastName.Text;
			client.LdapMiddleInitial = this.txtLdapMiddleInitial.Text;
			client.LdapEmailAddress = this.txtLdapEmailAddress.Text;

			if (this.txtLdapSampleUser.Text.Trim() == "")
			{
				lblMessage.Text = "Settings saved without testing sample user.";
			}
			else
			{
				//Try to authenticate against the LDAP
				bool success = client.Authenticate(this.txtLdapSampleUser.Text, this.txtLdapSamplePassword.Text);
				if (success == true)
				{
					lblMessage.Text = "Successfully authenticated sample user against LDAP server. Settings Saved.";
				}
				else
				{
					lblMessage.Text = "WARNING: Failed to authenticate against LDAP server, please check configuration and try again. Settings have not been saved.";
					return;
				}
			}

			client.SaveSettings();
			LoadLdapConfiguration();

            Logger.LogExitingEvent(CLASS_NAME + "btnLdapUpdate_Click");
            Logger.Flush();
		}
		#endregion

        #region  License Management
		private void btnLicenseUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnLicenseUpdate_Click");

			//See if the form is valid and/or handle the validation server-side
			if (!IsValid)
			{
				return;
			}

			//Get the form values
			string organization = this.txtLicenseOrganization.Text;
			string licenseKey = this.txtLicenseKey.Text;
            string productName = this.ddlLicenseProduct.SelectedItem.Text;

            //We need to make sure the license key, product-name and organization name are valid together
            License.Validate(productName, organization, licenseKey);

            if (License.LicenseType == LicenseTypeEnum.Unlicensed)
            {
                lblMessage.Text = "The product name, license key and/or organization name are not valid.&nbsp;<br />&nbsp;Check that you have entered the same license key AND organization name as that listed on the 'My Licenses' section of the Branonor customer home-page.";                
            }
            //For trial licenses we need to make sure they haven't expired
            else if (License.LicenseType == LicenseTypeEnum.Trial && License.Expiration < DateTime.Now)
            {
                lblMessage.Text = "The demonstration license key entered has expired.&nbsp;<br>&nbsp;Please contact Branonor Customer Services to get a new one.";
            }
            else
            {
                Configuration.SetOrganizationSetting(organization);
                Configuration.SetLicenseKeySetting(licenseKey);
                Configuration.SetProductType(productName);

                LoadLicenseDetails();
            }

            Logger.LogExitingEvent(CLASS_NAME + "btnLicenseUpdate_Click");
            Logger.Flush();
		}
		#endregion

        #region Project Notifications
		private void rptNotificationArtifactType_ItemDataBound(object sender, RepeaterItemEventArgs e)
		{
			//Get the current artifact-type
			ArtifactType artifactType = (ArtifactType)((DataRowView)(e.Item.DataItem))["ArtifactTypeId"];

			//Get the settigns for both the users and roles
			Project projectBL = new Project();
			ProjectData projectDataSet = projectBL.RetrieveProjectArtifactNotifySettings(projectId, artifactType);

			//Iterate through the options
			for (int i = 0; i < projectDataSet.ProjectArtifactNotify.Count; i++)
			{
				//Creator Notification
				if (projectDataSet.ProjectArtifactNotify[i].ProjectArtifactNotifyTypeId == (int)ArtifactNotifyOption.Creator)
				{
					ServerControls.DropDownListEx ddlNotifyCreatorYn = (ServerControls.DropDownListEx)e.Item.FindControl("ddlNotifyCreatorYn");
					ddlNotifyCreatorYn.SelectedValue = "Y";
				}

				//Owner Notification
				if (projectDataSet.ProjectArtifactNotify[i].ProjectArtifactNotifyTypeId == (int)ArtifactNotifyOption.ArtifactOwner)
				{
					ServerControls.DropDownListEx ddlNotifyOwnerYn = (ServerControls.DropDownListEx)e.Item.FindControl("ddlNotifyOwnerYn");
					ddlNotifyOwnerYn.SelectedValue = "Y";
				}
			}

			//Now do the same thing for the Project Roles
			projectDataSet = projectBL.RetrieveProjectRoleArtifactNotifySettings(projectId, artifactType);
			DataGrid grdNotifyRoles = (DataGrid)e.Item.FindControl("grdNotifyRoles");
			for (int i = 0; i < grdNotifyRoles.Items.Count; i++)
			{
				ServerControls.CheckBoxEx chkNotifyRole = (ServerControls.CheckBoxEx)grdNotifyRoles.Items[i].Cells[1].FindControl("chkNotifyRole");
				int projectRoleId = Int32.Parse(chkNotifyRole.MetaData);
				ProjectData.ProjectRoleArtifactNotifyRow projectRoleArtifactNotifyRow = projectDataSet.ProjectRoleArtifactNotify.FindByProjectIdArtifactTypeIdProjectRoleId(projectId, (int)artifactType, projectRoleId);
				if (projectRoleArtifactNotifyRow != null)
				{
					chkNotifyRole.Checked = true;
				}
			}
		}

		private void btnUpdateNotifications_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnUpdateNotifications_Click");

			//Need to load in the project Id
			projectId = (int)Session["projectId"];

			//Get the settigns for both the users and roles
			Project projectBL = new Project();

			for (int i = 0; i < rptNotificationArtifactType.Items.Count; i++)
			{
				#region Get the dropdownlist settings and save
				ServerControls.DropDownListEx ddlNotifyCreatorYn = (ServerControls.DropDownListEx)rptNotificationArtifactType.Items[i].FindControl("ddlNotifyCreatorYn");
				ServerControls.DropDownListEx ddlNotifyOwnerYn = (ServerControls.DropDownListEx)rptNotificationArtifactType.Items[i].FindControl("ddlNotifyOwnerYn");
				ArtifactType artifactType = (ArtifactType)Int32.Parse(ddlNotifyCreatorYn.MetaData);

				//Get the user settings
				ProjectData projectDataSet = projectBL.RetrieveProjectArtifactNotifySettings(projectId, artifactType);
				ProjectData projectRoleDataSet = projectBL.RetrieveProjectRoleArtifactNotifySettings(projectId, artifactType);

				//Now get the rows
				ProjectData.ProjectArtifactNotifyRow projectArtifactNotifyRow = projectDataSet.ProjectArtifactNotify.FindByProjectIdArtifactTypeIdProjectArtifactNotifyTypeId(projectId, (int)artifactType, (int)ArtifactNotifyOption.Creator);

				//Creator Notification
				if (ddlNotifyCreatorYn.SelectedValue == "Y" && projectArtifactNotifyRow == null)
				{
					projectDataSet.ProjectArtifactNotify.AddProjectArtifactNotifyRow(projectId, (int)artifactType, (int)ArtifactNotifyOption.Creator, "");
				}
				else if (ddlNotifyCreatorYn.SelectedValue != "Y" && projectArtifactNotifyRow != null)
				{
					projectArtifactNotifyRow.Delete();
				}

				//Owner Notification
				projectArtifactNotifyRow = projectDataSet.ProjectArtifactNotify.FindByProjectIdArtifactTypeIdProjectArtifactNotifyTypeId(projectId, (int)artifactType, (int)ArtifactNotifyOption.ArtifactOwner);
				if (ddlNotifyOwnerYn.SelectedValue == "Y" && projectArtifactNotifyRow == null)
				{
					projectDataSet.ProjectArtifactNotify.AddProjectArtifactNotifyRow(projectId, (int)artifactType, (int)ArtifactNotifyOption.ArtifactOwner, "");
				}
				else if (ddlNotifyOwnerYn.SelectedValue != "Y" && projectArtifactNotifyRow != null)
				{
					projectArtifactNotifyRow.Delete();
				}
				#endregion

				#region Now save the project-role notification settings

				DataGrid grdNotifyRoles = (DataGrid)rptNotificationArtifactType.Items[i].FindControl("grdNotifyRoles");
				for (int j = 0; j < grdNotifyRoles.Items.Count; j++)
				{
					ServerControls.CheckBoxEx chkNotifyRole = (ServerControls.CheckBoxEx)grdNotifyRoles.Items[j].Cells[1].FindControl("chkNotifyRole");
					int projectRoleId = Int32.Parse(chkNotifyRole.MetaData);
					ProjectData.ProjectRoleArtifactNotifyRow projectRoleArtifactNotifyRow = projectRoleDataSet.ProjectRoleArtifactNotify.FindByProjectIdArtifactTypeIdProjectRoleId(projectId, (int)artifactType, projectRoleId);
					if (chkNotifyRole.Checked)
					{
						//Need to add row if non existent
						if (projectRoleArtifactNotifyRow == null)
						{
							projectRoleDataSet.ProjectRoleArtifactNotify.AddProjectRoleArtifactNotifyRow(projectId, (int)artifactType, projectRoleId, "");
						}
					}
					else
					{
						//Need to delete the row if it exists
						if (projectRoleArtifactNotifyRow != null)
						{
							projectRoleArtifactNotifyRow.Delete();
						}
					}
				}
				#endregion

				//Save the updates to the dataset
				projectBL.SaveProjectArtifactNotifySettings(projectDataSet);
				projectBL.SaveProjectRoleArtifactNotifySettings(projectRoleDataSet);
			}

			//Get the flag lookup so the artifact names are correct
			flagList = projectBL.RetrieveFlagLookup();

			//Refresh the screen
			LoadProjectNotificationSettings();

            Logger.LogExitingEvent(CLASS_NAME + "btnUpdateNotifications_Click");
            Logger.Flush();
		}
		#endregion

		//Various Methods
		#region LDAP Configuration
		protected void LoadLdapConfiguration()
		{
			this.pnlLdapConfiguration.Visible = true;

			LdapClient client = new LdapClient();
			client.LoadSettings();

			this.txtLdapHost.Text = client.LdapHost;
			this.txtLdapBaseDn.Text = client.LdapBaseDn;
			this.txtLdapBindDn.Text = client.LdapBindDn;
			this.txtLdapBindPassword.Text = client.LdapBindPassword;
			this.txtLdapLogin.Text = client.LdapLogin;
			this.txtLdapFirstName.Text = client.LdapFirstName;
			this.txtLdapLastName.Text = client.LdapLastName;
			this.txtLdapMiddleInitial.Text = client.LdapMiddleInitial;
			this.txtLdapEmailAddress.Text = client.LdapEmailAddress;
		}
		#endregion

        #region Active Sessions
		protected void LoadActiveSessions()
		{
			this.pnlActiveSessions.Visible = true;
			this.grdActiveSessions.DataSource = GetActiveUsers().User;
			this.grdActiveSessions.DataBind();
		}
        #endregion

        #region Data Sync Page
		protected void LoadDataSynchronization()
		{
			this.pnlDataSynchronization.Visible = true;

			//Call the BL to get the last-run data
			DataMapping dataMappingBL = new DataMapping();
			DataSet dataSet = dataMappingBL.RetrieveLastRunInfo();

			//Bind the results to the data-grid
			this.grdDataSynchronization.DataSource = dataSet;
			this.grdDataSynchronization.DataBind();
		}
        #endregion

        #region  Email Configuration
		protected void LoadEmailSettings()
		{
			this.pnlEmailSettings.Visible = true;
			this.pnlEmailSettings.DataBind();

			//Load the settings
			txtEmailWebServerUrl.Text = Configuration.GetWebServerUrlSetting();
			txtEmailHostName.Text = Configuration.GetMailServerSetting();
			txtEmailPortNumber.Text = Configuration.GetMailServerPortSetting();
			txtEmailUserName.Text = Configuration.GetSmtpUserSetting();
			txtEmailPassword.Text = Configuration.GetSmtpPasswordSetting();
		}

		private void btnEmailUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnEmailUpdate_Click");

			//See if the form is valid and/or handle the validation server-side
			if (!this.Page.IsValid)
			{
				return;
			}

			//Save the settings
			Configuration.SetWebServerUrlSetting(txtEmailWebServerUrl.Text);
			Configuration.SetMailServerSetting(txtEmailHostName.Text);
			Configuration.SetMailServerPortSetting(txtEmailPortNumber.Text);
			Configuration.SetSmtpUserSetting(txtEmailUserName.Text);
			Configuration.SetSmtpPasswordSetting(txtEmailPassword.Text);

			lblMessage.Text = "Email Settings Saved.";

            Logger.LogExitingEvent(CLASS_NAME + "btnEmailUpdate_Click");
            Logger.Flush();
		}
        #endregion

        #region General Configuration
		protected void LoadGeneralSettings()
		{
			this.pnlGeneralSettings.Visible = true;
			this.ddlGeneralRichTextArtifactDesc.DataBind();
            this.ddlGeneralRichTextTestSteps.DataBind();

			//Load the settings
			txtGeneralAttachmentsFolder.Text = Configuration.GetAttachmentFolderSetting();
			ddlGeneralRichTextArtifactDesc.SelectedValue = Configuration.GetRichTextArtifactDesc();
            ddlGeneralRichTextTestSteps.SelectedValue = Configuration.GetRichTextTestSteps();
		}

		private void btnGeneralUpdate_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "btnGeneralUpdate_Click");

			//See if the form is valid and/or handle the validation server-side
			if (!this.Page.IsValid)
			{
				return;
			}

			//Save the settings
			Configuration.SetAttachmentFolderSetting(txtGeneralAttachmentsFolder.Text);
			Configuration.SetRichTextArtifactDesc(ddlGeneralRichTextArtifactDesc.SelectedValue);
			Configuration.SetRichTextTestSteps(ddlGeneralRichTextTestSteps.SelectedValue);

			lblMessage.Text = "General Settings Saved.";

            Logger.LogExitingEvent(CLASS_NAME + "btnGeneralUpdate_Click");
            Logger.Flush();
		}
		#endregion

        #region  License Details Section
		protected void LoadLicenseDetails()
		{
			this.pnlLicenseDetails.Visible = true;

			//First load the current license key(s) from the configuration
			License.Load();
			txtLicenseOrganization.Text = License.Organization;
			txtLicenseKey.Text = License.LicenseKey;

            //Set the dropdown-list to the licensed product
            try
            {
                ddlLicenseProduct.SelectedValue = ((int)License.LicenseProductName).ToString();
            }
            catch (Exception)
            {
            }

            //Expiration
            lblLicenseExpiration.Text = "n/a";

            //Set the license type
            if (License.LicenseType == LicenseTypeEnum.Unlicensed)
            {
                lblLicenseType.Text = "Unlicensed Version | Do Not Use";
            }
            if (License.LicenseType == LicenseTypeEnum.Concurrent)
            {
                lblLicenseType.Text = License.Number.ToString() + "-Users Concurrent";

            }
            if (License.LicenseType == LicenseTypeEnum.Enterprise)
            {
                lblLicenseType.Text = "Enterprise License";
            }
            if (License.LicenseType == LicenseTypeEnum.Trial)
            {
                lblLicenseType.Text = "Evaluation License";
                lblLicenseExpiration.Text = String.Format(FORMAT_DATE, License.Expiration);
            }
            lblLicenseVersion.Text = License.Version;
            lblConcurrentUsers.Text = ConcurrentUsersCount().ToString();

            this.lnkActiveSessions.DataBind();
        }
		#endregion

		#region Incident Statuses Edit
		/// <summary>
		/// Loads the various data grids and controls with data on project notification settings
		/// </summary>
		protected void LoadProjectNotificationSettings()
		{
            Logger.LogEnteringEvent(CLASS_NAME + "LoadProjectCustomProperties");

			//Load the global variables
			projectId = (int)Session["projectId"];
			projectName = (string) Session[SESSION_PROJECT_NAME];

			//Load any additional lookups
			Project projectBL = new Project();
			projectRoleDataSet = projectBL.RetrieveProjectRoles(true);

			//Now get the Artifact-Types
			DataSet artifactTypeDataSet = projectBL.RetrieveArtifactTypes();

            //Filter out only those artifacts that can send notifications
            artifactTypeDataSet.Tables["ArtifactType"].DefaultView.RowFilter = "NotifyYn = 'Y'";

			rptNotificationArtifactType.DataSource = artifactTypeDataSet.Tables["ArtifactType"].DefaultView;
			rptNotificationArtifactType.DataBind();

			//Project Name
			lblNotificationsProjectName.Text = projectName;

            Logger.LogExitingEvent(CLASS_NAME + "LoadProjectCustomProperties");
            Logger.Flush();
		}

		/// <summary>
		/// Loads the various data grids and controls with data on project-custom properties
		/// </summary>
		protected void LoadProjectCustomProperties()
		{
            Logger.LogEnteringEvent(CLASS_NAME + "LoadProjectCustomProperties");

			//Load the global variables
			projectId = (int)Session["projectId"];
			projectName = (string) Session[SESSION_PROJECT_NAME];

			//Set the artifact type to requirements unless the dropdownlist is set
			ArtifactType artifactTypeId = ArtifactType.Requirement;

			if (IsPostBack == true)
			{
				//We need to get the dropdownlist selected values in order to reselect them after the update operation
				ServerControls.DropDownListEx ddlArtifactTypeFilter = (ServerControls.DropDownListEx)((DataGridItem)(grdEditCustomProperties.Controls[0].Controls[0])).Cells[0].FindControl("ddlArtifactTypeFilter");
				//Get the filter values selected
				if (ddlArtifactTypeFilter.SelectedValue != "")
				{
					artifactTypeId = (ArtifactType)Int32.Parse(ddlArtifactTypeFilter.SelectedValue);
				}
			}

			//Load the custom properties
			CustomProperty customPropertyBL = new CustomProperty();
			customPropertyDataSet = customPropertyBL.RetrieveProjectCustomProperties(projectId, artifactTypeId, true);

			//Now get the artifact type lookup
			artifactTypeDataSet = customPropertyBL.RetrieveArtifactTypes();

			//Bind the edit custom properties controls
			pnlEditCustomProperties.DataBind();

			//Project Name
			lblCustomPropertiesProjectName.Text = projectName;

            Logger.LogExitingEvent(CLASS_NAME + "LoadProjectCustomProperties");
            Logger.Flush();
		}

		/// <summary>
		/// Loads the various data grids and controls with data on project-incidents
		/// </summary>
		protected void LoadIncidentTypes()
		{
            Logger.LogEnteringEvent(CLASS_NAME + "LoadIncidentTypes");

			Incident incidentBL = new Incident();
			Workflow workflowBL = new Workflow();

			//Load the global variables
			projectId = (int)Session["projectId"];
			projectName = (string) Session[SESSION_PROJECT_NAME];

			//Get the incident flag lookup
			flagList = incidentBL.RetrieveFlagLookup();

			//Load the incident-types
			incidentTypeDataSet = incidentBL.RetrieveIncidentTypes(projectId, false);

			//Get the workflow lookup
			workflowDataSet = workflowBL.Retrieve(projectId, true);

			//Bind the edit incident types controls
			pnlEditIncidentTypes.DataBind();

			//Project Name
			lblIncidentTypesProjectName.Text = projectName;

            Logger.LogExitingEvent(CLASS_NAME + "LoadIncidentTypes");
			Logger.Flush();
		}

		/// <summary>
		/// Loads the various data grids and controls with data on project-incidents
		/// </summary>
		protected void LoadIncidentPriorities()
		{
            Logger.LogEnteringEvent(CLASS_NAME + "LoadIncidentPriorities");

			Incident incidentBL = new Incident();

			//Load the global variables
			projectId = (int)Session["projectId"];
			projectName = (string) Session[SESSION_PROJECT_NAME];

			//Get the incident flag lookup
			flagList = incidentBL.RetrieveFlagLookup();

			//Load the incident-priorities
			incidentPriorityDataSet = incidentBL.RetrieveIncidentPriorities(projectId, false);

			//Bind the edit incident priorities controls
			pnlEditIncidentPriorities.DataBind();

			//Project Name
			lblIncidentPrioritiesProjectName.Text = projectName;

            Logger.LogExitingEvent(CLASS_NAME + "LoadIncidentPriorities");
			Logger.Flush();
		}

		/// <summary>
		/// Loads the various data grids and controls with data on project-incidents
		/// </summary>
		protected void LoadIncidentSeverities()
		{
            Logger.LogEnteringEvent(CLASS_NAME + "LoadIncidentSeverities");

			Incident incidentBL = new Incident();

			//Load the global variables
			projectId = (int)Session["projectId"];
			projectName = (string)Session[SESSION_PROJECT_NAME];

			//Get the incident flag lookup
			flagList = incidentBL.RetrieveFlagLookup();

			//Load the incident-severities
			incidentSeverityDataSet = incidentBL.RetrieveIncidentSeverities(projectId, false);

			//Bind the edit controls
			pnlEditIncidentSeverities.DataBind();

			//Project Name
			lblIncidentSeveritiesProjectName.Text = projectName;

            Logger.LogExitingEvent(CLASS_NAME + "LoadIncidentSeverities");
			Logger.Flush();
		}

		/// <summary>
		/// Loads the various data grids and controls with data on project-incidents
		/// </summary>
		protected void LoadIncidentWorkflows()
		{
            Logger.LogEnteringEvent(CLASS_NAME + "LoadIncidentWorkflows");

			Workflow workflowBL = new Workflow();

			//Load the global variables
			projectId = (int)Session["projectId"];
			projectName = (string) Session[SESSION_PROJECT_NAME];

			//Get the incident flag lookup
			flagList = workflowBL.RetrieveFlagLookup();

			//Load the workflows
			workflowDataSet = workflowBL.Retrieve(projectId, false);

			//Bind the edit workflows controls
			pnlEditWorkflows.DataBind();

			//Project Name
			lblWorkflowsProjectName.Text = projectName;

            Logger.LogExitingEvent(CLASS_NAME + "LoadIncidentWorkflows");
			Logger.Flush();
		}

		/// <summary>
		/// Loads the various data grids and controls with data on project-incidents
		/// </summary>
		protected void LoadIncidentStatuses()
		{
            Logger.LogEnteringEvent(CLASS_NAME + "LoadIncidentStatuses");

			Incident incidentBL = new Incident();

			//Load the global variables
			projectId = (int)Session["projectId"];
			projectName = (string) Session[SESSION_PROJECT_NAME];

			//Get the incident flag lookup
			flagList = incidentBL.RetrieveFlagLookup();

			//Load the incident-statuses
			incidentStatusDataSet = incidentBL.RetrieveIncidentStatuses(projectId, false);

			//Bind the edit controls
			pnlEditIncidentStatuses.DataBind();

			//Project Name
			lblIncidentStatusesProjectName.Text = projectName;

            Logger.LogExitingEvent(CLASS_NAME + "LoadIncidentStatuses");
			Logger.Flush();
		}

		/// <summary>
		/// Loads the various data grids and controls with data for editing custom property values
		/// </summary>
		protected void LoadProjectPropertyValues()
		{
            Logger.LogEnteringEvent(CLASS_NAME + "LoadProjectPropertyValues");

			//Set the members
			CustomProperty customPropertyBL = new CustomProperty();

			//Load the global variables
			projectId = (int)Session["projectId"];
			projectName = (string) Session[SESSION_PROJECT_NAME];

			//Get the art-fact flag lookup
			flagList = customPropertyBL.RetrieveFlagLookup();

			//Get the filter values selected
			ArtifactType artifactTypeId = ArtifactType.None;
			int propertyNumber = -1;

			//If we don't have a post-back set them to the first blank entry
			if (IsPostBack == true)
			{
				//We need to get the dropdownlist selected values in order to reselect them after the update operation
				ServerControls.DropDownListEx ddlArtifactTypeFilter = (ServerControls.DropDownListEx)((DataGridItem)(grdEditPropertyValues.Controls[0].Controls[0])).Cells[0].FindControl("ddlArtifactTypeFilter");
				ServerControls.DropDownListEx ddlCustomPropertyFilter = (ServerControls.DropDownListEx)((DataGridItem)(grdEditPropertyValues.Controls[0].Controls[0])).Cells[0].FindControl("ddlCustomPropertyFilter");

				//Get the filter values selected
				if (ddlArtifactTypeFilter.SelectedValue != "")
				{
					artifactTypeId = (ArtifactType)Int32.Parse(ddlArtifactTypeFilter.SelectedValue);
				}
				if (ddlCustomPropertyFilter.SelectedValue != "")
				{
					propertyNumber = Int32.Parse(ddlCustomPropertyFilter.SelectedValue);
				}
			}

			//Load the custom property values
			customPropertyDataSet = customPropertyBL.RetrieveValuesByCustomPropertyId(projectId, propertyNumber, artifactTypeId);

			//Now add in some additional columns
			customPropertyDataSet.ProjectCustomProperty.Columns.Add("DisplayName", typeof(string), "CustomPropertyName + ' (' + Alias + ')'");

			//Get the artifact type lookup
			artifactTypeDataSet = customPropertyBL.RetrieveArtifactTypes();

			//Bind the edit controls
			pnlEditPropertyLists.DataBind();

			//Project Name
			lblCustomValuesProjectName.Text = projectName;

            Logger.LogExitingEvent(CLASS_NAME + "LoadProjectPropertyValues");
			Logger.Flush();
		}
		#endregion

		#region Role Manage
		/// <summary>
		/// Loads the various data grids and controls with data
		/// </summary>
		protected void LoadRoleManagementData()
		{
            Logger.LogEnteringEvent(CLASS_NAME + "LoadRoleManagementData");

			//Load the project roles
			Project projectBL = new Project();
			projectRoleDataSet = projectBL.RetrieveProjectRoles(false);

			//Bind the datagrid
			grdProjectRolesList.DataBind();

            Logger.LogExitingEvent(CLASS_NAME + "LoadRoleManagementData");
			Logger.Flush();
		}
		#endregion

		#region Membership Manage
		/// <summary>
		/// Loads the various data grids and controls with data
		/// </summary>
		protected void LoadProjectMembership()
		{
            Logger.LogEnteringEvent(CLASS_NAME + "LoadProjectMembership");

			Project projectBL = new Project();
			User userBL = new User();

			//Load the project roles
			projectRoleDataSet = projectBL.RetrieveProjectRoles(true);
			userLookupDataSet = userBL.RetrieveActiveLookup();

			//Load the project details
			projectId = (int)Session["projectId"];
			projectName = (string) Session[SESSION_PROJECT_NAME];
			projectUserDataSet = projectBL.RetrieveUserMembershipById(projectId);

			//Bind the datagrid
			pnlProjectMembership.DataBind();

			//Show the project name
			lblMembershipProjectName.Text = projectName;

            Logger.LogExitingEvent(CLASS_NAME + "LoadProjectMembership");
			Logger.Flush();
		}
		#endregion

        #region Project Management
		/// <summary>
		/// Loads the various data grids and controls with data
		/// </summary>
		protected void LoadProjectManagementData()
		{
            Logger.LogEnteringEvent(CLASS_NAME + "LoadProjectManagementData");

			string filterField;
			Hashtable filters = ProjectListFilter;

			Project projectBL = new Project();

			//See if the user is an admin - or just a user with PM associations
			if ((bool)Session[SESSION_USER_IS_ADMIN])
			{
				projectListDataSet = projectBL.Retrieve(filters, -1);
			}
			else
			{
				projectListDataSet = projectBL.Retrieve(filters, (int)Session["userId"]);
			}
			flagList = projectBL.RetrieveFlagLookup();

			//Bind the data
			grdProjectManagement.DataBind();

			if (filters != null)
			{
				//Now that the data is bound, we need to plug in the filter properties as the default values
				//for the header row's textboxes
				for (int i = 0; i < grdProjectManagement.Columns.Count - 1; i++)
				{
					System.Web.UI.Control currentControl = ((DataGridItem)grdProjectManagement.Controls[0].Controls[2]).Cells[i].Controls[1];
					//If the control is type textbox, grab the value as a string
					if (currentControl.GetType() == typeof(ServerControls.TextBoxEx))
					{
						filterField = ((ServerControls.TextBoxEx)currentControl).MetaData;
						if (filters[filterField] != null)
						{
							((ServerControls.TextBoxEx)currentControl).Text = (string)filters[filterField];
						}
					}
					//Else, if the control is a dropdownlist, grab it's value as a string
					if (currentControl.GetType() == typeof(ServerControls.DropDownListEx))
					{
						filterField = ((ServerControls.DropDownListEx)currentControl).MetaData;
						if (filters[filterField] != null)
						{
							//Note that we have to do the IndexOf+1 operation because the dropdownlist also contains an empty entry
							//otherwise it will be off by one - flaglist is a sorted list and indexof returns the 0-based index
							((ServerControls.DropDownListEx)currentControl).SelectedIndex = flagList.IndexOfKey((string)filters[filterField])+1;
						}
					}
				}
			}

			//Now set the current item index
			if (Session["projectId"] != null)
			{
				grdProjectManagement.SelectedIndex = -1;
				for (int i = 0 ; i < projectListDataSet.Project.Count ; i++)
				{
					if ((int)Session["projectId"] == projectListDataSet.Project[i].ProjectId)
					{
						grdProjectManagement.SelectedIndex = i;
					}
				}
			}

            Logger.LogExitingEvent(CLASS_NAME + "LoadProjectManagementData");
			Logger.Flush();
		}
		#endregion

        #region User Management
		/// <summary>
		/// Loads the various data grids and controls with data
		/// </summary>
		protected void LoadUserManagementData()
		{
            Logger.LogEnteringEvent(CLASS_NAME + "LoadUserManagementData");

			string filterField;
			Hashtable filters = UserListFilter;

			User userBL = new User();
			userDataSet = userBL.Retrieve(filters);
			flagList = userBL.RetrieveFlagLookup();

			//Bind the data
			grdUserManagement.DataBind();

			if (filters != null)
			{
				//Now that the data is bound, we need to plug in the filter properties as the default values
				//for the header row's textboxes
				for (int i = 0; i < grdUserManagement.Columns.Count - 1; i++)
				{
					System.Web.UI.Control currentControl = ((DataGridItem)grdUserManagement.Controls[0].Controls[2]).Cells[i].Controls[1];
					//If the control is type textbox, grab the value as a string
					if (currentControl.GetType() == typeof(ServerControls.TextBoxEx))
					{
						filterField = ((ServerControls.TextBoxEx)currentControl).MetaData;
						if (filters[filterField] != null)
						{
							((ServerControls.TextBoxEx)currentControl).Text = (string)filters[filterField];
						}
					}
					//Else, if the control is a dropdownlist, grab it's value as a string
					if (currentControl.GetType() == typeof(ServerControls.DropDownListEx))
					{
						filterField = ((ServerControls.DropDownListEx)currentControl).MetaData;
						if (filters[filterField] != null)
						{
							//Note that we have to do the IndexOf+1 operation because the dropdownlist also contains an empty entry
							//otherwise it will be off by one - flaglist is a sorted list and indexof returns the 0-based index
							((ServerControls.DropDownListEx)currentControl).SelectedIndex = flagList.IndexOfKey((string)filters[filterField])+1;
						}
					}
				}
			}

            Logger.LogExitingEvent(CLASS_NAME + "LoadUserManagementData");
			Logger.Flush();
		}
		#endregion

        #region Kill User Sessions
		/// <summary>
		/// Kills all the sessions for a particular user, which will force them
		/// to logout.  Uses the ApplicationMapping tracking array to figure out which
		/// sessions to kill
		/// </summary>
		protected void KillUserSessions(int userId)
		{
			if (Application[APPLICATION_USER_SESSION_MAPPING] == null)
			{
				Application[APPLICATION_USER_SESSION_MAPPING] = new Hashtable();
			}
			Hashtable userSessionMap = (Hashtable)Application[APPLICATION_USER_SESSION_MAPPING];

			//Holds the items to remove
			ArrayList itemsToRemove = new ArrayList();


			//We need to find all sessions in the map which are from this user
			foreach (DictionaryEntry entry in userSessionMap)
			{
				if ((int)entry.Value == userId)
				{
					itemsToRemove.Add(entry.Key);
				}
			}

			//Now iterate through and remove the sessions
			for (int i = 0; i < itemsToRemove.Count; i++)
			{
				userSessionMap.Remove(itemsToRemove[i]);
			}
		}
		#endregion

        #region Data Synch
		/// <summary>
		/// Responds to when the Data-Synch is reset
		/// </summary>
		private void grdDataSynchronization_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "grdDataSynchronization_ItemCommand");

			if (e.CommandName == "ForceReSync")
			{
				//Make a BL call to reset the last-sync info
				string dataSyncSystemId = (string)e.CommandArgument;
				DataMapping dataMappingBL = new DataMapping();
				dataMappingBL.ResetLastRunInfo(dataSyncSystemId);
			}

			//Requery
			LoadDataSynchronization();

            Logger.LogExitingEvent(CLASS_NAME + "grdDataSynchronization_ItemCommand");
            Logger.Flush();
		}
		#endregion

        #region Active Session Management
		/// <summary>
		/// Called whenever the user performs an action on the active sessions datagrid
		/// </summary>
		private void grdActiveSessions_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
            Logger.LogEnteringEvent(CLASS_NAME + "grdActiveSessions_ItemCommand");

			//Kill all the user sessions for the particular user
			//We pass this back in the command argument
			int userId = Int32.Parse((string)e.CommandArgument);

			//Call our internal method to kill the user sessions
			KillUserSessions(userId);

			//Reload the page
			LoadActiveSessions();

            Logger.LogExitingEvent(CLASS_NAME + "grdActiveSessions_ItemCommand");
            Logger.Flush();
		}
		#endregion

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.projectRoleDataSet = new ProjectData();
			this.userLookupDataSet = new System.Data.DataSet();
			((System.ComponentModel.ISupportInitialize)(this.projectRoleDataSet)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.userLookupDataSet)).BeginInit();
			this.projectRoleDataSet.DataSetName = "ProjectRoleDataSet";
			this.projectRoleDataSet.Locale = new System.Globalization.CultureInfo("en-US");
			this.userLookupDataSet.DataSetName = "UserDataSet";
			this.userLookupDataSet.Locale = new System.Globalization.CultureInfo("en-US");
			((System.ComponentModel.ISupportInitialize)(this.projectRoleDataSet)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.userLookupDataSet)).EndInit();
		}
		#endregion
    }
}
