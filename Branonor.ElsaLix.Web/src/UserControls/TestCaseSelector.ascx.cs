using System;
using System.ComponentModel;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Business.DataAccess;
using Branonor.ElsaLix.DataSets;

namespace Branonor.ElsaLix.Web.UserControls
{
    /// <summary>
    /// Select the test cases associated with a requirement
    /// </summary>
    public class TestCaseSelector : ArtifactUserControlBase, IArtifactUserControl
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.UserControls.TestCaseSelector::";
        
        protected Branonor.ElsaLix.Web.ServerControls.ListBoxEx lstAvailableTestCases;
        protected Branonor.ElsaLix.Web.ServerControls.LinkButtonEx btnCreateTestCase;
        protected Branonor.ElsaLix.Web.ServerControls.LinkButtonEx btnCreateTestSet;
        protected Branonor.ElsaLix.Web.ServerControls.ImageButtonEx btnAdd;
        protected Branonor.ElsaLix.Web.ServerControls.ImageButtonEx btnRemove;
        protected Branonor.ElsaLix.Web.ServerControls.ImageButtonEx btnRemoveAll;
        protected Branonor.ElsaLix.Web.ServerControls.ListBoxEx lstTestCoverage;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divRequirementLegend;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divReleaseLegend;

        protected TestCaseData availableTestCasesDataSet;
        protected TestCaseData coveredTestCasesDataSet;

        protected int projectId;
        protected int userId;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Page_Load");

            // These casts throw if the session has expired and the keys are missing.
            userId = (int)Session["userId"];
            projectId = (int)Session["projectId"];

            /* Only bind the data once */
            if (!this.IsPostBack)
            {
                // For an artifact type other than Requirement or Release, the visibility set in
                // the markup is left unchanged.
                if (this.ArtifactTypeEnum == ArtifactType.Requirement)
                {
                    this.divRequirementLegend.Visible = true;
                    this.divReleaseLegend.Visible = false;

                    /* Allow test case creation if coming from requirement */
                    this.btnCreateTestCase.Visible = true;
                    this.btnCreateTestSet.Visible = false;
                }
                if (this.ArtifactTypeEnum == ArtifactType.Release)
                {
                    this.divRequirementLegend.Visible = false;
                    this.divReleaseLegend.Visible = true;

                    /* Allow test set creation if coming from release */
                    this.btnCreateTestCase.Visible = false;
                    this.btnCreateTestSet.Visible = true;
                }
            }

            /* Event handlers must be set here */
            this.lstTestCoverage.DoubleClick += new System.EventHandler(this.lstTestCoverage_DoubleClick);
            this.lstTestCoverage.PreRender += new System.EventHandler(this.lstTestCoverage_PreRender);

            //handlers
            this.btnAdd.Click += new System.Web.UI.ImageClickEventHandler(this.btnAdd_Click);
            this.btnRemove.Click += new System.Web.UI.ImageClickEventHandler(this.btnRemove_Click);
            this.btnRemoveAll.Click += new System.Web.UI.ImageClickEventHandler(this.btnRemoveAll_Click);
            this.btnCreateTestCase.Click += new System.EventHandler(this.btnCreateTestCase_Click);
            this.btnCreateTestSet.Click += new System.EventHandler(this.btnCreateTestSet_Click);

            //Set the authorized property of button
            this.btnAdd.Authorized_ArtifactType = this.ArtifactTypeEnum;
            this.btnRemove.Authorized_ArtifactType = this.ArtifactTypeEnum;
            this.btnRemoveAll.Authorized_ArtifactType = this.ArtifactTypeEnum;

