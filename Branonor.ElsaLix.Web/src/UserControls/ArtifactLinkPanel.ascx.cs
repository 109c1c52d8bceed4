namespace Branonor.ElsaLix.Web.UserControls
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Collections;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Branonor.ElsaLix.Common;
	using Branonor.ElsaLix.Business;
	using Branonor.ElsaLix.DataSets;
	using Branonor.ElsaLix.Web.ServerControls;
	using Branonor.ElsaLix.Business.DataAccess;

	/// <summary>
	/// Lists links between the current artifact and requirements, incidents, test runs or test
	/// steps, and walks the user through adding or deleting them.
	/// </summary>
	public class ArtifactLinkPanel : ArtifactUserControlBase, IArtifactUserControl
	{
		private const string CLASS_NAME = "Branonor.ElsaLix.Web.UserControls.ArtifactLinkPanel::";
		//ViewState Keys
		protected const string ViewStateKey_MessageControlName = "MessageControlName";

		protected Branonor.ElsaLix.Web.ServerControls.DataGridEx grdArtifactLinks;
		protected System.Web.UI.WebControls.Panel pnlCreateRequirement;
		protected Branonor.ElsaLix.Web.ServerControls.LinkButtonEx btnCreateNewRequirement;
		protected System.Web.UI.WebControls.Image imgRequirement;
		protected System.Web.UI.WebControls.Panel pnlAddAssociation;
		protected System.Web.UI.WebControls.RadioButton radRequirement;
		protected System.Web.UI.WebControls.RadioButton radIncident;
		protected Branonor.ElsaLix.Web.ServerControls.ImageButtonEx btnAssociationAdd;
		protected Branonor.ElsaLix.Web.ServerControls.ImageButtonEx btnAssociationCancel;
		protected System.Web.UI.WebControls.Panel pnlAddRequirementAssociation;
		protected Branonor.ElsaLix.Web.ServerControls.ListBoxEx lstRequirements;
		protected Branonor.ElsaLix.Web.ServerControls.TextBoxEx txtRequirementComment;
		protected Branonor.ElsaLix.Web.ServerControls.ImageButtonEx btnRequirementAssociationBack;
		protected Branonor.ElsaLix.Web.ServerControls.ImageButtonEx btnRequirementAssociationAdd;
		protected Branonor.ElsaLix.Web.ServerControls.ImageButtonEx btnRequirementAssociationCancel;
		protected System.Web.UI.WebControls.Panel pnlAddIncidentAssociation;
		protected System.Web.UI.WebControls.RadioButton radIncidentById;
		protected System.Web.UI.WebControls.TextBox txtIncidentId;
		protected System.Web.UI.WebControls.RadioButton radIncidentByHistory;
		protected Branonor.ElsaLix.Web.ServerControls.ListBoxEx lstIncidents;
		protected Branonor.ElsaLix.Web.ServerControls.TextBoxEx txtIncidentComment;
		protected Branonor.ElsaLix.Web.ServerControls.ImageButtonEx btnIncidentAssociationBack;
		protected Branonor.ElsaLix.Web.ServerControls.ImageButtonEx btnIncidentAssociationAdd;
		protected Branonor.ElsaLix.Web.ServerControls.ImageButtonEx btnIncidentAssociationCancel;

		protected ArtifactLinkData artifactLinkDataSet;
		protected int projectId;
		protected int userId;

		/// <summary>
		/// Wires up the control events and sets up the create requirement panel
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			const string METHOD_NAME = CLASS_NAME + "Page_Load";
			Logger.LogEnteringEvent(METHOD_NAME);

			//Get the user and project id from the session
			userId = (int)Session["userId"];
			projectId = (int)Session["projectId"];

			//Wire up button events
			grdArtifactLinks.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.grdArtifactLinks_ItemCommand);
			btnAssociationAdd.Click += new System.Web.UI.ImageClickEventHandler(this.btnAssociationAdd_Click);
			btnAssociationCancel.Click += new System.Web.UI.ImageClickEventHandler(this.btnAssociationCancel_Click);

			btnIncidentAssociationAdd.Click += new System.Web.UI.ImageClickEventHandler(this.btnIncidentAssociationAdd_Click);
			btnIncidentAssociationBack.Click += new System.Web.UI.ImageClickEventHandler(this.btnIncidentAssociationBack_Click);
			btnIncidentAssociationCancel.Click += new System.Web.UI.ImageClickEventHandler(this.btnIncidentAssociationCancel_Click);

			btnRequirementAssociationAdd.Click += new System.Web.UI.ImageClickEventHandler(this.btnRequirementAssociationAdd_Click);
			btnRequirementAssociationBack.Click += new System.Web.UI.ImageClickEventHandler(this.btnRequirementAssociationBack_Click);
			btnRequirementAssociationCancel.Click += new System.Web.UI.ImageClickEventHandler(this.btnRequirementAssociationCancel_Click);
			btnCreateNewRequirement.Click += new EventHandler(btnCreateNewRequirement_Click);

			//See if we have authorization to create requirements
			Project projectAdapter = new Project();
			int projectRoleId = (int)Session["projectRoleId"];
			// The create-requirement panel is only offered on incidents, and only when the user's
			// project role may create requirements.
			if (ArtifactTypeEnum == ArtifactType.Incident && projectAdapter.IsAuthorized(projectRoleId, ArtifactType.Requirement, Project.Permission.Create))
			{
				pnlCreateRequirement.Visible = true;
			}
			else
			{
				pnlCreateRequirement.Visible = false;
			}

			Logger.LogExitingEvent(METHOD_NAME);
			Logger.Flush();
		}

		///<summary>Creates a new requirement in the project automatically filling in the
		/// fields from the incident that we are currently on</summary>
		private void btnCreateNewRequirement_Click(object sender, EventArgs e)
		{
			const string METHOD_NAME = CLASS_NAME + "btnCreateNewRequirement_Click";
			Logger.LogEnteringEvent(METHOD_NAME);

			Branonor.ElsaLix.Business.Requirement requirementAdapter = new Branonor.ElsaLix.Business.Requirement();
			//Get the id of the incident
			int incidentId = this.ArtifactId;
			//Get the user profile information from the session
			userId = (int)Session["userId"];

			//Create the new requirement
			requirementAdapter.CreateFromIncident(incidentId, userId);

			//Reload the links
			LoadAndBindData(true);

			Logger.LogExitingEvent(METHOD_NAME);
			Logger.Flush();
		}//btnCreateNewRequirement_Click

		
		/// <summary>
		/// Loads the data for the artifact, and binds the params to the controls. This is called
		/// when we're editing.
		/// </summary>
		/// <param name="dataBind">Whether to attempt to bind all the controls on the page to data</param>
		public void LoadAndBindData(bool dataBind)
		{
			// Always reloads the links from the database, so any unsaved grid state is dropped.
			ArtifactLink artifactLinkAdapter = new ArtifactLink();
			artifactLinkDataSet = artifactLinkAdapter.RetrieveByArtifactId(ArtifactTypeEnum, ArtifactId);

			//Handle binding of data with server-controls if this is the first load event
			grdArtifactLinks.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.grdArtifactLinks_ItemDataBound);

			if (dataBind)
			{
				DataBind();
			}

			//Determine whether the user control has data or not, this changes formatting
			HasData = (artifactLinkDataSet.ArtifactLink.Count > 0);
		}//LoadAndBindData

		#region Datagrid Event Handlers

		/// <summary>
		/// Handles the item commands for the artifact links datagrid
		/// </summary>
		/// <param name="source">The object that fired the event</param>
		/// <param name="e">The grid-specific event arguments</param>
		private void grdArtifactLinks_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// The logged method name is "Page_Load" here, not this handler's name.
			const string METHOD_NAME = CLASS_NAME + "Page_Load";
			Logger.LogEnteringEvent(METHOD_NAME);

			//Re-wire level2 events
			grdArtifactLinks.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.grdArtifactLinks_ItemDataBound);

			if (e.CommandName == "AddLink")
			{
				pnlAddAssociation.Visible = true;
				//Test steps can only be linked to incidents
				if (ArtifactTypeEnum == ArtifactType.TestStep)
				{
					// Test steps can only link to incidents, so the requirement option is disabled
					// and incident preselected.
					radIncident.Checked = true;
					radRequirement.Enabled = false;
				}
				else
				{
					radRequirement.Checked = true;
					radRequirement.Enabled = true;
				}
			}
			else if (e.CommandName == "DeleteLink")
			{
				//Delete all the links that have been selected
				ArrayList selectedRows = this.DecodeCheckBoxes(this.grdArtifactLinks, 0, 0, true);
				// An empty selection only sets the message when a message label exists; otherwise
				// nothing happens.
				if (selectedRows.Count == 0)
				{
					if (MessageLabelHandle != null)
						MessageLabelHandle.Text = "You need to select at least one association to Delete!";
				}
				else
				{
					//Step through the links and delete them
					ArtifactLink artifactLinkAdapter = new ArtifactLink();
					foreach (string row in selectedRows)
					{
						// Each selected key is "linkId:destId"; for example "12:45" gives link 12
						// and destination 45.
						string[] rowSegments = row.Split(':');
						int artifactLinkId = Int32.Parse(rowSegments[0]);
						int destId = Int32.Parse(rowSegments[1]);

						//See if it's a positive artifact link id
						if (artifactLinkId > 0)
						{
							// Rows with a link id of zero or below are not real links and are
							// skipped; their check boxes are also disabled on binding.
							artifactLinkAdapter.Delete(artifactLinkId);
						}
					}
					//Refresh the view
					artifactLinkDataSet = artifactLinkAdapter.RetrieveByArtifactId(ArtifactTypeEnum, ArtifactId);
					grdArtifactLinks.DataBind();
				}
			}
			else
			{
				//We need to parse the link command to see what we've selected, it contains the
				//type and id of the artifact
				ArtifactType destArtifactType = (ArtifactType)Int32.Parse(e.CommandName);
				int destArtifactId = Int32.Parse((string)e.CommandArgument);

				//Take us to the correct link based on the artifact type
				if (destArtifactType == ArtifactType.Requirement)
				{
					// Each redirect ends the request, so at most one of these branches takes
					// effect.
					Response.Redirect("RequirementDetails.aspx?requirementId=" + destArtifactId.ToString() + "&viewAssociations=true");
				}
				if (destArtifactType == ArtifactType.Incident)
				{
					Response.Redirect("IncidentDetails.aspx?incidentId=" + destArtifactId.ToString() + "&viewAssociations=true");
				}
				if (destArtifactType == ArtifactType.TestRun)
				{
					Response.Redirect("TestRunDetails.aspx?testRunId=" + destArtifactId.ToString());
				}
				if (destArtifactType == ArtifactType.TestStep)
				{
					Response.Redirect("TestStepDetails.aspx?testStepId=" + destArtifactId.ToString() + "&viewAssociations=true");
				}
			}

			Logger.LogExitingEvent(METHOD_NAME);
			Logger.Flush();
		}//grdArtifactLinks_ItemCommand

		//This function handles the formatting of the datagrid after binding
		private void grdArtifactLinks_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Header and footer rows have no data item, so only data rows are checked.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				//See if this artifact link does not have a real artifact link id
				if (((ArtifactLinkData.ArtifactLinkRow)  (((DataRowView)e.Item.DataItem).Row)).ArtifactLinkId < 0)
				{
					((CheckBox)e.Item.Cells[0].Controls[0]).Enabled = false;
				}
			}
		}//grdArtifactLinks_ItemDataBound

		#endregion

		#region Artifact Linking Events

		private void btnAssociationAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			//Show the appropriate next step
			if (radRequirement.Checked)
			{
				pnlAddRequirementAssociation.Visible = true;
				//Populate the requirements listbox and filter out this requirement
				Branonor.ElsaLix.Business.Requirement requirementAdapter = new Branonor.ElsaLix.Business.Requirement();
				// The listing excludes the current requirement so a requirement is not offered a
				// link to itself.
				RequirementData requirementDataSet = requirementAdapter.Retrieve(0, projectId, null);
				if (ArtifactTypeEnum == ArtifactType.Requirement)
				{
					requirementDataSet.Requirement.DefaultView.RowFilter = "RequirementId <> " + ArtifactId.ToString();
				}
				lstRequirements.DataSource = requirementDataSet.Requirement.DefaultView;
				lstRequirements.DataBind();
			}
			else
			{
				//Show the panel
				pnlAddIncidentAssociation.Visible = true;
				radIncidentById.Checked = true;
				//Populate the Incidents listbox
				Incident incidentAdapter = new Incident();
				Hashtable filters = new Hashtable();
				// Only the first page of 50 incidents by creation date, unfiltered, is shown in
				// the history list.
				IncidentData incidentDataSet = incidentAdapter.Retrieve(projectId, "CreationDate", false, 1, 50, filters);
				if (ArtifactTypeEnum == ArtifactType.Incident)
				{
					incidentDataSet.Incident.DefaultView.RowFilter = "IncidentId <> " + ArtifactId.ToString();
				}
				lstIncidents.DataSource = incidentDataSet.Incident.DefaultView;
				lstIncidents.DataBind();
			}
			pnlAddAssociation.Visible = false;
		}

		private void btnAssociationCancel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			//Cancel the operation
			pnlAddAssociation.Visible = false;
		}

		private void btnIncidentAssociationAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			userId = (int)Session["userId"];
			projectId = (int)Session["projectId"];
			int destId = -1;

			//handle the case where they enter an id manually
			if (radIncidentById.Checked)
			{
				// If there is no message label, an invalid id falls through to Int32.Parse below
				// and throws.
				if (txtIncidentId.Text == "" || !PageBase.IsInteger(txtIncidentId.Text))
				{
					if (MessageLabelHandle != null)
					{
						MessageLabelHandle.Text = "Please enter a valid incident id and try again.";
						return;
					}
				}
				destId = Int32.Parse(txtIncidentId.Text);
			}
			//Handle the case where we select from our history
			else
			{
				// Without a message label, an empty selection reaches Int32.Parse and throws.
				if (lstIncidents.SelectedValue == "" && MessageLabelHandle != null)
				{
					MessageLabelHandle.Text = "You need to select an Incident from the history list to link to.";
					return;
				}
				destId = Int32.Parse(lstIncidents.SelectedValue);
			}
			string comment = txtIncidentComment.Text;

			//Insert the link
			ArtifactLink artifactLinkAdapter = new ArtifactLink();
			try
			{
				// The business layer rejects missing, other-project, self and duplicate links by
				// throwing; each is shown as a message and the panel stays open.
				artifactLinkAdapter.Insert(projectId, ArtifactTypeEnum, this.ArtifactId, ArtifactType.Incident, destId, userId, comment);
				//Refresh the binding
				LoadAndBindData(true);
			}
			catch (ArtifactLinkDestNotFoundException)
			{
				if (MessageLabelHandle != null)
					MessageLabelHandle.Text = "The incident being linked to either does not exist or belongs to another project.";
				return;
			}
			catch (ArtifactLinkSelfReferentialException)
			{
				if (MessageLabelHandle != null)
					MessageLabelHandle.Text = "You cannot link to yourself. Please choose another Incident and try again.";
				return;
			}
			catch (ArtifactLinkDuplicateException)
			{
				if (MessageLabelHandle != null)
					MessageLabelHandle.Text = "The selected artifact is already associated. Please choose another incident and try again.";
				return;
			}

			// Only reached on success; the panel closes and the comment is cleared for the next
			// link.
			pnlAddIncidentAssociation.Visible = false;
			//Blank the controls for the next link added
			txtIncidentComment.Text = "";
		}

		private void btnIncidentAssociationBack_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			pnlAddIncidentAssociation.Visible = false;
			pnlAddAssociation.Visible = true;
		}

		private void btnRequirementAssociationBack_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			pnlAddRequirementAssociation.Visible = false;
			pnlAddAssociation.Visible = true;
		}

		private void btnIncidentAssociationCancel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			pnlAddIncidentAssociation.Visible = false;
			txtIncidentComment.Text = "";
			txtIncidentId.Text = "";
		}

		private void btnRequirementAssociationAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			userId = (int)Session["userId"];
			projectId = (int)Session["projectId"];
			// As with incidents, an empty selection only returns early when a message label
			// exists.
			if (lstRequirements.SelectedValue == "" && MessageLabelHandle != null)
			{
				MessageLabelHandle.Text = "You need to select a requirement to link to.";
				return;
			}
			int destId = Int32.Parse(lstRequirements.SelectedValue);
			string comment = txtRequirementComment.Text;

			//Insert the link
			ArtifactLink artifactLinkAdapter = new ArtifactLink();
			try
			{
				// Self links, summary requirements and duplicates come back as exceptions and are
				// shown as messages.
				artifactLinkAdapter.Insert(projectId, ArtifactTypeEnum, this.ArtifactId, ArtifactType.Requirement, destId, userId, comment);
				//Refresh the binding
				LoadAndBindData(true);
			}
			catch (ArtifactLinkSelfReferentialException)
			{
				if (MessageLabelHandle != null)
					MessageLabelHandle.Text = "You cannot link to yourself. Please choose another Requirement and try again.";
				return;
			}
			catch (ArtifactLinkSummaryItemException)
			{
				if (MessageLabelHandle != null)
					MessageLabelHandle.Text = "You cannot link to a summary Requirement. Please choose another Requirement and try again.";
				return;
			}
			catch (ArtifactLinkDuplicateException)
			{
				if (MessageLabelHandle != null)
					MessageLabelHandle.Text = "The selected artifact is already associated. Please choose another requirement and try again.";
				return;
			}

			pnlAddRequirementAssociation.Visible = false;
			//Blank the controls for the next link added
			txtRequirementComment.Text = "";
		}

		private void btnRequirementAssociationCancel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			pnlAddRequirementAssociation.Visible = false;
			txtRequirementComment.Text = "";
		}
		#endregion

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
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
}
