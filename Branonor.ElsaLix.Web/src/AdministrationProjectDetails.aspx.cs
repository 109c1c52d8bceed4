using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataSets;
using Branonor.ElsaLix.Web.UserControls;
using Branonor.ElsaLix.Web.ServerControls;
using Branonor.ElsaLix.Web.Attributes;

namespace Branonor.ElsaLix.Web
{
    /// <summary>
    /// Page that allows the user to view and edit a project's details or create a new project
    /// </summary>
    [HeaderSettings(UserControls.GlobalNavigation.NavigationHighlightedLink.Administration, "Edit Project Details", "3. System Administration", "Project Details")]
    public class AdministrationProjectDetails : AdministrationBase
    {
        /// <summary>
        /// Prefix for the method names written to the log.
        /// </summary>
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.AdministrationProjectDetails::";

        protected SortedList<string, string> flagList;
        protected ProjectData existingProjectList;

        protected AdministrationNavigation tstAdministrationNavigation;
        protected Label lblMessage;
        protected ValidationSummary ValidationSummary1;
        protected Label lblProjectName;
        protected TextBox txtName;
        protected RequiredFieldValidator Requiredfieldvalidator1;
        protected TextBoxEx txtDescription;
        protected TextBox txtWebSite;
        protected RegularExpressionValidator vldWebSite;
        protected LabelEx lblProjectTemplate;
        protected RadioButton radDefaultTemplate;
        protected RadioButton radExistingProjectTemplate;
        protected DropDownListEx ddlExistingProjects;
        protected DropDownListEx ddlActiveYn;
        protected ImageButtonEx btnUpdate;
        protected ImageButtonEx btnInsert;
        protected ImageButtonEx btnCancel;

        protected new void Page_Load(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Page_Load");

            base.Page_Load(sender, e);

            //Clear the label
            this.lblMessage.Text = "";

            //Make this rich if they've enabled the option
            txtDescription.RichText = Configuration.GetRichTextArtifactDesc() == "Y";

            //Add the event handlers
            btnUpdate.Click += new ImageClickEventHandler(btnUpdate_Click);
            // Handlers are not kept across requests, so they are attached on every load, postbacks
            // included. Control events fire after Page_Load, so they find the handlers in place.
            btnCancel.Click += new ImageClickEventHandler(btnCancel_Click);
            btnInsert.Click += new ImageClickEventHandler(btnInsert_Click);
            radDefaultTemplate.CheckedChanged += new EventHandler(radProjectTemplate_CheckedChanged);
            radExistingProjectTemplate.CheckedChanged += new EventHandler(radProjectTemplate_CheckedChanged);

            // Fields are filled only on the first request. On postback the view state carries the
            // user's edits, and reloading would overwrite them.
            if (!IsPostBack)
            {
                Project projectBusinessObject = new Project();
                int projectId = -1;
                ProjectData existingProject = null;

                // A missing or empty projectId means a new project, marked by projectId staying
                // -1. A non-numeric value makes Int32.Parse throw.
                if (Request.QueryString["projectId"] != null && Request.QueryString["projectId"] != "")
                {
                    //Retrieve all the project details.
                    projectId = Int32.Parse(Request.QueryString["projectId"]);
                    existingProject = projectBusinessObject.RetrieveById(projectId);
                }

                flagList = projectBusinessObject.RetrieveFlagLookup();
                // Page-level DataBind evaluates the binding expressions on the page, so flagList
                // must be filled before this call. existingProjectList is still null at this point
                // and is bound separately below.
                DataBind();

                if (projectId == -1)
                {
                    //This is an Insert.
                    btnInsert.Visible = true;
                    btnUpdate.Visible = false;

                    lblProjectName.Text = "New Project";
                    radDefaultTemplate.Enabled = true;
                    radExistingProjectTemplate.Enabled = true;
                    // The list stays disabled until the existing-project option is checked, as
                    // handled in radProjectTemplate_CheckedChanged.
                    ddlExistingProjects.Enabled = false;
                    lblProjectTemplate.Enabled = true;

                    //Checks the default template option.
                    radDefaultTemplate.Checked = true;

                    //Retrieves a list of existing projects.
                    existingProjectList = projectBusinessObject.Retrieve(null, -1);
                    // The existing-project list is only loaded and bound for inserts, after the
                    // page-wide DataBind has run.
                    ddlExistingProjects.DataBind();

                    //Select the active message
                    ddlActiveYn.SelectedIndex = Project.FlagValues.Yes.GetHashCode();
                }
                else
                {
                    //This is an Update
                    btnInsert.Visible = false;
                    btnUpdate.Visible = true;

                    //Disable the template fields since there is no
                    //point to editing them later.
                    radDefaultTemplate.Enabled = false;
                    radExistingProjectTemplate.Enabled = false;
                    ddlExistingProjects.Enabled = false;
                    lblProjectTemplate.Enabled = false;
                    
                    //Display all the data.
                    lblProjectName.Text = PageLayout.HtmlRenderAsPlainText(existingProject.Project[0].Name);
                    // Assumes RetrieveById returned at least one row for the requested id.
                    txtName.Text = PageLayout.HtmlRenderAsRichText(existingProject.Project[0].Name);
                    txtDescription.Text = PageLayout.HtmlRenderAsRichText(existingProject.Project[0].IsDescriptionNull() ? "" : existingProject.Project[0].Description);
                    txtWebSite.Text = PageLayout.HtmlRenderAsRichText(existingProject.Project[0].IsWebsiteNull() ? "" : existingProject.Project[0].Website);

                    //Select the correct active flag
                    ddlActiveYn.SelectedIndex = (existingProject.Project[0].ActiveYn == "Y") ? Project.FlagValues.Yes.GetHashCode() : Project.FlagValues.No.GetHashCode();
                }

            }

            Logger.LogExitingEvent(CLASS_NAME + "Page_Load");
            Logger.Flush();
        }

