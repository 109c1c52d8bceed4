/*
 * Shows and edits the custom-property values of one artifact through a repeater whose items each
 * carry a label, a text box, a drop-down list and a required-field validator. LoadAndBindData
 * reads user and project ids from Session, fetches a CustomPropertyData set, data-binds, and
 * copies the first ArtifactCustomProperty row into each input whose MetaData names a column.
 * Update does the reverse: it refetches the set, writes the inputs back into that row (creating or
 * deleting it as needed), saves and rebinds. SetWorkflowState, for incidents only, enables fields
 * and marks them required from workflow rules.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Business.DataAccess;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.ServerControls;
using Branonor.ElsaLix.DataSets;


namespace Branonor.ElsaLix.Web.UserControls
{
    /// <summary>
    /// Contains the Custom Property for Controls
    /// </summary>
    public class CustomPropertyPanel : ArtifactUserControlBase, IArtifactUserControl
    {
        /// <summary>
        /// Prefix for the method names passed to the Logger entering and exiting calls.
        /// </summary>
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.UserControls.CustomPropertyPanel::";

        protected const string ViewStateKey_MessageControlName = "MessageControlName";
        protected const string ViewStateKey_CustomUpdateControl = "CustomUpdateControl";

        protected Label lblCustomPropertyLegend;
        protected Repeater rptCustomProperties;

        /// <summary>
        /// Filled by LoadAndBindData or Update; the ItemCreated handler reads it, so it must be set
        /// before the repeater creates items.
        /// </summary>
        protected CustomPropertyData customPropertyDataSet;
        /// <summary>
        /// Both ids are copied from Session at the start of LoadAndBindData and Update; a missing
        /// Session entry makes the unboxing cast throw.
        /// </summary>
        protected int projectId;
        protected int userId;

        #region Properties

        /// <summary>
        /// Sets the Custom Property label at the top
        /// </summary>
        public string PanelLegend
        {
            set
            {
                // A null or empty value leaves the label's current text in place; the property has
                // no getter.
                if (value != null && value != "")
                {
                    lblCustomPropertyLegend.Text = value;
                }
            }
        }

        #endregion

        /// <summary>
        /// Gets the proper name for a column
        /// </summary>
        /// <param name="columnName">The name</param>
        /// <returns>The proper word</returns>
        protected string GetPropertyName(string columnName)
        {
            // Delegates to a new CustomProperty instance on each call; being protected, it can be
            // called from data-binding expressions in the control's markup.
            CustomProperty customPropertyList = new CustomProperty();
            return customPropertyList.GetPropertyName(columnName);
        }

        /// <summary>
        /// Loads the existing custom properties for this page
        /// </summary>
        protected override void OnDataBinding(System.EventArgs e)
        {
            //Attach the item created handler
            this.rptCustomProperties.ItemCreated += new RepeaterItemEventHandler(this.rptCustomProperties_ItemCreated);
            // The handler is attached before the binding proceeds to child controls, so it runs
            // for each item the repeater creates in this DataBind; Page_Load attaches it as well,
            // so when both run it fires twice per item, setting the same filter each time.
            base.OnDataBinding(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Page_Load");

            //Attach the item created handler
            this.rptCustomProperties.ItemCreated += new RepeaterItemEventHandler(this.rptCustomProperties_ItemCreated);

            Logger.LogExitingEvent(CLASS_NAME + "Page_Load");
            Logger.Flush();
        }

        /// <summary>
        /// Sets the current state of the custom property fields based on the workflow
        /// Incidents only
        /// </summary>
        /// <param name="workflowId">The workflow Id of this incident</param>
        /// <param name="incidentStatusId">The status of this incident</param>
        public void SetWorkflowState(int workflowId, int incidentStatusId)
        {
            // Any other artifact type throws; the workflow rules are looked up by workflow and
            // incident status.
            if (this.ArtifactTypeEnum == Business.DataAccess.ArtifactType.Incident)
            {
                Workflow workflow = new Workflow();
                // Loads the per-field active and required flags for this workflow and status; the
                // Is* queries below read them, and DisposeWorkflowCustomPropertyState releases
                // them after the loop.
                workflow.LoadWorkflowCustomPropertyState(workflowId, incidentStatusId);
                for (int i = 0; i < this.rptCustomProperties.Items.Count; i++)
                {
                    // Relies on the item template placing the label, text box, drop-down list and
                    // validator at child positions 1, 3, 5 and 7; another layout makes these casts
                    // throw.
                    LabelEx lblCustomPropertyName = (LabelEx)this.rptCustomProperties.Items[i].Controls[1];
                    TextBoxEx txtCustomProperty = (TextBoxEx)this.rptCustomProperties.Items[i].Controls[3];
                    DropDownListEx ddlCustomProperty = (DropDownListEx)this.rptCustomProperties.Items[i].Controls[5];
                    RequiredFieldValidator customPropertyValidator = (RequiredFieldValidator)this.rptCustomProperties.Items[i].Controls[7];

                    // A non-empty MetaData marks the input in use for this property and holds its
                    // column name, and the validator is pointed at that input's ID; if both inputs
                    // carry MetaData, the drop-down branch runs second and its settings win for
                    // the label and validator.
                    if (txtCustomProperty.MetaData != "")
                    {
                        customPropertyValidator.ControlToValidate = "txtCustomProperty";
                        string fieldName = txtCustomProperty.MetaData;
                        lblCustomPropertyName.Enabled = workflow.IsCustomPropertyActive(fieldName);
                        lblCustomPropertyName.Required = workflow.IsCustomPropertyRequired(fieldName);
                        customPropertyValidator.Enabled = workflow.IsCustomPropertyRequired(fieldName);
                        txtCustomProperty.Enabled = workflow.IsCustomPropertyActive(fieldName);
                        // The text box also switches CSS class with its enabled state, while the
                        // drop-down keeps its class.
                        if (txtCustomProperty.Enabled)
                        {
                            txtCustomProperty.CssClass = "TextBox";
                        }
                        else
                        {
                            txtCustomProperty.CssClass = "ReadOnlyTextBox";
                        }
                    }

                    if (ddlCustomProperty.MetaData != "")
                    {
                        customPropertyValidator.ControlToValidate = "ddlCustomProperty";
                        string fieldName = ddlCustomProperty.MetaData;
                        lblCustomPropertyName.Enabled = workflow.IsCustomPropertyActive(fieldName);
                        lblCustomPropertyName.Required = workflow.IsCustomPropertyRequired(fieldName);
                        customPropertyValidator.Enabled = workflow.IsCustomPropertyRequired(fieldName);
                        ddlCustomProperty.Enabled = workflow.IsCustomPropertyActive(fieldName);
                    }
                }

                workflow.DisposeWorkflowCustomPropertyState();
            }
            else
            {
                throw new Exception("You cannot use this method with non-Incident artifact types");
            }
        }

        /// <summary>
        /// Loads and binds the stored data for the control
        /// </summary>
        public void LoadAndBindData(bool dataBind)
        {
            this.userId = (int)Session["userId"];
            this.projectId = (int)Session["projectId"];

            //Retrieve the custom properties
            CustomProperty customPropertyList = new CustomProperty();
            // One call returns the ProjectCustomProperty, CustomPropertyValue and
            // ArtifactCustomProperty tables used below and by the ItemCreated handler.
            this.customPropertyDataSet = customPropertyList.RetrieveByArtifactId(this.projectId, this.ArtifactId, this.ArtifactTypeEnum);

            // HasData reflects whether any ProjectCustomProperty rows exist, not whether this
            // artifact has stored values.
            this.HasData = (this.customPropertyDataSet.ProjectCustomProperty.Count > 0);

            //Bind and assign
            if (dataBind)
            {
                // DataBind creates the repeater items, firing ItemCreated, which reads the set
                // just loaded; without dataBind only the set and HasData are refreshed.
                this.DataBind();
                // Values are copied only when a stored row exists, otherwise the inputs keep what
                // binding gave them; only row 0 is read.
                if (this.customPropertyDataSet.ArtifactCustomProperty.Count > 0)
                {
                    //Assign the selected values
                    for (int i = 0; i < this.rptCustomProperties.Items.Count; i++)
                    {
                        for (int j = 0; j < this.rptCustomProperties.Items[i].Controls.Count; j++)
                        {
                            // Controls are matched by exact type, so a subclass of TextBoxEx or
                            // DropDownListEx is skipped; each input's MetaData names its column in
                            // the artifact row.
                            if (this.rptCustomProperties.Items[i].Controls[j].GetType() == typeof(TextBoxEx))
                            {
                                TextBoxEx txtCustomProperty = (TextBoxEx)this.rptCustomProperties.Items[i].Controls[j];
                                if (txtCustomProperty.MetaData != "")
                                {
                                    string fieldName = txtCustomProperty.MetaData;
                                    string fieldContents = "";
                                    //Handle nulls
                                    if (this.customPropertyDataSet.ArtifactCustomProperty[0][fieldName] != System.DBNull.Value)
                                    {
                                        // A DBNull column becomes an empty string; otherwise the
                                        // column is cast to string, so text-box fields must map to
                                        // string columns.
                                        fieldContents = (string)this.customPropertyDataSet.ArtifactCustomProperty[0][fieldName];
                                    }
                                    // Stored text passes through PageLayout.HtmlRenderAsRichText
                                    // before display, while Update runs input through
                                    // PageLayout.HtmlScrubInput on the way back.
                                    txtCustomProperty.Text = PageLayout.HtmlRenderAsRichText(fieldContents);
                                }
                            }
                            if (this.rptCustomProperties.Items[i].Controls[j].GetType() == typeof(DropDownListEx))
                            {
                                DropDownListEx ddlCustomProperty = (DropDownListEx)this.rptCustomProperties.Items[i].Controls[j];
                                if (ddlCustomProperty.MetaData != "")
                                {
                                    string fieldName = ddlCustomProperty.MetaData;
                                    string fieldContents = "";
                                    //Handle nulls
                                    if (this.customPropertyDataSet.ArtifactCustomProperty[0][fieldName] != System.DBNull.Value)
                                    {
                                        // Drop-down fields hold integers, e.g. a stored 12 becomes
                                        // "12" to match an item value.
                                        fieldContents = ((int)this.customPropertyDataSet.ArtifactCustomProperty[0][fieldName]).ToString();
                                    }
                                    try
                                    {
                                        // Setting SelectedValue to a value not in the list throws;
                                        // the catch leaves the list on its current selection,
                                        // which also covers the empty string from a null column.
                                        ddlCustomProperty.SelectedValue = fieldContents;
                                    }
                                    catch (Exception)
                                    {
                                        //Invalid value, just ignore
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs for each new item being added to the repeater
        /// </summary>
        private void rptCustomProperties_ItemCreated(Object sender, RepeaterItemEventArgs e)
        {
            Logger.LogEnteringEvent(CLASS_NAME + "rptCustomProperties_ItemCreated");

            //Filter the set of values down to just the relevant one
            //Get the custom-property id (for the item we're adding)
            int customPropertyId = (int)((DataRowView)(e.Item.DataItem)).Row["CustomPropertyId"];
            // Limits the shared CustomPropertyValue view to the property of the item being
            // created, e.g. id 7 gives the filter "CustomPropertyId = 7"; anything reading the
            // view while this item is built sees only those values, and the last filter stays set
            // afterwards.
            this.customPropertyDataSet.CustomPropertyValue.DefaultView.RowFilter = "CustomPropertyId = " + customPropertyId.ToString();

            Logger.LogExitingEvent(CLASS_NAME + "rptCustomProperties_ItemCreated");
            Logger.Flush();
        }

        /// <summary>
        /// Called to update the data in the custom-property panel
        /// </summary>
        public void Update()
        {
            Logger.LogEnteringEvent(CLASS_NAME + "Update");

            //Get the session variables
            this.userId = (int)Session["userId"];
            this.projectId = (int)Session["projectId"];

            //Retrieve the custom properties
            CustomProperty customPropertyList = new CustomProperty();
            // Refetches the set so the inputs are written onto the currently stored row rather
            // than onto the copy from LoadAndBindData.
            this.customPropertyDataSet = customPropertyList.RetrieveByArtifactId(this.projectId, this.ArtifactId, this.ArtifactTypeEnum);

            //See if we have to handle the nulls
            bool handleNulls = true;
            // handleNulls starts true and turns false as soon as any input holds a value; if it
            // stays true the artifact row is deleted below.
            if (this.rptCustomProperties.Items.Count > 0)
            {
                for (int i = 0; i < this.rptCustomProperties.Items.Count; i++)
                {
                    for (int j = 0; j < this.rptCustomProperties.Items[i].Controls.Count; j++)
                    {
                        if (this.rptCustomProperties.Items[i].Controls[j].GetType() == typeof(TextBoxEx))
                        {
                            TextBoxEx txtCustomProperty = (TextBoxEx)this.rptCustomProperties.Items[i].Controls[j];
                            if (txtCustomProperty.MetaData != "")
                            {
                                string fieldName = txtCustomProperty.MetaData;

                                //Update the custom-property item
                                if (this.customPropertyDataSet.ArtifactCustomProperty.Count == 0)
                                {
                                    //Create the artifact-custom-property row first
                                    CustomPropertyData.ArtifactCustomPropertyRow artifactRow = this.customPropertyDataSet.ArtifactCustomProperty.NewArtifactCustomPropertyRow();
                                    // Only the first mapped input finds the table empty and adds
                                    // the row with artifact, type and project ids; every later
                                    // input reuses row 0.
                                    artifactRow.ArtifactId = this.ArtifactId;
                                    artifactRow.ArtifactTypeId = (int)this.ArtifactTypeEnum;
                                    artifactRow.ProjectId = this.projectId;
                                    this.customPropertyDataSet.ArtifactCustomProperty.AddArtifactCustomPropertyRow(artifactRow);
                                }
                                // An empty text box stores DBNull; non-empty text is scrubbed by
                                // PageLayout.HtmlScrubInput before it is stored.
                                if (txtCustomProperty.Text == "")
                                {
                                    this.customPropertyDataSet.ArtifactCustomProperty[0][fieldName] = System.DBNull.Value;
                                }
                                else
                                {
                                    handleNulls = false;
                                    this.customPropertyDataSet.ArtifactCustomProperty[0][fieldName] = PageLayout.HtmlScrubInput(txtCustomProperty.Text);
                                }
                            }
                        }
                        if (this.rptCustomProperties.Items[i].Controls[j].GetType() == typeof(DropDownListEx))
                        {
                            DropDownListEx ddlCustomProperty = (DropDownListEx)this.rptCustomProperties.Items[i].Controls[j];
                            if (ddlCustomProperty.MetaData != "")
                            {
                                string fieldName = ddlCustomProperty.MetaData;

                                //Update the custom-property item
                                if (this.customPropertyDataSet.ArtifactCustomProperty.Count == 0)
                                {
                                    //Create the artifact-custom-property row first
                                    CustomPropertyData.ArtifactCustomPropertyRow artifactRow = this.customPropertyDataSet.ArtifactCustomProperty.NewArtifactCustomPropertyRow();
                                    artifactRow.ArtifactId = this.ArtifactId;
                                    artifactRow.ArtifactTypeId = (int)this.ArtifactTypeEnum;
                                    artifactRow.ProjectId = this.projectId;
                                    this.customPropertyDataSet.ArtifactCustomProperty.AddArtifactCustomPropertyRow(artifactRow);
                                }
                                // An empty selection stores DBNull; any other value goes through
                                // int.Parse, which throws on a non-numeric item value.
                                if (ddlCustomProperty.SelectedValue == "")
                                {
                                    this.customPropertyDataSet.ArtifactCustomProperty[0][fieldName] = System.DBNull.Value;
                                }
                                else
                                {
                                    handleNulls = false;
                                    this.customPropertyDataSet.ArtifactCustomProperty[0][fieldName] = int.Parse(ddlCustomProperty.SelectedValue);
                                }
                            }
                        }
                    }
                }
            }

            //Only update the data if we have at least one custom property
            if (this.rptCustomProperties.Items.Count > 0)
            {
                //Check to see if we need to delete the row altogther (i.e. no items have data in them)
                if (handleNulls)
                {
                    // Example: with every input blank, handleNulls stays true and the row is
                    // deleted; a row newly added above is simply dropped from the table, while an
                    // existing one is marked deleted so the save below removes it. After saving,
                    // LoadAndBindData(true) reloads and rebinds the panel.
                    this.customPropertyDataSet.ArtifactCustomProperty[0].Delete();
                }

                //Persist the data
                customPropertyList.SaveArtifactProperties(this.customPropertyDataSet, this.ArtifactTypeEnum, this.userId);

                //Rebind the data
                this.LoadAndBindData(true);
            }

            Logger.LogExitingEvent(CLASS_NAME +"Update");
            Logger.Flush();
        }
    }
}
