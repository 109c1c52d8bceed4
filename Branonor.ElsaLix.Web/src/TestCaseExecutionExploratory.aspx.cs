 using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Data.Common;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Common;

using System.Web.Configuration;
using Branonor.ElsaLix.Web.Attributes;
using Branonor.ElsaLix.Web.Classes;

namespace Branonor.ElsaLix.Web
{
    /// <summary>
    /// This page is used to allow a user to record a test case execution against a release.  It displays the test case name, the test steps, and allows
    /// the user to record the results and pass/fail status of each step.
    /// </summary>
    [HeaderSettings(
        Branonor.ElsaLix.Web.UserControls.GlobalNavigation.NavigationHighlightedLink.TestCases,
        "TestCaseExecution_Title",
        "Test-Case-Management/#exploratory-test-execution",
        "TestCaseExecution_Title"
        )]
	public partial class TestCaseExecutionExploratory : PageLayout
	{
        private bool richTextEnabled = true;

		private const string CLASS_NAME = "Branonor.ElsaLix.Web.TestCaseExecutionExploratory::";

        protected Branonor.ElsaLix.DataModel.TestRunsPending testRunsPending;
        protected int? testSetId, releaseId;

        protected int testRunsPendingId;

        /// <summary>
        /// Gets the full referrer url
        /// </summary>
        protected string FullReferrerUrl
        {
            get
            {
                return UrlRewriterModule.ResolveUrl(this.ReferrerUrl);
            }
        }

        /// <summary>
        /// Retrieves the incident base url for the current project
        /// </summary>
        public string IncidentBaseUrl
        {
            get
            {
                // The -2 argument is passed unchanged to the URL builder to form the incident base
                // URL.
                return UrlRewriterModule.ResolveUrl(UrlRewriterModule.RetrieveRewriterURL(Common.UrlRoots.NavigationLinkEnum.Incidents, this.ProjectId, Common.UrlRoots.ARTIFACT_ID_TOKEN));
            }
        }

        /// <summary>
        /// Retrieves the screenshot upload URL for the current project
        /// </summary>
        public string ScreenshotUploadUrl
        {
            get
            {
                // The {artifactType} token is left in the URL for the client to fill in.
                return UrlRewriterModule.ResolveUrl(UrlRewriterModule.RetrieveRewriterURL(Common.UrlRoots.NavigationLinkEnum.Screenshots, this.ProjectId, Common.UrlRoots.ARTIFACT_ID_TOKEN, "{artifactType}"));
            }
        }

        /// <summary>
        /// Exposes whether rich text is enabled or not system-wide
        /// </summary>
        public bool RichTextEnabled
        {
            get
            {
                return this.richTextEnabled;
            }
        }

        /// <summary>
        /// Fires during page load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Page_Load");

			//Attach events
            btnCancel.Click += new EventHandler(btnCancel_Click);
            this.endTestJustEnd.Click += new EventHandler(endTestJustEnd_Click);
            this.endTestUpdateCase.Click += new EventHandler(endTestUpdateCase_Click);
            this.btnNoStepsBackToTests.Click += new EventHandler(btnNoStepsBackToTests_Click);

            // Hide the build information if it is not to be displayed
            if (!ConfigurationSettings.Default.General_DisplayBuild)
            {
                // The build item is only hidden with CSS, so its controls still render and post
                // back.
                this.liBuildInfo.Attributes.Add("style", "display: none");
            }

			// Response.Redirect with true stops the request here, so the parse below only runs
			// when a value is present.
			if (string.IsNullOrWhiteSpace(Request.QueryString["testRunsPendingId"]))
			{
				//We error if the pending id isn't passed in
                Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(Common.UrlRoots.NavigationLinkEnum.TestRuns, this.ProjectId, 0) + "?errorMessage=No pending test run specified.", true);
			}
            // Int32.Parse throws on a non-numeric value. Only an absent or blank value is caught
            // by the redirect above.
            testRunsPendingId = Int32.Parse(Request.QueryString["testRunsPendingId"]);

            // Attachment panel messages are shown in this page's shared message box.
            this.tstAttachmentPanel.MessageLabelHandle = this.lblMessage;

            //Set-up the AJAX form managers
            this.ajxTestRunFormManager.ProjectId = this.ProjectId;
            // The test run form is keyed by the pending set id, not by a test run id.
            this.ajxTestRunFormManager.PrimaryKey = this.testRunsPendingId;

            this.ajxIncidentFormManager.ProjectId = this.ProjectId;
            // There is no primary key because the incident form starts empty for a new incident.
            this.ajxIncidentFormManager.PrimaryKey = null;

