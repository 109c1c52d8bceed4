namespace Branonor.ElsaLix.Web.UserControls
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Branonor.ElsaLix.Common;
	using Branonor.ElsaLix.Business;
	using Branonor.ElsaLix.Web.ServerControls;
	using Branonor.ElsaLix.Business.DataAccess;
	using Branonor.ElsaLix.DataSets;

	/// <summary>
	/// Lets a user map releases to the current artifact with two list boxes; only test cases load
	/// or save any data.
	/// </summary>
	public class ReleaseSelector : ArtifactUserControlBase, IArtifactUserControl
	{
		private const string CLASS_NAME = "Branonor.ElsaLix.Web.UserControls.ReleaseSelector::";

		protected Branonor.ElsaLix.Web.ServerControls.ListBoxEx lstAvailableReleases;
		protected Branonor.ElsaLix.Web.ServerControls.ImageButtonEx btnAdd;
		protected Branonor.ElsaLix.Web.ServerControls.ImageButtonEx btnRemove;
		protected Branonor.ElsaLix.Web.ServerControls.ImageButtonEx btnRemoveAll;
		protected Branonor.ElsaLix.Web.ServerControls.ListBoxEx lstMappedReleases;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divTestCaseLegend;
		protected ReleaseData availableReleasesDataSet;
		protected ReleaseData mappedReleasesDataSet;
		protected int projectId;
		protected int userId;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			const string METHOD_NAME = CLASS_NAME + "Page_Load";
			Logger.LogEnteringEvent(METHOD_NAME);

			//Get the user and project id from the session
			userId = (int)Session["userId"];
			// These casts throw if the session has expired and the keys are missing.
			projectId = (int)Session["projectId"];

			//Display the legend if we are on a test case
			if (!IsPostBack)
			{
				// The legend is only set visible on the first load and relies on view state to
				// stay visible across postbacks.
				if (ArtifactTypeEnum == ArtifactType.TestCase)
				{
					divTestCaseLegend.Visible = true;
				}
			}

			//Wire up control events
			lstMappedReleases.DoubleClick += new System.EventHandler(this.lstMappedReleases_DoubleClick);
			// Handlers are wired on every load because Web Forms does not keep delegates between
			// requests; without this the clicks would not fire.
			btnAdd.Click += new System.Web.UI.ImageClickEventHandler(this.btnAdd_Click);
			btnRemove.Click += new System.Web.UI.ImageClickEventHandler(this.btnRemove_Click);
			btnRemoveAll.Click += new System.Web.UI.ImageClickEventHandler(this.btnRemoveAll_Click);

			//Set the artifact type for each button - used for authorization
			btnAdd.Authorized_ArtifactType = ArtifactTypeEnum;
			btnRemove.Authorized_ArtifactType = ArtifactTypeEnum;
			btnRemoveAll.Authorized_ArtifactType = ArtifactTypeEnum;

			Logger.LogExitingEvent(METHOD_NAME);
			Logger.Flush();
		}

		/// <summary>
		/// Handles the 'DoubleClick' event for the mapped releases listbox. This will
		/// cause a redirect to the release details page to view its coverage.
		/// </summary>
		private void lstMappedReleases_DoubleClick(object sender, System.EventArgs e)
		{
			const string METHOD_NAME = CLASS_NAME + "lstMappedReleases_DoubleClick";
			Logger.LogEnteringEvent(METHOD_NAME);

			// SelectedValue is empty when nothing is selected, so Int32.Parse throws in that case.
			int releaseId = Int32.Parse(lstMappedReleases.SelectedValue);
			// Response.Redirect ends the request, so the exit logging below does not run.
			Response.Redirect("ReleaseDetails.aspx?releaseId=" + releaseId.ToString() + "&viewCoverage=true");

			Logger.LogExitingEvent(METHOD_NAME);
			Logger.Flush();
		}

		private void btnAdd_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			const string METHOD_NAME = CLASS_NAME + "btnAdd_Click";
			Logger.LogEnteringEvent(METHOD_NAME);

			//move all the selected releases in the available list to the selected
			//list
			LoadAndBindData(false);
			// The lists are reloaded first so the adapter moves rows between fresh copies of both
			// datasets rather than stale ones.
			Release releaseAdapter = new Release();

			for (int i = 0; i < lstAvailableReleases.Items.Count; i++)
			{
				if (lstAvailableReleases.Items[i].Selected)
				{
					int releaseId = Int32.Parse(lstAvailableReleases.Items[i].Value);
					// Each selected release moves from the available dataset to the mapped
					// dataset; nothing is saved until Update.
					releaseAdapter.AddCoverage(releaseId, availableReleasesDataSet, mappedReleasesDataSet);
				}
			}
			// Save before rebinding so the lists show what was written.
			Update();
			lstAvailableReleases.DataBind();
			lstMappedReleases.DataBind();

			Logger.LogExitingEvent(METHOD_NAME);
			Logger.Flush();
		}

		private void btnRemove_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			const string METHOD_NAME = CLASS_NAME + "btnRemove_Click";
			Logger.LogEnteringEvent(METHOD_NAME);

			//move all the selected releases in the mapped list to the available
			//list
			LoadAndBindData(false);
			Release releaseAdapter = new Release();

			// If a folder coverage cannot be removed, the loop stops at that item; releases moved
			// before it are still saved by Update below.
			try
			{
				for (int i = 0; i < lstMappedReleases.Items.Count; i++)
				{
					if (lstMappedReleases.Items[i].Selected)
					{
						int releaseId = Int32.Parse(lstMappedReleases.Items[i].Value);
						releaseAdapter.RemoveCoverage(releaseId, mappedReleasesDataSet, availableReleasesDataSet);
					}
				}
			}
			catch (TestCaseFolderCoverageNotAllowed)
			{
				MessageLabelHandle.Text = "You cannot remove a test folder from the coverage list!";
			}

			Update();
			lstAvailableReleases.DataBind();
			lstMappedReleases.DataBind();

			Logger.LogExitingEvent(METHOD_NAME);
			Logger.Flush();
		}

		private void btnRemoveAll_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			const string METHOD_NAME = CLASS_NAME + "btnRemoveAll_Click";
			Logger.LogEnteringEvent(METHOD_NAME);

			//move all the releases in the mapped list to the available
			//list
			LoadAndBindData(false);
			Release releaseAdapter = new Release();

			try
			{
				// Every item is removed whether selected or not; the item list is not changed
				// during the loop, so the index stays valid.
				for (int i = 0; i < lstMappedReleases.Items.Count; i++)
				{
					int releaseId = Int32.Parse(lstMappedReleases.Items[i].Value);
					releaseAdapter.RemoveCoverage(releaseId, mappedReleasesDataSet, availableReleasesDataSet);
				}
			}
			catch (TestCaseFolderCoverageNotAllowed)
			{
				MessageLabelHandle.Text = "You cannot remove a test folder from the coverage list!";
			}

			Update();
			lstAvailableReleases.DataBind();
			lstMappedReleases.DataBind();

			Logger.LogExitingEvent(METHOD_NAME);
			Logger.Flush();
		}

		/// <summary>
		/// Updates the dataset in the database (for test cases only)
		/// </summary>
		protected void Update()
		{
			const string METHOD_NAME = CLASS_NAME + "Update";
			Logger.LogEnteringEvent(METHOD_NAME);

			// For any other artifact type this does nothing, so list changes are not persisted.
			Release releaseAdapter = new Release();
			//Update the database
			if (ArtifactTypeEnum == ArtifactType.TestCase)
			{
				releaseAdapter.SaveTestCoverage(
					projectId,
					ArtifactId,
					mappedReleasesDataSet);
			}

			Logger.LogExitingEvent(METHOD_NAME);
			Logger.Flush();
		}

		/// <summary>
		/// Refreshes both release datasets from the database; with dataBind false the caller binds
		/// only the lists it needs.
		/// </summary>
		public void LoadAndBindData(bool dataBind)
		{
			const string METHOD_NAME = CLASS_NAME + "LoadAndBindData";
			Logger.LogEnteringEvent(METHOD_NAME);

			//Get the user and project id from the session
			userId = (int)Session["userId"];
			projectId = (int)Session["projectId"];

			//Only Applies to test cases at the moment
			//Get the available tests and filter it
			if (ArtifactTypeEnum == ArtifactType.TestCase)
			{
				Release releaseAdapter = new Release();
				availableReleasesDataSet = releaseAdapter.RetrieveAvailableByTestCaseId(userId, projectId, ArtifactId);
				mappedReleasesDataSet = releaseAdapter.RetrieveMappedByTestCaseId(userId, projectId, ArtifactId);
				// HasData depends only on mapped releases; for non-test-case types it is left
				// unchanged.
				HasData = (mappedReleasesDataSet.Release.Count > 0);
			}

			if (dataBind)
			{
				DataBind();
			}

			Logger.LogExitingEvent(METHOD_NAME);
			Logger.Flush();
		}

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