        /// <summary>
        /// Insert Button click handler.
        /// </summary>
        private void btnInsert_Click(object sender, ImageClickEventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnInsert_Click");

            // Validators have already run, and the ValidationSummary shows their messages when the
            // page renders again.
            if (!Page.IsValid)
            {
                return;
            }

            Project projectBusinessObject = new Project();
            //If the copy from existing project option is checked then we
            //will create the project using the selected project as the template.
            if(radExistingProjectTemplate.Checked && ddlExistingProjects.SelectedValue != "")
            {
                int existingProjectId = Int32.Parse(ddlExistingProjects.SelectedValue);
                Hashtable filterList;
                projectBusinessObject.CreateFromExisting(PageLayout.HtmlScrubInput(txtName.Text), PageLayout.HtmlScrubInput(txtDescription.Text), PageLayout.HtmlScrubInput(txtWebSite.Text), existingProjectId, out filterList);
            }
            else
            {
                //Normal Insert.
                projectBusinessObject.Insert(PageLayout.HtmlScrubInput(txtName.Text), PageLayout.HtmlScrubInput(txtDescription.Text), PageLayout.HtmlScrubInput(txtWebSite.Text), ddlActiveYn.SelectedValue == "Y");
            }

            // Only the route back to the project list follows a successful save. A failed
            // validation returns earlier and leaves the user on this page.
            Server.Transfer("Administration.aspx?administrationPanel=pnlViewEditProjects");

            Logger.LogExitingEvent(CLASS_NAME + "btnInsert_Click");
            Logger.Flush();
        }

        /// <summary>
        /// Update Button click handler.
        /// </summary>
        private void btnUpdate_Click(object sender, ImageClickEventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnUpdate_Click");

            if (!Page.IsValid)
            {
                return;
            }

            Project projectBusinessObject = new Project();
            // The postback goes to the same URL, so the projectId that loaded the page is still in
            // the query string.
            int projectId = Int32.Parse(Request.QueryString["projectId"]);

            ProjectData projectList = projectBusinessObject.RetrieveById(projectId);
            
            //Update the datarow and database
            projectList.Project[0].Name = PageLayout.HtmlScrubInput(txtName.Text);
            // An empty box is stored as a database null rather than an empty string. The test is
            // made on the raw text, before scrubbing.
            if (txtDescription.Text == "")
            {
                projectList.Project[0].SetDescriptionNull();
            }
            else
            {
                projectList.Project[0].Description = PageLayout.HtmlScrubInput(txtDescription.Text);
            }
            if (txtWebSite.Text == "")
            {
                projectList.Project[0].SetWebsiteNull();
            }
            else
            {
                projectList.Project[0].Website = PageLayout.HtmlScrubInput(txtWebSite.Text);
            }
            projectList.Project[0].ActiveYn = ddlActiveYn.SelectedValue;
            projectBusinessObject.Update(projectList);

            // The session holds the name of the currently selected project, so it is refreshed
            // only when that project was the one edited. The null check comes first because
            // unboxing a missing session value would throw.
            if (Session["projectId"] != null && projectId == (int)Session["projectId"])
            {
                Session[SESSION_PROJECT_NAME] = projectList.Project[0].Name;
            }

            Server.Transfer("Administration.aspx?administrationPanel=pnlViewEditProjects");

            Logger.LogExitingEvent(CLASS_NAME + "btnUpdate_Click");
            Logger.Flush();
        }

        /// <summary>
        /// Cancel Button click handler.
        /// </summary>
        private void btnCancel_Click(object sender, ImageClickEventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnCancel_Click");

            // Passing true keeps the form and query string collections for the target page.
            Server.Transfer("Administration.aspx?administrationPanel=pnlViewEditProjects", true);

            Logger.LogExitingEvent(CLASS_NAME + "btnCancel_Click");
            Logger.Flush();
        }

        /// <summary>
        /// Called when the user chooses a different option in the radProjectTemplate
        /// Enables or disables the template list.
        /// </summary>
        private void radProjectTemplate_CheckedChanged(Object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "radProjectTemplate_CheckedChanged");

            //Depending on the radio buttons status we will enable/disable
            //the list of existing projects.
            if (radExistingProjectTemplate.Checked)
            {
                ddlExistingProjects.Enabled = true;
            }
            else
            {
                ddlExistingProjects.Enabled = false;
            }

            Logger.LogExitingEvent(CLASS_NAME + "radProjectTemplate_CheckedChanged");
            Logger.Flush();
        }

        /// <summary>
        /// Initializes the page components.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }
		
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }
    }
}