            //Set-up the AJAX event handlers
            Dictionary<string, string> handlers = new Dictionary<string, string>();
            // These names are client-side functions on the page's script object. Renaming either
            // side breaks the callbacks.
            handlers.Add("loaded", "pageWizard.ajxTestRunFormManager_loaded");
            handlers.Add("dataSaved", "pageWizard.ajxTestRunFormManager_dataSaved");
            handlers.Add("dataFailure", "pageWizard.ajxTestRunFormManager_dataFailure");
            this.ajxTestRunFormManager.SetClientEventHandlers(handlers);

            TestRunManager testRunsManager = new TestRunManager();
            try
            {
                //Get the pending test run
                testRunsPending = testRunsManager.RetrievePendingById(testRunsPendingId, true);
                // This runs before any data is bound, so a pending run from another project is
                // handled before its details reach the page.
                VerifyArtifactProject(testRunsPending.ProjectId, Common.UrlRoots.NavigationLinkEnum.TestExecute, testRunsPendingId);

                //Verify that the test run actually exists (shouldn't happen since constraint should perserve)
                if (testRunsPending.TestRuns.Count == 0)
                {
                    // Passing true ends the response by throwing ThreadAbortException. That
                    // exception is not an ArtifactNotExistsException, so the catch below does not
                    // swallow these redirects and the code after them never runs.
                    Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(Common.UrlRoots.NavigationLinkEnum.TestRuns, this.ProjectId, 0) + "?errorMessage=There are no test runs in this pending set to be resumed.", true);
                }