            Logger.LogExitingEvent(CLASS_NAME + "Page_Load");
            Logger.Flush();
        }

        /// <summary>
        /// Used to handle the creation of a test set for a release
        /// </summary>
        private void btnCreateTestSet_Click(object sender, System.EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnCreateTestSet_Click");

            //Call the entity method to create the test
            TestSet testSetsObject = new TestSet();
            // The success message is set without checking the outcome; a failure surfaces only as
            // an exception.
            testSetsObject.CreateFromRelease(this.projectId, this.ArtifactId);

            //Notify user
            this.MessageLabelHandle.Text = "The test set was successfully created from this Release.";

            Logger.LogExitingEvent(CLASS_NAME + "btnCreateTestSet_Click");
            Logger.Flush(); 
        }

        /// <summary>
        /// Called when the coverage is double clicked
        /// </summary>
        private void lstTestCoverage_DoubleClick(object sender, System.EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "lstTestCoverage_DoubleClick");

            //Get the id of the selected test case
            int testCaseId = Int32.Parse(this.lstTestCoverage.SelectedValue);

            //Navigate to the details page which depends on the type of artifact
            if (this.ArtifactTypeEnum == ArtifactType.Requirement)
            {
                // Response.Redirect ends the response, so the exit logging below does not run on
                // this path.
                Response.Redirect("TestCaseDetails.aspx?testCaseId=" + testCaseId.ToString() + "&viewCoverage=true");
            }
            if (this.ArtifactTypeEnum == ArtifactType.Release)
            {
                Response.Redirect("TestCaseDetails.aspx?testCaseId=" + testCaseId.ToString() + "&viewReleases=true");
            }

            Logger.LogExitingEvent(CLASS_NAME + "lstTestCoverage_DoubleClick");
            Logger.Flush();
        }

        /// <summary>
        /// Used to handle the creation of a new test case
        /// </summary>
        private void btnCreateTestCase_Click(object sender, System.EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnCreateTestCase_Click");

            TestCase testCaseObject = new TestCase();

            //Get the parent test case and add it to the child folder being the name of the requirement
            if (this.ArtifactTypeEnum == ArtifactType.Requirement)
            {
                //Get the required fields
                int folderTestCaseId = -1;
                // If several items are selected, the last selected one becomes the parent; if none
                // is selected, -1 is passed.
                for (int i = 0; i < this.lstAvailableTestCases.Items.Count; i++)
                {
                    if (this.lstAvailableTestCases.Items[i].Selected)
                    {
                        folderTestCaseId = Int32.Parse(this.lstAvailableTestCases.Items[i].Value);
                    }
                }

                //We need to retrieve the name of the requirement
                Requirement reqObject = new Requirement();
                RequirementData requirementsDataSet = reqObject.RetrieveById(this.userId, this.projectId, this.ArtifactId);

                // An empty result means the requirement no longer exists, so nothing is inserted.
                if (requirementsDataSet.Requirement.Count > 0)
                {
                    string name = "New Test Case (" + requirementsDataSet.Requirement[0].Name + ")";
                    string description = "New Test Case created for requirement " + requirementsDataSet.Requirement[0].RequirementId.ToString();
                    int newTestCaseId = testCaseObject.Insert(
                        this.userId,
                        this.projectId,
                        folderTestCaseId,
                        this.userId,
                        -1,
                        name,
                        description,
                        true,
                        -1,
                        -1
                        );

                    //Now add the test as a coverage entry for the requirement - need to get the data sets
                    this.LoadAndBindData(false);
                    // Moves the new test case's row from the available set into the covered set,
                    // and then Update persists the change.
                    testCaseObject.AddCoverage(newTestCaseId, this.availableTestCasesDataSet, this.coveredTestCasesDataSet);
                    this.Update();
                    this.lstAvailableTestCases.DataBind();
                    this.lstTestCoverage.DataBind();
                }
                else
                {
                    this.MessageLabelHandle.Text = "Cannot complete the operation: test case has been deleted";
                }
            }

            Logger.LogExitingEvent(CLASS_NAME + "btnCreateTestCase_Click");
            Logger.Flush();
        }

        /// <summary>
        /// Called when the add button is clicked
        /// </summary>
        private void btnAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnAdd_Click");

            TestCase testCaseObject = new TestCase();

            //Load the datasets
            this.LoadAndBindData(false);

            try
            {
                for (int i=0; i < this.lstAvailableTestCases.Items.Count; i++)
                {
                    if (this.lstAvailableTestCases.Items[i].Selected)
                    {
                        int testCaseId = Int32.Parse(this.lstAvailableTestCases.Items[i].Value);
                        // If a folder is hit, the loop stops at that item; rows already moved stay
                        // moved and are still saved by the Update below.
                        testCaseObject.AddCoverage(testCaseId, this.availableTestCasesDataSet, this.coveredTestCasesDataSet);
                    }
                }
            }
            catch (TestCaseFolderCoverageNotAllowed)
            {
                this.MessageLabelHandle.Text = "You cannot add a test folder to the coverage list!";
            }

            //Now save the changes to the mappings
            this.Update();

            //Finally rebind the data controls
            this.lstAvailableTestCases.DataBind();
            this.lstTestCoverage.DataBind();

            Logger.LogExitingEvent(CLASS_NAME + "btnAdd_Click");
            Logger.Flush();
        }

        /// <summary>
        /// Called when the remove button is clicked
        /// </summary>
        private void btnRemove_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnRemove_Click");

            //Load the datasets
            this.LoadAndBindData(false);

            TestCase testCaseObject = new TestCase();

            try
            {
                for (int i = 0; i < this.lstTestCoverage.Items.Count; i++)
                {
                    if (this.lstTestCoverage.Items[i].Selected)
                    {
                        int testCaseId = Int32.Parse(this.lstTestCoverage.Items[i].Value);
                        // The arguments run in the reverse order from AddCoverage: rows move from
                        // covered back to available.
                        testCaseObject.RemoveCoverage(testCaseId, this.coveredTestCasesDataSet, this.availableTestCasesDataSet);
                    }
                }
            }
            catch (TestCaseFolderCoverageNotAllowed)
            {
                this.MessageLabelHandle.Text = "You cannot remove a test folder from the coverage list!";
            }

            //Now save the changes to the mappings
            this.Update();

            //Finally rebind the data controls
            this.lstAvailableTestCases.DataBind();
            this.lstTestCoverage.DataBind();

            Logger.LogExitingEvent(CLASS_NAME + "btnRemove_Click");
            Logger.Flush();
        }

        /// <summary>
        /// Called when the remove all button is clicked
        /// </summary>
        private void btnRemoveAll_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "btnRemoveAll_Click");

            //Load the datasets
            this.LoadAndBindData(false);

            TestCase testCaseObject = new TestCase();

            try
            {
                // Iterates the rendered list items, not the dataset, so only the test cases shown
                // on the page are removed.
                for (int i = 0; i < this.lstTestCoverage.Items.Count; i++)
                {
                    int testCaseId = Int32.Parse(this.lstTestCoverage.Items[i].Value);
                    testCaseObject.RemoveCoverage(testCaseId, this.coveredTestCasesDataSet, this.availableTestCasesDataSet);
                }
            }
            catch (TestCaseFolderCoverageNotAllowed)
            {
                this.MessageLabelHandle.Text = "You cannot remove a test folder from the coverage list!";
            }

            //Now save the changes to the mappings
            this.Update();

            //Finally rebind the data controls
            this.lstAvailableTestCases.DataBind();
            this.lstTestCoverage.DataBind();

            Logger.LogExitingEvent(CLASS_NAME + "btnRemoveAll_Click");
            Logger.Flush();
        }

        /// <summary>
        /// Colouring depends on coveredTestCasesDataSet having been loaded earlier in this request;
        /// when it is null, the items render without a class.
        /// </summary>
        private void lstTestCoverage_PreRender(object sender, System.EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "lstTestCoverage_PreRender");

            // Added to colorize test cases based on availability of execution status.
            if (this.ArtifactTypeEnum == ArtifactType.Requirement)
            {
                if (this.coveredTestCasesDataSet != null)
                {
                    for (int index = 0; index < this.lstTestCoverage.Items.Count; index++)
                    {
                        int id = Int32.Parse(this.lstTestCoverage.Items[index].Value);
                        // Items with no matching covered row, or with an unlisted status id, keep
                        // their default styling.
                        TestCaseData.TestCaseRow row = this.coveredTestCasesDataSet.TestCase.FindByTestCaseId(id);
                        if (row != null)
                        {
                            if (row.ExecutionStatusId == 2)
                            {
                                this.lstTestCoverage.Items[index].Attributes["CLASS"] = "ExecutionStatusPassed";
                            }
                            if (row.ExecutionStatusId == 1)
                            {
                                this.lstTestCoverage.Items[index].Attributes["CLASS"] = "ExecutionStatusFailed";
                            }
                            if (row.ExecutionStatusId == 6)
                            {
                                this.lstTestCoverage.Items[index].Attributes["CLASS"] = "ExecutionStatusCaution";
                            }
                            if (row.ExecutionStatusId == 5)
                            {
                                this.lstTestCoverage.Items[index].Attributes["CLASS"] = "ExecutionStatusBlocked";
                            }
                            if (row.ExecutionStatusId == 4)
                            {
                                this.lstTestCoverage.Items[index].Attributes["CLASS"] = "ExecutionStatusNotApplicable";
                            }
                            if (row.ExecutionStatusId == 3)
                            {
                                this.lstTestCoverage.Items[index].Attributes["CLASS"] = "ExecutionStatusNotRun";
                            }
                        }
                    }   // Close for.
                }   // Close if.
            }   // Close if.

            Logger.LogExitingEvent(CLASS_NAME + "lstTestCoverage_PreRender");
            Logger.Flush();
        }

        /// <summary>
        /// Commits the changes to the part
        /// </summary>
        protected void Update()
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Update");

            TestCase testCaseObject = new TestCase();

            // Requirements and releases persist their covered set through different calls. Any
            // other artifact type saves nothing.
            if (this.ArtifactTypeEnum == ArtifactType.Requirement)
            {
                testCaseObject.SaveCoverage(this.projectId, this.ArtifactId, this.coveredTestCasesDataSet);
            }
            if (this.ArtifactTypeEnum == ArtifactType.Release)
            {
                testCaseObject.SaveReleaseMapping(this.projectId, this.ArtifactId, this.coveredTestCasesDataSet);
            }

            Logger.LogExitingEvent(CLASS_NAME + "Update");
            Logger.Flush();
        }

        /// <summary>
        /// Retrieves the filtered data
        /// </summary>
        /// <param name="dataBind">Should we databind after loading</param>
        public void LoadAndBindData(bool dataBind)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "LoadAndBindData");

            this.userId = (int)Session["userId"];
            this.projectId = (int)Session["projectId"];

            if (this.ArtifactTypeEnum == ArtifactType.Requirement)
            {
                TestCase testCaseObject = new TestCase();
                // The first argument is passed as 0 here rather than the session user id.
                this.availableTestCasesDataSet = testCaseObject.RetrieveAvailableByRequirementId(0, this.projectId, ArtifactId);
                this.coveredTestCasesDataSet = testCaseObject.RetrieveCoveredByRequirementId(0, this.projectId, ArtifactId);
            }
            if (this.ArtifactTypeEnum == ArtifactType.Release)
            {
                TestCase testCaseObject = new TestCase();
                this.availableTestCasesDataSet = testCaseObject.RetrieveAvailableByReleaseId(0, this.projectId, ArtifactId);
                this.coveredTestCasesDataSet = testCaseObject.RetrieveMappedByReleaseId(0, this.projectId, ArtifactId);
            }

            //Now we need to hack the test case name to prepend the indent-level string
            for (int j = 0; j < this.coveredTestCasesDataSet.TestCase.Count; j++)
            {
                string indentLevel = this.coveredTestCasesDataSet.TestCase[j].IndentLevel;
                string prependString = "";
                int indentIndex;

                // Builds a breadcrumb of ancestor names from the indent string, taken in
                // 3-character steps; the row's own full length is excluded. For example, an indent
                // level of "AAABBBCCC" looks up "AAA" and then "AAABBB" in the available list,
                // giving "A-name &gt; B-name &gt; " before the row's own name. An indent shorter
                // than 4 characters adds no prefix.
                for (indentIndex = 3; indentIndex < indentLevel.Length; indentIndex += 3)
                {
                    string thisLevel = indentLevel.Substring(0, indentIndex);

                    // Ancestors are looked up only in the available list, so an ancestor not
                    // present there adds nothing to the path. The first match wins.
                    for (int k = 0; k < this.availableTestCasesDataSet.TestCase.Count; k++)
                    {
                        if (this.availableTestCasesDataSet.TestCase[k].IndentLevel == thisLevel)
                        {
                            // The separator is already HTML-encoded, so it is written out as
                            // markup rather than text.
                            prependString = prependString + this.availableTestCasesDataSet.TestCase[k].Name + " &gt; ";
                            break;
                        }
                    }
                }

                //Finally prepend the name
                prependString = prependString + this.coveredTestCasesDataSet.TestCase[j].Name;
                // The path is written into Description, so the row's Name stays unchanged for
                // later lookups by name.
                this.coveredTestCasesDataSet.TestCase[j].Description = prependString;
            }

            //See if we have any data
            HasData = (coveredTestCasesDataSet.TestCase.Count > 0);
            if (dataBind)
            {
                this.DataBind();
            }

            Logger.LogExitingEvent(CLASS_NAME + "LoadAndBindData");
            Logger.Flush();
        }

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
