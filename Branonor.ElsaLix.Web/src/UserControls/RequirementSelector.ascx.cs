using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataSets;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.ServerControls;

namespace Branonor.ElsaLix.Web.UserControls
{
    /// <summary>
    /// This event handler is used to state whether we should
    /// display a warning message about editing external links
    /// </summary>
    public class TestCaseSelectorConfirmationStatusEventArgs : EventArgs
    {
        private bool requireConfirm;

        public TestCaseSelectorConfirmationStatusEventArgs(bool requireConfirm)
        {
            this.requireConfirm = requireConfirm;
        }
        public bool RequireConfirm
        {
            get
            {
                return requireConfirm;
            }
            set
            {
                requireConfirm = value;
            }
        }
    }

    /// <summary>
    /// This user control is used to select to which requirements a given artifact is linked
    /// </summary>
    public class RequirementSelector : ArtifactUserControlBase, IArtifactUserControl
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.UserControls.RequirementSelector::";

        protected Branonor.ElsaLix.DataSets.RequirementData availableRequirementsDataSet;
        protected Branonor.ElsaLix.DataSets.RequirementData coveredRequirementsDataSet;
        protected int projectId;
        protected int userId;

        protected ListBoxEx lstAvailableRequirements;
        protected LinkButtonEx btnCreateRequirement;
        protected ImageButtonEx btnAdd;
        protected ImageButtonEx btnRemove;
        protected ImageButtonEx btnRemoveAll;
        protected ListBoxEx lstRequirementsCoverage;
        protected HtmlGenericControl divTestCaseLegend;

        protected void Page_Load(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Page_Load");

            // Unboxing throws if the session value is missing or is not an int.
            userId = (int)Session["userId"];
            projectId = (int)Session["projectId"];

            //Show the test case status legend
            if (!IsPostBack)
            {
                // Set only on the first load; on postbacks the control relies on view state to
                // keep the legend visible.
                if (ArtifactTypeEnum == Branonor.ElsaLix.Business.DataAccess.ArtifactType.TestCase)
                {
                    divTestCaseLegend.Visible = true;
                }
            }

            //Register our event handlers
            lstRequirementsCoverage.DoubleClick += new System.EventHandler(lstRequirementsCoverage_DoubleClick);
            // Handlers are attached on every request, postbacks included, because event wiring is
            // not kept between requests and the click events would not fire otherwise.
            btnAdd.Click += new System.Web.UI.ImageClickEventHandler(btnAdd_Click);
            btnRemove.Click += new System.Web.UI.ImageClickEventHandler(btnRemove_Click);
            btnRemoveAll.Click += new System.Web.UI.ImageClickEventHandler(btnRemoveAll_Click);
            btnCreateRequirement.Click += new EventHandler(btnCreateRequirement_Click);

            //Set the artifact type, used for authorizing the buttons
            btnAdd.Authorized_ArtifactType = ArtifactTypeEnum;
            btnRemove.Authorized_ArtifactType = ArtifactTypeEnum;
            btnRemoveAll.Authorized_ArtifactType = ArtifactTypeEnum;

            Logger.LogExitingEvent(CLASS_NAME + "Page_Load");
            Logger.Flush();
        }

        private void lstRequirementsCoverage_DoubleClick(object sender, System.EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "lstRequirementsCoverage_DoubleClick");

            //Forward to requirement page
            int requirementId = Int32.Parse(lstRequirementsCoverage.SelectedValue);
            if (ArtifactTypeEnum == Branonor.ElsaLix.Business.DataAccess.ArtifactType.TestCase)
            {
                // Response.Redirect ends the response by throwing ThreadAbortException, so the
                // exit log below is not written on this path.
                Response.Redirect("RequirementDetails.aspx?requirementId=" + requirementId.ToString() + "&viewCoverage=true");
            }

