using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using static Branonor.ElsaLix.Common.UrlRoots;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.ServerControls;
using Branonor.ElsaLix.Web.Classes;
using Branonor.ElsaLix.Web.Attributes;

namespace Branonor.ElsaLix.Web
{
	[HeaderSettings(UserControls.GlobalNavigation.NavigationHighlightedLink.PlanningBoard, "SiteMap_PlanningBoard", "Planning-Board")]
	public partial class PlanningBoard : PageLayout
	{
		private const string CLASS_NAME = "Branonor.ElsaLix.Web.PlanningBoard::";

		/// <summary>
		/// Executes when the page is loaded
		/// </summary>
		/// <param name="sender">The control that sent the event</param>
		/// <param name="e">The arguments associated with the event</param>
		protected void Page_Load(object sender, EventArgs e)
		{
			Logger.LogEnteringEvent(CLASS_NAME + "Page_Load");

			//Check for valid license
			if (License.LicenseProductName == LicenseProductNameEnum.Sources)
			{
				// With endResponse true the request stops here, so the permission checks below
				// never run for a Sources license.
				Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(NavigationLinkEnum.PROJECT_SELECTOR, ProjectId, 0) + "?errorMessage=" + Resources.Messages.SourceCodeList_InvalidLicense, true);
			}

			//Make sure they are authorized to view the planning board
			int projectRoleId = this.ProjectRoleId;
			// An admin with a project role is checked as project Administrator. An admin with no
			// role in this project (zero or below) keeps that role and may be refused.
			if (UserIsAdmin && this.ProjectRoleId > 0)
			{
				projectRoleId = (int)Project.ProjectRoleEnum.Administrator;
			}
			ProjectManager projectManager = new ProjectManager();
			// Viewing the board needs View permission on requirements and also on releases.
			// Failing either one sends the user back to the project selector.
			if (projectManager.IsAuthorized(projectRoleId, DataModel.Artifact.ArtifactTypeEnum.Requirement, DataModel.Project.PermissionEnum.View) != DataModel.Project.AuthorizationState.Authorized)
			{
				Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(NavigationLinkEnum.PROJECT_SELECTOR, ProjectId, 0) + "?errorMessage=" + Resources.Messages.GlobalNavigation_NotHavePermissionToView, true);
			}
			if (projectManager.IsAuthorized(projectRoleId, DataModel.Artifact.ArtifactTypeEnum.Release, DataModel.Project.PermissionEnum.View) != DataModel.Project.AuthorizationState.Authorized)
			{
				Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(NavigationLinkEnum.PROJECT_SELECTOR, ProjectId, 0) + "?errorMessage=" + Resources.Messages.GlobalNavigation_NotHavePermissionToView, true);
			}

			//Get the page parameters and formatting options
			this.ajxPlanningBoard.ProjectId = this.ProjectId;

			//Initialize the specific form manager
			this.ajxFormManager.ProjectId = this.ProjectId;
			// These names must match client-side functions on the page, or the form manager events
			// will fire with no handler.
			Dictionary<string, string> clientHandlers = new Dictionary<string, string>();
			clientHandlers.Add("dataSaved", "ajxFormManager_dataSaved");
			clientHandlers.Add("loaded", "ajxFormManager_loaded");
			this.ajxFormManager.SetClientEventHandlers(clientHandlers);

			//Also bind any custom properties (on each request, so that Save reads their fields back)
			this.ajxFormManager.ControlReferences.Clear();
			UnityCustomPropertyInjector.CreateControls(this.ProjectId, this.ProjectTemplateId, DataModel.Artifact.ArtifactTypeEnum.Requirement, this.customFieldsDefault, this.ajxFormManager, this.customFieldsUsers, this.customFieldsDates, this.customFieldsRichText, 3, false, false);

			// Stored settings are read and lists are bound only on first load. On postback the
			// controls keep their own state.
			if (!IsPostBack)
			{
				//Retrieve the previously selected release, group-by option and optional components
				int selectedReleaseId = this.GetProjectSetting("IterationPlan.SelectedRelease", "SelectedReleaseId", -1);
				bool includeTasks = GetProjectSetting("IterationPlan.SelectedRelease", "IncludeTasks", false);
				bool includeIncidents = GetProjectSetting("IterationPlan.SelectedRelease", "IncludeIncidents", true);
				bool includeTestCases = GetProjectSetting("IterationPlan.SelectedRelease", "IncludeTestCases", false);
				bool includeDetails = this.GetProjectSetting("IterationPlan.SelectedRelease", "IncludeDetails", true);
				int groupByOption = GetProjectSetting("IterationPlan.SelectedRelease", "GroupByOption", -1);

				//Get the list of releases for the project and inject the non-selectable 'All Planned Releases' option as well
				ReleaseManager releasesManager = new ReleaseManager();
				List<ReleaseView> releases = releasesManager.RetrieveByProjectId(ProjectId, true, true, false);
				// A pseudo-release with id -2 is put first in the selector list only. Ids -1 and
				// -2 are the special selections that GetGroupByOptions checks for.
				ReleaseView allReleases = new ReleaseView();
				allReleases.FullName = Resources.Dialogs.Global_AllReleases2;
				allReleases.Name = allReleases.FullName;
				allReleases.ReleaseId = -2;
				allReleases.IndentLevel = "";
				allReleases.IsSummary = false;
				allReleases.ReleaseStatusId = (int)Release.ReleaseStatusEnum.Planned;
				allReleases.ReleaseTypeId = (int)Release.ReleaseTypeEnum.MajorRelease;
				releases.Insert(0, allReleases);
				this.ddlSelectRelease.DataSource = releases;

				//Make sure the selected release id is valid
				if (!releases.Any(r => r.ReleaseId == selectedReleaseId))
				{
					SaveProjectSetting("IterationPlan.SelectedRelease", "SelectedReleaseId", -1);
					selectedReleaseId = -1;
				}

				//Set the links on the release drop-down list and associated DDLs
				ddlRelease.BaseUrl = UrlRewriterModule.RetrieveRewriterURL(NavigationLinkEnum.RELEASES, ProjectId, ARTIFACT_ID_TOKEN);

				//Get other dropdown values
				ComponentManager componentManager = new ComponentManager();
				RequirementManager requirementManager = new RequirementManager();
				UserManager userManager = new UserManager();
				List<Importance> importance = requirementManager.RequirementImportance_Retrieve(this.ProjectTemplateId, true);
				List<RequirementType> types = requirementManager.RequirementType_Retrieve(this.ProjectTemplateId, true, true);
				List<User> activeUsers = userManager.RetrieveForProject(this.ProjectId);
				List<User> activeOwners = userManager.RetrieveActiveByProjectId(this.ProjectId);
				// The quick-add release list is fetched separately and has no -2 entry, so a new
				// requirement can only be given a real release.
				List<ReleaseView> releasesTypeSelector = releasesManager.RetrieveByProjectId(this.ProjectId, false, true, false);
				List<Component> components = componentManager.Component_Retrieve(this.ProjectId, true, false);

				//Now bind the lists
				this.ddlImportance.DataSource = importance;
				// Authors come from RetrieveForProject, while owners are limited to
				// RetrieveActiveByProjectId.
				this.ddlAuthor.DataSource = activeUsers;
				this.ddlOwner.DataSource = activeOwners;
				this.ddlRelease.DataSource = releasesTypeSelector;
				this.ddlType.DataSource = types;
				this.ddlComponent.DataSource = components;

				//See if the selected release is an iteration
				bool isIteration = false;
				// This stays false for -1 and -2, because neither matches a real iteration.
				if (releases.Any(r => r.ReleaseId == selectedReleaseId && r.IsIteration))
				{
					isIteration = true;
				}

				//Get the group-by and filter options
				List<ServerControls.PlanningBoard.GroupByOption> groupByOptions = this.ajxPlanningBoard.GetGroupByOptions(selectedReleaseId == -1, selectedReleaseId == -2, isIteration);
				this.ddlGroupBy.DataSource = groupByOptions;
				this.txtDescription.Screenshot_ProjectId = this.ProjectId;

				//Now data-bind
				DataBind();

				//Set the selected item in each drop-down manually
				if (selectedReleaseId == -1)
				{
					// Selections are set after DataBind because items exist only once bound. An
					// empty value leaves the selector blank for -1.
					ddlSelectRelease.SelectedValue = "";
				}
				else
				{
					//Ensure the value is valid
					try
					{
						// Setting a value that is not among the bound items throws
						// ArgumentOutOfRangeException. The catch then resets and saves -1, and the
						// board gets that -1 below.
						this.ddlSelectRelease.SelectedValue = selectedReleaseId.ToString();
					}
					catch (ArgumentOutOfRangeException)
					{
						//Clear the selection and corresponding setting
						SaveProjectSetting("IterationPlan.SelectedRelease", "SelectedReleaseId", -1);
						selectedReleaseId = -1;
					}
				}

				//Verify that the group-by index is valid and set it if so
				if (groupByOption > 0 && groupByOptions.Any(g => g.Id == groupByOption && g.IsActive))
				{
					// This is applied only when the stored value is positive and matches an active
					// option for the current release type. Otherwise the board and drop-down keep
					// their defaults.
					this.ajxPlanningBoard.GroupBy = (ServerControls.PlanningBoard.PlanningGroupByOptions)groupByOption;
					this.ddlGroupBy.SelectedValue = groupByOption.ToString();
				}

				//Set values
				chkIncludeTasks.Checked = includeTasks;
				chkIncludeIncidents.Checked = includeIncidents;
				chkIncludeTestCases.Checked = includeTestCases;
				chkIncludeDetails.Checked = includeDetails;
				// The board gets the same values as the check boxes, so the first render matches
				// the controls.
				ajxPlanningBoard.ReleaseId = selectedReleaseId;
				ajxPlanningBoard.IncludeTasks = includeTasks;
				ajxPlanningBoard.IncludeIncidents = includeIncidents;
				ajxPlanningBoard.IncludeTestCases = includeTestCases;
				ajxPlanningBoard.IncludeDetails = includeDetails;
				ajxPlanningBoard.IsIteration = isIteration;

				//Set the event handlers
				Dictionary<string, string> handlers = new Dictionary<string, string>();
				// Handler names must match client-side functions on the page.
				handlers.Add("changeGroupBy", "ajxPlanningBoard_changeGroupBy");
				handlers.Add("addItem", "ajxPlanningBoard_addItem");
				ajxPlanningBoard.SetClientEventHandlers(handlers);

				//If form submition is triggered by pressing 'Enter' key, then create would be triggered on multiline text box
				//which might create incorrectly named requirement.
				//To work around the issue default button is assigned to dummy button force 
				//all children with default button not specified to use dummy button.
				this.Form.DefaultButton = btnEnterCatch.UniqueID;

				//The dummy button can not respond to any actions
				btnEnterCatch.Attributes.Add("onclick", "return false;");

				//Also make sure dummy button is invisible
				btnEnterCatch.Style.Add(HtmlTextWriterStyle.Display, "none");
			}

			// The message is cleared on every request, including postbacks.
			this.lblMessage.Text = "";
			Logger.LogExitingEvent(CLASS_NAME + "Page_Load");
			Logger.Flush();
		}

		/// <summary>
		/// Saves the options of the board (release, grouping, items included) when one of them is changed, then
		/// shows the board with them
		/// </summary>
		/// <param name="sender">The control that sent the event</param>
		/// <param name="e">The arguments associated with the event</param>
		protected void BoardOption_Changed(object sender, EventArgs e)
		{
			ProjectSettingsCollection settings = GetProjectSettings("IterationPlan.SelectedRelease");
			settings["SelectedReleaseId"] = ddlSelectRelease.SelectedValue.FromDatabaseSerialization_Int32() ?? -1;
			settings["GroupByOption"] = ddlGroupBy.SelectedValue.FromDatabaseSerialization_Int32() ?? -1;
			settings["IncludeTasks"] = chkIncludeTasks.Checked;
			settings["IncludeIncidents"] = chkIncludeIncidents.Checked;
			settings["IncludeTestCases"] = chkIncludeTestCases.Checked;
			settings["IncludeDetails"] = chkIncludeDetails.Checked;
			settings.Save();
			Response.Redirect(Request.RawUrl, true);
		}

		/// <summary>
		/// Creates the requirement of the new requirement dialog from its fields, then shows the board with it
		/// </summary>
		/// <param name="sender">The control that sent the event</param>
		/// <param name="e">The arguments associated with the event</param>
		protected void btnCreateRequirement_Click(object sender, EventArgs e)
		{
			Logger.LogEnteringEvent(CLASS_NAME + "btnCreateRequirement_Click");
			try
			{
				int requirementId = new RequirementManager().Insert(UserId, ProjectId, ddlRelease.SelectedValue.FromDatabaseSerialization_Int32(), ddlComponent.SelectedValue.FromDatabaseSerialization_Int32(), null,
					Requirement.RequirementStatusEnum.Requested, ddlType.SelectedValue.FromDatabaseSerialization_Int32(), ddlAuthor.SelectedValue.FromDatabaseSerialization_Int32() ?? UserId,
					ddlOwner.SelectedValue.FromDatabaseSerialization_Int32(), ddlImportance.SelectedValue.FromDatabaseSerialization_Int32(), txtRequirementName.Text.Trim(), txtDescription.Text,
					txtEstimatePoints.Text.FromDatabaseSerialization_Decimal(), UserId);

				//The custom properties of the dialog
				CustomPropertyManager customPropertyManager = new CustomPropertyManager();
				List<CustomProperty> customProperties = customPropertyManager.CustomPropertyDefinition_RetrieveForArtifactType(ProjectTemplateId, DataModel.Artifact.ArtifactTypeEnum.Requirement, false, false, false);
				ArtifactCustomProperty artifactCustomProperty = customPropertyManager.ArtifactCustomProperty_CreateNew(ProjectId, DataModel.Artifact.ArtifactTypeEnum.Requirement, requirementId, customProperties);
				foreach (CustomProperty customProperty in customProperties)
				{
					Control field = customFieldsDefault.NamingContainer.FindControl(customFieldsDefault.ID + "_" + customProperty.CustomPropertyFieldName);
					if (field != null)
					{
						artifactCustomProperty.SetCustomProperty(customProperty.PropertyNumber, CustomPropertyValue(field));
					}
				}
				customPropertyManager.ArtifactCustomProperty_Save(artifactCustomProperty, UserId);
				Response.Redirect(Request.RawUrl, true);
			}
			catch (DataValidationException exception)
			{
				this.lblMessage.Text = exception.Message;
				this.lblMessage.Type = MessageBox.MessageType.Error;
			}
			Logger.LogExitingEvent(CLASS_NAME + "btnCreateRequirement_Click");
		}

		/// <summary>
		/// The value entered in a custom property field of the dialog: the items chosen in a list (comma separated),
		/// Y or N for a yes/no box, the date of a date field, else the text (null when empty)
		/// </summary>
		/// <param name="field">The control of the field</param>
		/// <returns>The value</returns>
		private static object CustomPropertyValue(Control field)
		{
			object value;
			DateTime date;
			if (field is ListControl)
			{
				value = String.Join(",", ((ListControl)field).Items.Cast<ListItem>().Where(i => i.Selected && i.Value != "").Select(i => i.Value));
			}
			else if (field is CheckBoxYnEx)
			{
				value = ((CheckBoxYnEx)field).Value;
			}
			else if (field is DateControl && DateTime.TryParse(((DateControl)field).Text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
			{
				value = date;
			}
			else
			{
				value = ((ITextControl)field).Text.Trim();
			}
			return "".Equals(value) ? null : value;
		}
	}
}