                //Multi-run test execution not allowed
                if (testRunsPending.TestRuns.Count != 1)
                {
                    Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(Common.UrlRoots.NavigationLinkEnum.TestRuns, this.ProjectId, 0) + "?errorMessage=Exploratory testing is only available when running a single test case.", true);
                }

                // CHECK AUTHORIZATION: User must be the tester of the pending set or of one of its runs
                bool permission = false;
                // Permission is granted if the user owns the pending set itself, even when the run
                // inside it belongs to someone else.
                if (testRunsPending.TesterId == this.UserId)
                {
                    permission = true;
                }
                // The loop never resets the flag, so one matching run is enough to grant access.
                foreach(TestRun run in testRunsPending.TestRuns)
                {
                    if (run.TesterId == UserId)
                    {
                        permission = true;
                    }
                }

                ProjectManager projectManager = new ProjectManager();
                ProjectUserView membership = projectManager.RetrieveUserMembershipById(ProjectId, UserId);
                bool editPermission = false;
                // Only an explicit Prohibited state denies edit access; any other authorization
                // state counts as allowed.
                if (projectManager.IsAuthorized(membership.ProjectRoleId, Artifact.ArtifactTypeEnum.TestCase, Project.PermissionEnum.Edit) == Project.AuthorizationState.Prohibited)
                {
                    editPermission = false;
                }
                else
                {
                    editPermission = true;
                }

                TestCaseManager testCaseManager = new TestCaseManager();
                // Index 0 is used because the count checks above have already redirected away
                // unless there is exactly one run.
                TestCaseView testCase = testCaseManager.RetrieveById2(ProjectId, testRunsPending.TestRuns[0].TestCaseId, true, true);
                bool isExploratoryTest = testCase.Type.IsExploratory;

                // All three checks must pass to stay on the page: the user is a tester of the
                // pending set or of its run, the test case type is exploratory, and the user's
                // project role is not prohibited from editing test cases. Failing any one sends
                // the user back to the test run list with the not-authorized message.
                if (!(permission && isExploratoryTest && editPermission))
                {
                    Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(Common.UrlRoots.NavigationLinkEnum.TestRuns, this.ProjectId, 0) + "?errorMessage=" + Resources.Messages.TestCaseExecution_NotAuthorizedToResume, true);
                }

                //Load in the first page details
                LoadAndBindFirstPage();

                //Load and bind the test case-related custom properties
                LoadAndBindTestCaseAndStepCustomProperties();

                //Load the incident list controls
                LoadIncidentLookups();

                //Also load the task owner drop-down
                UserManager userManager = new UserManager();
                List<User> taskUsers = userManager.RetrieveActiveByProjectId(this.ProjectId);
                this.ddlTaskOwner.DataSource = taskUsers;
                this.ddlTaskOwner.DataBind();
            }
            catch (ArtifactNotExistsException)
            {
                Response.Redirect(UrlRewriterModule.RetrieveRewriterURL(Common.UrlRoots.NavigationLinkEnum.TestRuns, this.ProjectId, 0) + "?errorMessage=The pending test run you selected has been deleted from the system.", true);
            }

            Logger.LogExitingEvent(CLASS_NAME + "Page_Load");
            Logger.Flush();
        }

        /// <summary>
        /// Updates the test case from the exploratory test run, completes the pending run
        /// and returns to the referring page.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void endTestUpdateCase_Click(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "endTestUpdateCase_Click");

            // The pending set is read again from the query string and the database rather than
            // taken from Page_Load's field, so the run id matches what is stored at click time.
            int pendingId = Int32.Parse(Request.QueryString["testRunsPendingId"]);
            TestRunManager testRunsManager = new TestRunManager();
            TestRunsPending testRunsPending = testRunsPending = testRunsManager.RetrievePendingById(pendingId, true);

            // Unlike Just End, the final argument here is false. That flag is the only difference
            // between the two end buttons.
            testRunsManager.UpdateExploratoryTestCaseFromRun(this.ProjectId, testRunsPending.TestRuns[0].TestRunId, this.UserId, false);
            // The pending set is completed only after the test case has been updated from the run.
            // If the update throws, the pending set stays open.
            testRunsManager.CompletePending(pendingId, this.UserId);
            ReturnToReferrer();

            Logger.LogExitingEvent(CLASS_NAME + "endTestUpdateCase_Click");
            Logger.Flush();
        }

        /// <summary>
        /// Loads the first page using the pending test run id in our querystings
        /// </summary>
        protected void LoadAndBindFirstPage()
        {
            //Get the release and test set info
            if (testRunsPending.TestRuns[0].ReleaseId.HasValue)
            {
                this.releaseId = testRunsPending.TestRuns[0].ReleaseId.Value;
                string releaseName = testRunsPending.TestRuns[0].Release.VersionNumber;
            }
            if (testRunsPending.TestSetId.HasValue)
            {
                this.testSetId = testRunsPending.TestSetId;
            }

            ReleaseManager releaseManager = new ReleaseManager();
            List<ReleaseView> releases = releaseManager.RetrieveByProjectId(this.ProjectId, true, true, false);
            
            //Create the custom properties
            Classes.UnityCustomPropertyInjector.CreateControls(ProjectId, ProjectTemplateId, Artifact.ArtifactTypeEnum.TestRun, this.customFieldsTestRunDefault, this.ajxTestRunFormManager, this.customFieldsTestRunDefault, this.customFieldsTestRunDefault, this.customFieldsTestRunRichText, 3, false, false);

            //Populate the release drop-down
            if (releases.Count > 0)
            {
                ddlRelease.DataSource = releases;
                ddlRelease.Enabled = true;
                ddlRelease.NoValueItem = false;
            }
            else
            {
                ddlRelease.DataSource = releases;
                ddlRelease.NoValueItem = true;
                ddlRelease.NoValueItemText = Resources.Dialogs.TestCaseExecution_NoReleasesDropDown;
                ddlRelease.Enabled = false;

                ddlBuild.NoValueItem = true;
                ddlBuild.NoValueItemText = Resources.Dialogs.TestCaseExecution_NoReleasesDropDown;
                ddlBuild.Enabled = false;
            }
            // Binding happens after NoValueItem is set, so the placeholder item is included when
            // the list is empty.
            ddlRelease.DataBind();
        }

        /// <summary>
        /// Loads and binds any custom properties for the test case and steps
        /// </summary>
        protected void LoadAndBindTestCaseAndStepCustomProperties()
        {
            //Create the custom properties

            //Test Case
            Classes.UnityCustomPropertyInjector.CreateControls(ProjectId, ProjectTemplateId, Artifact.ArtifactTypeEnum.TestCase, this.customFieldsTestRunCaseDefault, this.ajxTestRunCaseFormManager, this.customFieldsTestRunCaseDefault, this.customFieldsTestRunCaseDefault, this.customFieldsTestRunCaseRichText, 3, false, true);

            //Test Step
            Classes.UnityCustomPropertyInjector.CreateControls(ProjectId, ProjectTemplateId, Artifact.ArtifactTypeEnum.TestRunStep, this.customFieldsTestRunStepDefault, this.ajxTestRunStepFormManager, this.customFieldsTestRunStepDefault, this.customFieldsTestRunStepDefault, this.customFieldsTestRunStepRichText, 3, false, true);
        }

        /// <summary>
        /// Loads and binds any of the lookup controls for incidents
        /// </summary>
        protected void LoadIncidentLookups()
        {
            //Incidents
            IncidentManager incidentManager = new IncidentManager();
            UserManager userManager = new UserManager();

            //Get the specified values from the display localization
            List<IncidentPriority> priorities = incidentManager.RetrieveIncidentPriorities(this.ProjectTemplateId, true);
            this.ddlPriority.DataSource = priorities;
            List<IncidentSeverity> severities = incidentManager.RetrieveIncidentSeverities(this.ProjectTemplateId, true);
            this.ddlSeverity.DataSource = severities;
            List<IncidentType> types = incidentManager.RetrieveIncidentTypes(this.ProjectTemplateId, true);
            this.ddlIncidentType.DataSource = types;
            ReleaseManager releaseManager = new ReleaseManager();
            List<ReleaseView> releases = releaseManager.RetrieveByProjectId(this.ProjectId, true, true, false);
            // The resolved and verified release lists share the same list instance.
            this.ddlResolvedRelease.DataSource = releases;
            this.ddlVerifiedRelease.DataSource = releases;
            List<User> users = userManager.RetrieveActiveByProjectId(this.ProjectId);
            this.ddlOwner.DataSource = users;
            ComponentManager componentManager = new ComponentManager();
            List<Component> components = componentManager.Component_Retrieve(this.ProjectId, true, false);
            this.ddlComponent.DataSource = components;

            //Create any custom properties for the control - don't need the label
            Classes.UnityCustomPropertyInjector.CreateControls(ProjectId, ProjectTemplateId, Artifact.ArtifactTypeEnum.Incident, this.customFieldsIncidentsDefault, this.ajxIncidentFormManager, this.customFieldsIncidentsUsers, this.customFieldsIncidentsDates, this.customFieldsIncidentsRichText, 3, false, false);
            // Binding the whole panel binds every lookup drop-down whose DataSource was set above.
            this.pnlTestExecution_Incidents.DataBind();

            //Populate the default incident type
            int defaultIncidentTypeId = incidentManager.GetDefaultIncidentType(ProjectTemplateId);
            try
            {
                // Setting SelectedValue to an id that is not in the list throws
                // ArgumentOutOfRangeException.
                this.ddlIncidentType.SelectedValue = defaultIncidentTypeId.ToString();
            }
            catch (ArgumentOutOfRangeException)
            {
                //We'll just ignore this - if it fails from not finding the value, the value will remain blank
            }
        }

        /// <summary>
        /// Handles the cancel button click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnCancel_Click");

            //Redirect to the page we were previously viewing
            this.ReturnToReferrer();

            Logger.LogExitingEvent(CLASS_NAME + "btnCancel_Click");
            Logger.Flush();
        }

        /// <summary>
        /// Handles the back to test set list link button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNoStepsBackToTests_Click(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnNoStepsBackToTests_Click");

            this.ReturnToReferrer();

            Logger.LogExitingEvent(CLASS_NAME + "btnNoStepsBackToTests_Click");
            Logger.Flush();
        }

        /// <summary>
        /// Just ends the test when the tester is finished.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void endTestJustEnd_Click(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "endTestJustEnd_Click");

            int pendingId = Int32.Parse(Request.QueryString["testRunsPendingId"]);
            TestRunManager testRunsManager = new TestRunManager();
            TestRunsPending testRunsPending = testRunsPending = testRunsManager.RetrievePendingById(pendingId, true);

            // Same sequence as the update-case button, but the final argument is true.
            testRunsManager.UpdateExploratoryTestCaseFromRun(this.ProjectId, testRunsPending.TestRuns[0].TestRunId, this.UserId, true);
            testRunsManager.CompletePending(pendingId, this.UserId);
            ReturnToReferrer();

            Logger.LogExitingEvent(CLASS_NAME + "endTestJustEnd_Click");
            Logger.Flush();
        }

        /// <summary>
        /// Retrieves the url that we're going to return back to
        /// </summary>
        protected string ReferrerUrl
        {
            get
            {
                //See of the referer was lists

                //Artifact List - project
                if (Request.QueryString["referrerProjectList"] != null && Request.QueryString["referrerProjectList"] == "true")
                {
                    return UrlRewriterModule.RetrieveRewriterURL(Common.UrlRoots.NavigationLinkEnum.Projects, this.ProjectId, 0);
                }

                //Test Case List - test case
                if (Request.QueryString["referrerTestCaseList"] != null && Request.QueryString["referrerTestCaseList"] == "true")
                {
                    return UrlRewriterModule.RetrieveRewriterURL(Common.UrlRoots.NavigationLinkEnum.TestCases, this.ProjectId);
                }

                //Test Set List
                if (Request.QueryString["referrerTestSetList"] != null && Request.QueryString["referrerTestSetList"] == "true")
                {
                    return UrlRewriterModule.RetrieveRewriterURL(Common.UrlRoots.NavigationLinkEnum.TestSets, this.ProjectId);
                }

                // With no recognised flag, the user is returned to the test case list.
                return UrlRewriterModule.RetrieveRewriterURL(Common.UrlRoots.NavigationLinkEnum.TestCases, this.ProjectId);
            }
        }

        /// <summary>
        /// Returns to our referring page
        /// </summary>
        protected void ReturnToReferrer()
        {
            // The redirect ends the response, so handler code after ReturnToReferrer, such as the
            // exit logging, does not run.
            Response.Redirect(ReferrerUrl, true);
        }
	}
}