            Logger.LogExitingEvent(CLASS_NAME + "lstRequirementsCoverage_DoubleClick");
            Logger.Flush();
        }

        private void btnAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnAdd_Click");

            //Take all the selected requirements in the available list and add them to the coverage list
            Branonor.ElsaLix.Business.Requirement requirementObject = new Branonor.ElsaLix.Business.Requirement();
            // The datasets are fields of this control and start empty on each request, so they are
            // reloaded before the posted selection is applied to them.
            this.LoadAndBindData(false);
            // A summary requirement ends the loop at that item. Items already moved stay moved and
            // are still saved by Update below.
            try
            {
                for (int i = 0; i < lstAvailableRequirements.Items.Count; i++)
                {
                    if (lstAvailableRequirements.Items[i].Selected)
                    {
                        int requirementId = Int32.Parse(lstAvailableRequirements.Items[i].Value);
                        requirementObject.AddCoverage(requirementId, availableRequirementsDataSet, coveredRequirementsDataSet);
                    }
                }
            }
            catch (Branonor.ElsaLix.Business.RequirementSummaryCoverageNotAllowed)
            {
                MessageLabelHandle.Text = "You cannot add a summary requirement to the coverage list!";
            }

            //Save the updated data
            this.Update();

            //Databind the lists
            lstAvailableRequirements.DataBind();
            // Rebinding after Update makes both lists show the datasets as they were saved.
            lstRequirementsCoverage.DataBind();

            Logger.LogExitingEvent(CLASS_NAME + "btnAdd_Click");
            Logger.Flush();
        }

        private void btnRemove_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnRemove_Click");

            //Take all the selected requirements in the coverage list and remove them back to the available list
            this.LoadAndBindData(false);
            Branonor.ElsaLix.Business.Requirement requirementObject = new Branonor.ElsaLix.Business.Requirement();
            try
            {
                for (int i = 0; i < lstRequirementsCoverage.Items.Count; i++)
                {
                    if (lstRequirementsCoverage.Items[i].Selected)
                    {
                        int requirementId = Int32.Parse(lstRequirementsCoverage.Items[i].Value);
                        requirementObject.RemoveCoverage(requirementId, coveredRequirementsDataSet, availableRequirementsDataSet);
                    }
                }
            }
            catch (Branonor.ElsaLix.Business.RequirementSummaryCoverageNotAllowed)
            {
                MessageLabelHandle.Text = "You cannot remove a summary requirement from the coverage list!";
            }

            //Save the updated data
            this.Update();

            //Databind the lists
            lstAvailableRequirements.DataBind();
            lstRequirementsCoverage.DataBind();

            Logger.LogExitingEvent(CLASS_NAME + "btnRemove_Click");
            Logger.Flush();
        }

        private void btnRemoveAll_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnRemoveAll_Click");

            //Take all the requirements in the coverage list and remove them back to the available list
            this.LoadAndBindData(false);
            Branonor.ElsaLix.Business.Requirement requirementObject = new Branonor.ElsaLix.Business.Requirement();
            try
            {
                // Every item is processed whether or not it is selected. A summary requirement
                // stops the loop, so later items stay covered while earlier removals are saved.
                for (int i = 0; i < lstRequirementsCoverage.Items.Count; i++)
                {
                    int requirementId = Int32.Parse(lstRequirementsCoverage.Items[i].Value);
                    requirementObject.RemoveCoverage(requirementId, coveredRequirementsDataSet, availableRequirementsDataSet);
                }
            }
            catch (Branonor.ElsaLix.Business.RequirementSummaryCoverageNotAllowed)
            {
                MessageLabelHandle.Text = "You cannot remove a summary requirement from the coverage list!";
            }

            //Save the updated data
            this.Update();

            //Databind the lists
            lstAvailableRequirements.DataBind();
            lstRequirementsCoverage.DataBind();

            Logger.LogExitingEvent(CLASS_NAME + "btnRemoveAll_Click");
            Logger.Flush();
        }

        /// <summary>
        /// Saves the new requirements coverage to the database
        /// </summary>
        protected void Update()
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Update");

            Branonor.ElsaLix.Business.Requirement requirementObject = new Branonor.ElsaLix.Business.Requirement();

            if (ArtifactTypeEnum == Branonor.ElsaLix.Business.DataAccess.ArtifactType.TestCase)
            {
                //Update database
                requirementObject.SaveCoverage(projectId, ArtifactId, coveredRequirementsDataSet);
            }

            Logger.LogExitingEvent(CLASS_NAME + "Update");
            Logger.Flush();
        }

        private void btnCreateRequirement_Click(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnCreateRequirement_Click");

            Branonor.ElsaLix.Business.Requirement requirementObject = new Branonor.ElsaLix.Business.Requirement();
            if (ArtifactTypeEnum == Branonor.ElsaLix.Business.DataAccess.ArtifactType.TestCase)
            {
                //Check that one parent is selected in the available requirements list
                int parentId = -1;
                // If several items are selected, the last one wins. If none is selected, parentId
                // stays -1 and is passed to Insert as it is.
                for (int i = 0; i < lstAvailableRequirements.Items.Count; i++)
                {
                    if (lstAvailableRequirements.Items[i].Selected)
                    {
                        parentId = Int32.Parse(lstAvailableRequirements.Items[i].Value);
                    }
                }

                //Now get the test case details
                Business.TestCase testCaseObject = new Branonor.ElsaLix.Business.TestCase();
                // userId and projectId were set by Page_Load, which runs before postback event
                // handlers in the same request.
                TestCaseData testCaseData = testCaseObject.RetrieveById(userId, projectId, ArtifactId);

                //Decide whether or not we are able to create the new requirement
                if (testCaseData.TestCase.Count > 0)
                {
                    //Now create requirement
                    string name = "New Requirement (" + testCaseData.TestCase[0].Name + ")";
                    int id = requirementObject.Insert(userId, projectId, -1, parentId, Requirement.RequirementScopeLevel.MajorRelease, userId, -1, Requirement.RequirementImportance.NotSet, name, "New Requirement created for test case " + testCaseData.TestCase[0].TestCaseId.ToString(), -1);

                    //Load data
                    this.LoadAndBindData(false);
                    requirementObject.AddCoverage(id, availableRequirementsDataSet, coveredRequirementsDataSet);

                    //Save the updated data
                    this.Update();

                    //Databind the lists
                    lstAvailableRequirements.DataBind();
                    lstRequirementsCoverage.DataBind();
                }
                else
                {
                    MessageLabelHandle.Text = "Cannot complete the operation: test case has been deleted";
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + "btnCreateRequirement_Click");
            Logger.Flush();
        }

        #region Properties and Member Variables

        /// <summary>
        /// Loads any needed data for use in binding
        /// </summary>
        /// <param name="dataBind">Should we also data bind the controls</param>
        /// <remarks>This is done because we need the data on postback events to avoid round trips to the database</remarks>
        public void LoadAndBindData(bool dataBind)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "LoadAndBindData");

            // Read again here so this public method does not depend on Page_Load having run first.
            userId = (int)Session["userId"];
            projectId = (int)Session["projectId"];
            if (ArtifactTypeEnum == Branonor.ElsaLix.Business.DataAccess.ArtifactType.TestCase)
            {
                //Get the data for the available and assigned requirements
                Requirement requirementObject = new Requirement();
                this.availableRequirementsDataSet = requirementObject.RetrieveAvailableByTestCaseId(0, projectId, this.ArtifactId);
                this.coveredRequirementsDataSet = requirementObject.RetrieveCoveredByTestCaseId(0, projectId, this.ArtifactId);

                //Update covered requirements to reflect parents
                for (int i = 0; i < coveredRequirementsDataSet.Requirement.Count; i++)
                {
                    string indent = coveredRequirementsDataSet.Requirement[i].IndentLevel;
                    string path = "";

                    //Get substrings we will be searching for
                    for (int letter = 3; letter < indent.Length; letter += 3)
                    {
                        string subIndent = indent.Substring(0, letter);
                        // An ancestor that is not in the available dataset is left out of the path
                        // with no marker, and only the first row matching a prefix is used.
                        for (int j = 0; j < availableRequirementsDataSet.Requirement.Count; j++)
                        {
                            if (availableRequirementsDataSet.Requirement[j].IndentLevel == subIndent)
                            {
                                // The separator is an HTML entity, so this text is meant for
                                // output that is not encoded again.
                                path += availableRequirementsDataSet.Requirement[j].Name + " &gt; ";
                                break;
                            }
                        }
                    }
                    path += coveredRequirementsDataSet.Requirement[i].Name;
                    coveredRequirementsDataSet.Requirement[i].Description = path;//Will get displayed in the control
                }

                // HasData is true only when at least one requirement is covered, and is left
                // unchanged for other artifact types.
                this.HasData = (this.coveredRequirementsDataSet.Requirement.Count > 0);
            }

            // The event handlers pass false and rebind only the two lists after saving.
            if (dataBind)
            {
                this.DataBind();
            }

            Logger.LogExitingEvent(CLASS_NAME + "LoadAndBindData");
            Logger.Flush();
        }
        #endregion

        #region Component Designer generated code

        ///		Required method for Designer support - do not modify
        ///		the following method with the code editor.
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }
        #endregion
    }

    /// <summary>
    /// This event handler is used to state whether we should
    /// display a warning message about editing external links
    /// </summary>
    public class RequirementSelectorConfirmationStatusEventArgs : EventArgs
    {
        private bool requireConfirm;

        public RequirementSelectorConfirmationStatusEventArgs(bool requireConfirm)
        {
            this.requireConfirm = requireConfirm;
        }
        public bool RequireConfirm
        {
            get
            {
                return requireConfirm;
            }
            set
            {
                requireConfirm = value;
            }
        }
    }
}
