/*
 * Renders one report chart for the project held in session, picked by an integer chart type in the
 * query string, as either a line chart or a stacked histogram with an optional data grid below it.
 * On every request Page_Load reads the session values and the chart type and wires the button and
 * drop-down handlers; on the first request it also fills the date fields and the release and
 * incident-type data, then calls ConfigureMultiGraph, LoadChartData and a page-wide DataBind. On
 * postbacks each handler calls LoadChartData and then ConfigureMultiGraph. LoadChartData fetches
 * data, builds series and grid columns and picks a filter panel; ConfigureMultiGraph sets chart
 * visibility and binds whatever is shown. The two methods share state through protected fields:
 * the data sets, captionTitle and the group-by legend tables.
 */
#region Using Directives

using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Business.DataAccess;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataSets;
using Branonor.ElsaLix.Web.Classes;
using WebNavigation = Branonor.ElsaLix.Web.UserControls.GlobalNavigation.NavigationHighlightedLink;

#endregion


namespace Branonor.ElsaLix.Web
{
    /// <summary>
    /// This class handles the new reporting/management summary page.
    /// </summary>
    [Branonor.ElsaLix.Web.Attributes.HeaderSettings(WebNavigation.Reports, "", "8. Reports Center")]
	public partial class ChartViewer : PageLayout
	{
		//Members
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.ChartViewer::";
		/// <summary>
		/// One data set per artifact kind. Each LoadChartData call fills at most one of them,
		/// chosen by chartType, and points the chart and the grid at it.
		/// </summary>
		protected DataSet incidentDataSet, taskDataSet, requirementDataSet, testCaseDataSet, testRunDataSet;
        /// <summary>
        /// Set in Page_Load from the query string. Every branch in LoadChartData and
        /// ConfigureMultiGraph keys off this value. A value that matches no branch loads no data
        /// and leaves chart visibility unchanged.
        /// </summary>
        protected ChartTypes chartType;
        /// <summary>
        /// Assigned by whichever LoadChartData branch runs. Page_Load copies it into the breadcrumb
        /// and page title on the first request only, so LoadChartData must run before that step.
        /// </summary>
        protected string captionTitle;
        /// <summary>
        /// Incident types and releases are retrieved only on the first request, just before the
        /// page-wide DataBind. On postbacks these fields are not filled.
        /// </summary>
        protected IncidentData incidentTypeDataSet;
        protected ReleaseData releaseDataSet;
        /// <summary>
        /// Field list for the summary charts. It is fetched from the matching manager's
        /// RetrieveFieldsForReporting before the x-axis and group-by selections are read.
        /// </summary>
        protected DataSet artifactFieldDataSet;
		/// <summary>
		/// Legend tables built alongside the chart series. groupByDataSet holds Name and an HTML
		/// Color string for the summary charts. groupByDataSet2 holds Name and a CssClass for the
		/// coverage and test-run progress charts. Each is recreated from scratch whenever its
		/// branch runs.
		/// </summary>
		protected DataSet groupByDataSet, groupByDataSet2;
        /// <summary>
        /// Priority rows for the incident open-count, aging and turnaround charts. One stacked
        /// series is added per row, keyed by its PriorityId.
        /// </summary>
        protected IncidentData incidentPriorityDataSet;
        /// <summary>
        /// Both values are read from session on every request through an unboxing cast. A missing
        /// session entry therefore throws before any chart work starts.
        /// </summary>
        protected int userId, projectId;

        //Controls
        protected Repeater rptPriorityCaption;
        protected HyperLink lnkReportsHome;
        protected HyperLink lnkIncidentGraph1;
        protected HyperLink lnkIncidentGraph2;
        protected HyperLink lnkIncidentGraph3;
        protected HyperLink lnkIncidentGraph4;
        protected HyperLink lnkIncidentGraph5;
        protected HyperLink lnkIncidentGraph6;
        protected HtmlGenericControl Span1;
        protected HyperLink lnkRequirementGraph1;
        protected HyperLink lnkRequirementGraph2;
        protected HtmlGenericControl Span2;
        protected HyperLink lnkTestCaseGraph1;
        protected HyperLink lnkTestCaseGraph3;
        protected HyperLink lnkTestCaseGraph2;
        protected HtmlGenericControl Span3;
        protected HyperLink lnkTaskGraph1;
        protected HyperLink lnkTaskGraph2;
        protected HyperLink lnkTaskGraph3;
        protected HyperLink lnkTaskGraph4;
        /// <summary>
        /// Cleared at the start of every request, so a message shows only on the request that set
        /// it.
        /// </summary>
        protected Label lblMessage;
        protected ValidationSummary ValidationSummary1;
        /// <summary>
        /// LoadChartData hides all four filter panels first, and each chart branch then shows the
        /// panel that carries its inputs. Panel 1 serves the incident date-range and priority
        /// charts, panel 2 the summary charts, panel 3 the test-run progress rate, and panel 4 the
        /// task charts.
        /// </summary>
        protected Panel pnlFilters1;
        /// <summary>
        /// An empty selected value here means no incident-type filter. In that case the incident
        /// branches pass -1 instead of a parsed id.
        /// </summary>
        protected ServerControls.DropDownListEx ddlIncidentType;
        protected RadioButton radLast60Days;
        protected RadioButton radLast12Months;
        /// <summary>
        /// Prefilled with the current date on the first request. It is read back with
        /// DateTime.Parse under the current culture, so text that does not parse throws a
        /// FormatException inside LoadChartData.
        /// </summary>
        protected ServerControls.DateControl txtEndDate;
        protected Label lblDateFormat;
        /// <summary>
        /// Both compare validators are data-bound individually only in the Express branch of
        /// Page_Load; elsewhere they are bound by the page-wide DataBind.
        /// </summary>
        protected CompareValidator CompareValidator1;
        protected ServerControls.ImageButtonEx btnFilter;
        protected Panel pnlFilters2;
        protected ServerControls.DropDownListEx ddlArtifactFieldXAxis;
        protected ServerControls.DropDownListEx ddlArtifactFieldGroupBy;
        protected ServerControls.ImageButtonEx btnSelect;
        protected Panel pnlFilters3;
        /// <summary>
        /// Release filter read only by the test-run progress branch. The task charts read
        /// ddlReleaseFilter2 instead, and a change to that list reloads the chart.
        /// </summary>
        protected ServerControls.DropDownListEx ddlReleaseFilter;
        protected RadioButton radLast60Days2;
        protected RadioButton radLast12Months2;
        /// <summary>
        /// Same role as txtEndDate, but read only by the test-run progress-rate branch.
        /// </summary>
        protected ServerControls.DateControl txtEndDate2;
        protected Label Label1;
        protected CompareValidator Comparevalidator2;
        protected ServerControls.ImageButtonEx btnFilter2;
        protected Panel pnlFilters4;
        protected ServerControls.DropDownListEx ddlReleaseFilter2;
        protected ScriptManager ajxScriptManager;
        /// <summary>
        /// ConfigureMultiGraph makes at most one of these two charts visible for each chart type,
        /// and binds only the visible one.
        /// </summary>
        protected ServerControls.MultiGraph chtLineChart;
        protected ServerControls.MultiGraph chtStackedHistogram;
        /// <summary>
        /// While a chart is shown, exactly one of these two links is visible, chosen from the
        /// grid's visibility. When no chart is visible, both are hidden.
        /// </summary>
        protected ServerControls.LinkButtonEx btnShowDataGrid;
        protected ServerControls.LinkButtonEx btnHideDataGrid;
        /// <summary>
        /// LoadChartData adds this grid's columns in code for each chart type, taking the headers
        /// from the source table's column captions.
        /// </summary>
        protected ServerControls.DataGridEx grdChartData;

        /// <summary>
        /// Called when the page is loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(Object sender, EventArgs e)
		{
            const string METHOD_NAME = CLASS_NAME + "Page_Load";

            // Each entry point logs entry and exit and flushes the log, and every event handler
            // below follows the same pattern.
            Logger.LogEnteringEvent(METHOD_NAME);

            // The base PageLayout load runs before any session value or control is read here.
            base.Page_Load(sender, e);

            //Get the session variables
            userId = (Int32)Session["userId"];
            projectId = (Int32)Session["projectId"];

            //Get the chart type
            int chartTypeInt = Int32.Parse(Request.QueryString[PARAMETER_CHART_TYPE]);
            // Int32.Parse above throws if the parameter is absent or not numeric. The cast itself
            // accepts any integer, and a number with no matching ChartTypes member reaches no
            // branch below.
            this.chartType = (ChartTypes)chartTypeInt;

            //Add event handlers
			btnFilter.Click += new ImageClickEventHandler(this.btnFilter_Click);
			// Handlers are attached on every request, postbacks included. ASP.NET raises control
			// events after Load, so this wiring is in place when a click or selection change is
			// dispatched. Both filter buttons share btnFilter_Click.
			btnFilter2.Click += new ImageClickEventHandler(this.btnFilter_Click);
			btnSelect.Click += new ImageClickEventHandler(this.btnSelect_Click);
            btnShowDataGrid.Click += new EventHandler(this.btnShowDataGrid_Click);
            btnHideDataGrid.Click += new EventHandler(this.btnHideDataGrid_Click);
            // A release change on the task charts reloads through the same LoadChartData then
            // ConfigureMultiGraph sequence that the buttons use.
            ddlReleaseFilter2.SelectedIndexChanged += new EventHandler(ddlReleaseFilter2_SelectedIndexChanged);

            //Clear the error messages
            lblMessage.Text = "";

            //First see if we're loading or reloading this page
			if (!this.IsPostBack)
			{
                //See if we're dealing with express edition - which is NOT allowed to use
                //this feature
                if (Common.License.LicenseType == LicenseTypeEnum.Express
                    && Common.License.Number == 1)
                {
                    // With an Express license whose Number is 1, the page shows only a message.
                    // The label and both compare validators are bound individually, the charts and
                    // the first two filter panels are hidden, and Page_Load returns before any
                    // data is loaded.
                    this.lblMessage.Text = "This feature is not available in the Express edition.";
                    this.lblMessage.DataBind();
                    this.CompareValidator1.DataBind();
                    this.Comparevalidator2.DataBind();
                    this.chtLineChart.Visible = false;
                    this.chtStackedHistogram.Visible = false;
                    this.pnlFilters1.Visible = false;
                    this.pnlFilters2.Visible = false;
                    return;
                }

                //Update the user control labels with their caption
                //The Date format label will have the values derived from current culture

                this.lblDateFormat.Text = "(" + CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern.ToLower() + ")";
                // Both end-date boxes start at the current server time in FORMAT_DATE_EDITABLE.
                // The hint beside them is the culture's short date pattern in lower case, so under
                // en-US "M/d/yyyy" shows as "(m/d/yyyy)".
                this.txtEndDate.Text = string.Format(FORMAT_DATE_EDITABLE, System.DateTime.Now);
                this.txtEndDate2.Text = string.Format(FORMAT_DATE_EDITABLE, System.DateTime.Now);

				//Get the releases and incident types
                Release releaseManager = new Release();
                Incident incidentManager = new Incident();
                // These two lookups run only here, on the first request, so their fields are
                // filled before the page-wide DataBind below.
                this.releaseDataSet = releaseManager.RetrieveByProjectId(0, projectId, true);
                this.incidentTypeDataSet = incidentManager.RetrieveIncidentTypes(projectId, true);
                
                //Configure the graph
                ConfigureMultiGraph();

                //Bind the chart
                LoadChartData();
				// On the first request ConfigureMultiGraph runs before LoadChartData, the reverse
				// of the handlers' order, so the chart and grid sources are set only after it.
				// This page-wide DataBind then binds the whole control tree with those sources in
				// place. After it, captionTitle, already set by LoadChartData, is copied into the
				// header.
				DataBind();

                //Update the page header
                ((MasterPages.Main)Master).TstGlobalNavigation.BreadcrumbText = this.captionTitle;
                ((MasterPages.Main)Master).PageTitle = this.captionTitle;
			}

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
		}

        #region Event Handlers

        /// <summary>
        /// Called when they select a release from the drop-down
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ddlReleaseFilter2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs when the task-chart release filter changes. LoadChartData reads the new
            // ddlReleaseFilter2 value, and ConfigureMultiGraph must follow so that binding sees
            // the fresh data sources.
            const string METHOD_NAME = CLASS_NAME + "ddlReleaseFilter2_SelectedIndexChanged";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Populate the chart from the database
            LoadChartData();

            //Refresh chart display configuration
            ConfigureMultiGraph();

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();

        }

        /// <summary>
        /// Called when they select the Select button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		void  btnSelect_Click(object sender, ImageClickEventArgs e)
		{
            // Reloads a summary chart for the current x-axis and group-by choices. The stacked
            // histogram stays hidden while either drop-down is blank.
            const string METHOD_NAME = CLASS_NAME + "btnSelect_Click";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Populate the chart from the database
            LoadChartData();

            //Refresh chart display configuration
            ConfigureMultiGraph();

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Called when someone requests showing the underlying data grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnShowDataGrid_Click(object sender, EventArgs e)
        {
            // The grid is made visible before the reload because ConfigureMultiGraph reads that
            // flag to swap the links and to decide whether to bind the grid.
            const string METHOD_NAME = CLASS_NAME + "btnShowDataGrid_Click";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Configure and show the grid
            this.grdChartData.Visible = true;

            //Populate the chart from the database
            LoadChartData();

            //Refresh chart display configuration
            ConfigureMultiGraph();

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Called when someone requests hiding the data grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHideDataGrid_Click(object sender, EventArgs e)
        {
            // With the grid hidden, ConfigureMultiGraph shows the show link, hides this one and
            // skips binding the grid. LoadChartData still assigns the grid's source and columns.
            const string METHOD_NAME = CLASS_NAME + "btnHideDataGrid_Click";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Hide the grid
            this.grdChartData.Visible = false;

            //Populate the chart from the database
            LoadChartData();

            //Refresh chart display configuration
            ConfigureMultiGraph();

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
        }

        /// <summary>
        /// Called when they select the re-filter button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		void  btnFilter_Click(object sender, ImageClickEventArgs e)
		{
            // Shared by both filter buttons. The date-range and release inputs are read inside
            // LoadChartData, so nothing here depends on which button was clicked.
            const string METHOD_NAME = CLASS_NAME + "btnFilter_Click";

            Logger.LogEnteringEvent(METHOD_NAME);

            //Populate the chart from the database
            LoadChartData();

            //Refresh chart display configuration
            ConfigureMultiGraph();

            Logger.LogExitingEvent(METHOD_NAME);
            Logger.Flush();
        }
        #endregion

        #region Support Functions

        /// <summary>
        /// Generates a color that's good for a chart
        /// </summary>
        protected Color GenerateColor(int sequence)
        {
            // The hue steps by 20 per sequence number and wraps at 256. Sequence 1 gives 20, 12
            // gives 240, and 13 gives 260 % 256 = 4. Because 64 × 20 = 1280 = 5 × 256, sequences n
            // and n + 64 get the same hue, so a chart with more series than that repeats colors.
            float base_hue;
            base_hue = sequence * 20f;
            base_hue = base_hue % 256;

            // Only the hue changes between calls, since the other two components are fixed. The
            // resulting Color is used for the series fill and, through ColorTranslator.ToHtml, for
            // the legend rows.
            HSBColor hsbColor = new HSBColor(base_hue, 200, 200);
            return hsbColor.Color;
        }

        /// <summary>
        /// Configures the main chart
        /// </summary>
        protected void ConfigureMultiGraph()
        {
            //Configure the dataset we're getting from
            switch (this.chartType)
            {
                // Each case sets which chart is visible for the current chartType. For the
                // date-based charts it also sets the DataTextFormatString for the text labels. A
                // chart type with no case here leaves both visibility flags as they were.
                case ChartTypes.RequirementSummary:
                    // A summary chart stays hidden until both the x-axis and the group-by
                    // drop-downs have a selection. This matches LoadChartData, which gives the
                    // histogram a data source only in that case.
                    if (ddlArtifactFieldGroupBy.SelectedValue == "" || ddlArtifactFieldXAxis.SelectedValue == "")
                    {
                        chtStackedHistogram.Visible = false;
                    }
                    else
                    {
                        chtStackedHistogram.Visible = true;
                    }
                    chtLineChart.Visible = false;
                    // The requirement summary also shows pnlFilters4 here. When this runs after
                    // LoadChartData, as in the handlers, that panel stays visible alongside
                    // pnlFilters2.
                    pnlFilters4.Visible = true;
                    break;
                // Coverage has no filter inputs, so the histogram is shown unconditionally.
                case ChartTypes.RequirementCoverage:
                    chtLineChart.Visible = false;
                    chtStackedHistogram.Visible = true;
                    break;
                // Same visibility rule as the requirement summary, without the extra panel.
                case ChartTypes.TestCaseSummary:
                    if (ddlArtifactFieldGroupBy.SelectedValue == "" || ddlArtifactFieldXAxis.SelectedValue == "")
                    {
                        chtStackedHistogram.Visible = false;
                    }
                    else
                    {
                        chtStackedHistogram.Visible = true;
                    }
                    chtLineChart.Visible = false;
                    break;
                // Same visibility rule as the other summary charts.
                case ChartTypes.TestRunSummary:
                    if (ddlArtifactFieldGroupBy.SelectedValue == "" || ddlArtifactFieldXAxis.SelectedValue == "")
                    {
                        chtStackedHistogram.Visible = false;
                    }
                    else
                    {
                        chtStackedHistogram.Visible = true;
                    }
                    chtLineChart.Visible = false;
                    break;
                // Same visibility rule as the other summary charts.
                case ChartTypes.IncidentSummary:
                    if (ddlArtifactFieldGroupBy.SelectedValue == "" || ddlArtifactFieldXAxis.SelectedValue == "")
                    {
                        chtStackedHistogram.Visible = false;
                    }
                    else
                    {
                        chtStackedHistogram.Visible = true;
                    }
                    chtLineChart.Visible = false;
                    break;
                // The test-run progress rate draws stacked bars whose labels use
                // FORMAT_DATE_EDITABLE, the same format the end-date boxes are filled with.
                case ChartTypes.TestRunProgressRate:
                    chtLineChart.Visible = false;
                    chtStackedHistogram.DataTextFormatString = FORMAT_DATE_EDITABLE;
                    chtStackedHistogram.Visible = true;
                    break;
                // The incident progress-rate and cumulative-count charts use the line chart, and
                // the format applies to its Date labels.
                case ChartTypes.IncidentProgressRate:
                    chtLineChart.DataTextFormatString = FORMAT_DATE_EDITABLE;
                    chtLineChart.Visible = true;
                    chtStackedHistogram.Visible = false;
                    break;
                case ChartTypes.IncidentCumulativeCount:
                    chtLineChart.DataTextFormatString = FORMAT_DATE_EDITABLE;
                    chtLineChart.Visible = true;
                    chtStackedHistogram.Visible = false;
                    break;
                // The open-count, aging and turnaround charts draw stacked bars, one segment per
                // priority series added in LoadChartData.
                case ChartTypes.IncidentOpenCount:
                    chtStackedHistogram.DataTextFormatString = FORMAT_DATE_EDITABLE;
                    chtLineChart.Visible = false;
                    chtStackedHistogram.Visible = true;
                    break;
                case ChartTypes.IncidentAging:
                    chtStackedHistogram.DataTextFormatString = FORMAT_DATE_EDITABLE;
                    chtLineChart.Visible = false;
                    chtStackedHistogram.Visible = true;
                    break;
                case ChartTypes.IncidentTurnaround:
                    chtStackedHistogram.DataTextFormatString = FORMAT_DATE_EDITABLE;
                    chtLineChart.Visible = false;
                    chtStackedHistogram.Visible = true;
                    break;
                // Same visibility rule as the other summary charts.
                case ChartTypes.TaskSummary:
                    if (ddlArtifactFieldGroupBy.SelectedValue == "" || ddlArtifactFieldXAxis.SelectedValue == "")
                    {
                        chtStackedHistogram.Visible = false;
                    }
                    else
                    {
                        chtStackedHistogram.Visible = true;
                    }
                    chtLineChart.Visible = false;
                    break;
                // Velocity is the only task chart drawn as a line. Burnup and burndown use the
                // stacked histogram.
                case ChartTypes.TaskVelocity:
                    chtStackedHistogram.Visible = false;
                    chtLineChart.Visible = true;
                    break;
                case ChartTypes.TaskBurnUp:
                    chtStackedHistogram.Visible = true;
                    chtLineChart.Visible = false;
                    break;
                case ChartTypes.TaskBurnDown:
                    chtStackedHistogram.Visible = true;
                    chtLineChart.Visible = false;
                    break;
            }

            //Bind the charts
            if (chtLineChart.Visible)
            {
                // A chart is bound only while visible. For a summary chart with a blank drop-down,
                // that means no bind, and LoadChartData sets no data source for it.
                chtLineChart.DataBind();
            }
            if (chtStackedHistogram.Visible)
            {
                chtStackedHistogram.DataBind();
            }

            //Configure the show/hide datagrid links
            if (chtLineChart.Visible || chtStackedHistogram.Visible)
            {
                // The links toggle: a visible grid shows the hide link, and a hidden grid shows
                // the show link.
                if (this.grdChartData.Visible)
                {
                    //Hide more info link
                    this.btnShowDataGrid.Visible = false;

                    //Show less info link
                    this.btnHideDataGrid.Visible = true;
                }
                else
                {
                    //Show more info link
                    this.btnShowDataGrid.Visible = true;

                    //Hide less info link
                    this.btnHideDataGrid.Visible = false;
                }
            }
            else
            {
                //No graphs visible
                this.btnShowDataGrid.Visible = false;
                this.btnHideDataGrid.Visible = false;
            }

            //Bind the underlying data grid
            if (this.grdChartData.Visible)
            {
                // The grid is bound only while visible, using the source and columns LoadChartData
                // set for this chart type.
                this.grdChartData.DataBind();
            }
        }

        /// <summary>
        /// Loads the chart data from the database
        /// </summary>
        protected void LoadChartData()
        {
            //Hide all filter panels initially
            pnlFilters1.Visible = false;
            // All panels are hidden first so that only the branch matching chartType decides which
            // one appears. The branches are separate if statements, but a single chartType value
            // can match only one of them. If none matches, every panel stays hidden.
            pnlFilters2.Visible = false;
            pnlFilters3.Visible = false;
            pnlFilters4.Visible = false;

            //Next determine what data set to retrieve and bind relative to the chart type
            if (this.chartType == ChartTypes.RequirementSummary)
            {
                // In the summary branch the field list is always fetched, but the count query runs
                // only when both drop-downs hold a value. An empty choice leaves the chart without
                // a source and the grid without columns.
                Requirement requirementManager = new Requirement();
                captionTitle = "Requirements: Summary";

                //Show the right filter panel
                pnlFilters2.Visible = true;

                //Configure the column selection drop-downs
                this.artifactFieldDataSet = requirementManager.RetrieveFieldsForReporting();
                
                string xAxis = ddlArtifactFieldXAxis.SelectedValue;
                string groupBy = ddlArtifactFieldGroupBy.SelectedValue;
                if (xAxis != "" && groupBy != "")
                {
                    // The result must contain a RequirementCount table. Its XAxis column labels
                    // the bars, and every other column is read as one stacked series.
                    this.requirementDataSet = requirementManager.RetrieveSummaryCount(projectId, xAxis, groupBy);

                    //Bind the chart, etc.
                    this.chtStackedHistogram.DataSource = this.requirementDataSet;
                    this.chtStackedHistogram.DataMember = "RequirementCount";
                    this.chtStackedHistogram.DataTextField = "XAxis";
                    DataRow groupRow;
                    // The legend table is rebuilt on each call, with one row per series holding
                    // the column caption and the series color as an HTML string.
                    this.groupByDataSet = new DataSet();
                    this.groupByDataSet.Tables.Add("GroupBy");
                    this.groupByDataSet.Tables["GroupBy"].Columns.Add("Name", typeof(string));
                    this.groupByDataSet.Tables["GroupBy"].Columns.Add("Color", typeof(string));
                    for (int i = 0; i < requirementDataSet.Tables["RequirementCount"].Columns.Count; i++)
                    {
                        // Every column except XAxis becomes a stacked series, colored by
                        // GenerateColor with its column index. With XAxis first and three group
                        // columns, the series get hues 20, 40 and 60.
                        if (requirementDataSet.Tables["RequirementCount"].Columns[i].ColumnName != "XAxis")
                        {
                            Web.ServerControls.DataSeries dataSeries = new Web.ServerControls.DataSeries();
                            dataSeries.DataValueField = requirementDataSet.Tables["RequirementCount"].Columns[i].ColumnName;
                            dataSeries.CssClass = "BarChartBar";
                            dataSeries.BackgroundColor = this.GenerateColor(i);
                            this.chtStackedHistogram.DataSeriesItems.Add(dataSeries);

                            //Populate the group-by filter control
                            groupRow = this.groupByDataSet.Tables["GroupBy"].NewRow();
                            groupRow["Name"] = requirementDataSet.Tables["RequirementCount"].Columns[i].Caption;
                            // ColorTranslator.ToHtml turns the series color into an HTML color
                            // string, so the legend row matches the bar it describes.
                            groupRow["Color"] = System.Drawing.ColorTranslator.ToHtml(dataSeries.BackgroundColor);
                            this.groupByDataSet.Tables["GroupBy"].Rows.Add(groupRow);
                        }
                    }
                    this.chtStackedHistogram.HorizontalLegendSpan = 1;

                    //Bind the underlying data grid
                    this.grdChartData.DataSource = requirementDataSet.Tables["RequirementCount"];
                    // Grid headers are built by position. Column 0 takes the x-axis drop-down text
                    // over a blank sub-header. Column 1 takes the group-by text and spans
                    // Columns.Count - 1 header cells. Later columns get an empty header with span
                    // -1. Every column after 0 shows its caption as the sub-header, so with four
                    // columns, column 1's header spans 3.
                    for (int i = 0; i < requirementDataSet.Tables["RequirementCount"].Columns.Count; i++)
                    {
                        Web.ServerControls.BoundColumn dataGridCol = new Web.ServerControls.BoundColumn();
                        if (i == 0)
                        {
                            // SelectedItem is non-null here because SelectedValue was checked
                            // above, and SelectedValue returns an empty string when nothing is
                            // selected.
                            dataGridCol.HeaderText = ddlArtifactFieldXAxis.SelectedItem.Text;
                            dataGridCol.SubHeaderText = "&nbsp;";
                        }
                        else
                        {
                            if (i == 1)
                            {
                                dataGridCol.HeaderText = ddlArtifactFieldGroupBy.SelectedItem.Text;
                                dataGridCol.HeaderColumnSpan = requirementDataSet.Tables["RequirementCount"].Columns.Count - 1;
                            }
                            else
                            {
                                dataGridCol.HeaderText = "";
                                dataGridCol.HeaderColumnSpan = -1;
                            }
                            dataGridCol.SubHeaderText = requirementDataSet.Tables["RequirementCount"].Columns[i].Caption;
                        }
                        dataGridCol.DataField = requirementDataSet.Tables["RequirementCount"].Columns[i].ColumnName;
                        this.grdChartData.Columns.Add(dataGridCol);
                    }
                }
            }

            if (this.chartType == ChartTypes.RequirementCoverage)
            {
                // Coverage takes no filter, and -1 is passed as the second argument. In the
                // RequirementsCoverage table, the CoverageStatus column labels the bars and every
                // other column becomes a series.
                Requirement requirementManager = new Requirement();
                captionTitle = "Requirements: Coverage";

                //No need to show a filter panel or retrieve fields for this (only one option)
                this.requirementDataSet = requirementManager.RetrieveCoverageSummaryByImportance(projectId, -1);

                //Bind the chart, etc.
                this.chtStackedHistogram.DataSource = requirementDataSet;
                this.chtStackedHistogram.DataMember = "RequirementsCoverage";
                this.chtStackedHistogram.DataTextField = "CoverageStatus";
                DataRow groupRow;
                this.groupByDataSet2 = new DataSet();
                this.groupByDataSet2.Tables.Add("GroupBy");
                this.groupByDataSet2.Tables["GroupBy"].Columns.Add("Name", typeof(string));
                this.groupByDataSet2.Tables["GroupBy"].Columns.Add("CssClass", typeof(string));
                for (int i = 0; i < requirementDataSet.Tables["RequirementsCoverage"].Columns.Count; i++)
                {
                    if (requirementDataSet.Tables["RequirementsCoverage"].Columns[i].ColumnName != "CoverageStatus")
                    {
                        Web.ServerControls.DataSeries dataSeries = new Web.ServerControls.DataSeries();
                        dataSeries.DataValueField = requirementDataSet.Tables["RequirementsCoverage"].Columns[i].ColumnName;
						//Need to handle the case where the importance ID is 0
						int importanceId = Int32.Parse(requirementDataSet.Tables["RequirementsCoverage"].Columns[i].ColumnName);
						if (importanceId < 1)
						{
							dataSeries.CssClass = "ImportanceNone";
						}
						else
						{
							dataSeries.CssClass = GetImportanceCssClass(importanceId);
						}
                        this.chtStackedHistogram.DataSeriesItems.Add(dataSeries);

                        //Populate the group-by filter control
                        groupRow = this.groupByDataSet2.Tables["GroupBy"].NewRow();
                        // This legend row records a CSS class rather than a color, which is why
                        // this chart fills groupByDataSet2 instead of groupByDataSet.
                        groupRow["Name"] = requirementDataSet.Tables["RequirementsCoverage"].Columns[i].Caption;
                        groupRow["CssClass"] = GetImportanceCssClass(Int32.Parse(requirementDataSet.Tables["RequirementsCoverage"].Columns[i].ColumnName));
                        this.groupByDataSet2.Tables["GroupBy"].Rows.Add(groupRow);
                    }
                }
                this.chtStackedHistogram.HorizontalLegendSpan = 1;

                //Bind the underlying data grid
                this.grdChartData.DataSource = requirementDataSet.Tables["RequirementsCoverage"];
                // The sub-header row is turned off, and each column's caption is its only header,
                // unlike the two-level headers of the summary charts.
                this.grdChartData.ShowSubHeader = false;
                for (int i = 0; i < requirementDataSet.Tables["RequirementsCoverage"].Columns.Count; i++)
                {
                    Web.ServerControls.BoundColumn dataGridCol = new Web.ServerControls.BoundColumn();
                    dataGridCol.HeaderText = requirementDataSet.Tables["RequirementsCoverage"].Columns[i].Caption;
                    dataGridCol.DataField = requirementDataSet.Tables["RequirementsCoverage"].Columns[i].ColumnName;
                    this.grdChartData.Columns.Add(dataGridCol);
                }
            }

            if (this.chartType == ChartTypes.TestCaseSummary)
            {
                // Same flow as the requirement summary, using the test case manager and its
                // TestCaseCount table.
                TestCase testCaseManager = new TestCase();
                captionTitle = "Test Cases: Summary";

                //Show the right filter panel
                pnlFilters2.Visible = true;

                //Configure the column selection drop-downs
                this.artifactFieldDataSet = testCaseManager.RetrieveFieldsForReporting();
                
                string xAxis = ddlArtifactFieldXAxis.SelectedValue;
                string groupBy = ddlArtifactFieldGroupBy.SelectedValue;
                if (xAxis != "" && groupBy != "")
                {
                    // The returned set must hold a TestCaseCount table with an XAxis column. Every
                    // other column is colored and listed in the legend exactly as in the
                    // requirement summary.
                    this.testCaseDataSet = testCaseManager.RetrieveSummaryCount(projectId, xAxis, groupBy);

                    //Bind the chart, etc.
                    this.chtStackedHistogram.DataSource = this.testCaseDataSet;
                    this.chtStackedHistogram.DataMember = "TestCaseCount";
                    this.chtStackedHistogram.DataTextField = "XAxis";
                    DataRow groupRow;
                    this.groupByDataSet = new DataSet();
                    this.groupByDataSet.Tables.Add("GroupBy");
                    this.groupByDataSet.Tables["GroupBy"].Columns.Add("Name", typeof(string));
                    this.groupByDataSet.Tables["GroupBy"].Columns.Add("Color", typeof(string));
                    for (int i = 0; i < testCaseDataSet.Tables["TestCaseCount"].Columns.Count; i++)
                    {
                        if (testCaseDataSet.Tables["TestCaseCount"].Columns[i].ColumnName != "XAxis")
                        {
                            Web.ServerControls.DataSeries dataSeries = new Web.ServerControls.DataSeries();
                            dataSeries.DataValueField = testCaseDataSet.Tables["TestCaseCount"].Columns[i].ColumnName;
                            dataSeries.CssClass = "BarChartBar";
                            dataSeries.BackgroundColor = this.GenerateColor(i);
                            this.chtStackedHistogram.DataSeriesItems.Add(dataSeries);

                            //Populate the group-by filter control
                            groupRow = this.groupByDataSet.Tables["GroupBy"].NewRow();
                            groupRow["Name"] = testCaseDataSet.Tables["TestCaseCount"].Columns[i].Caption;
                            groupRow["Color"] = System.Drawing.ColorTranslator.ToHtml(dataSeries.BackgroundColor);
                            this.groupByDataSet.Tables["GroupBy"].Rows.Add(groupRow);
                        }
                    }
                    this.chtStackedHistogram.HorizontalLegendSpan = 1;

                    //Bind the underlying data grid
                    this.grdChartData.DataSource = testCaseDataSet.Tables["TestCaseCount"];
                    // Same positional two-level header layout as the requirement grid, spanning
                    // TestCaseCount's column count minus one.
                    for (int i = 0; i < testCaseDataSet.Tables["TestCaseCount"].Columns.Count; i++)
                    {
                        Web.ServerControls.BoundColumn dataGridCol = new Web.ServerControls.BoundColumn();
                        if (i == 0)
                        {
                            dataGridCol.HeaderText = ddlArtifactFieldXAxis.SelectedItem.Text;
                            dataGridCol.SubHeaderText = "&nbsp;";
                        }
                        else
                        {
                            if (i == 1)
                            {
                                dataGridCol.HeaderText = ddlArtifactFieldGroupBy.SelectedItem.Text;
                                dataGridCol.HeaderColumnSpan = testCaseDataSet.Tables["TestCaseCount"].Columns.Count - 1;
                            }
                            else
                            {
                                dataGridCol.HeaderText = "";
                                dataGridCol.HeaderColumnSpan = -1;

                            }
                            dataGridCol.SubHeaderText = testCaseDataSet.Tables["TestCaseCount"].Columns[i].Caption;
                        }
                        dataGridCol.DataField = testCaseDataSet.Tables["TestCaseCount"].Columns[i].ColumnName;
                        this.grdChartData.Columns.Add(dataGridCol);
                    }
                }
            }

            if (this.chartType == ChartTypes.TestRunSummary)
            {
                // Same flow as the other summary charts, using the test run manager and its
                // TestRunCount table.
                TestRun testRunManager = new TestRun();
                captionTitle = "Test Runs: Summary";

                //Show the right filter panel
                this.pnlFilters2.Visible = true;

                //Configure the column selection drop-downs
                this.artifactFieldDataSet = testRunManager.RetrieveFieldsForReporting();

                string xAxis = ddlArtifactFieldXAxis.SelectedValue;
                string groupBy = ddlArtifactFieldGroupBy.SelectedValue;
                if (xAxis != "" && groupBy != "")
                {
                    this.testRunDataSet = testRunManager.RetrieveSummaryCount(projectId, xAxis, groupBy);

                    //Bind the chart, etc.
                    this.chtStackedHistogram.DataSource = this.testRunDataSet;
                    this.chtStackedHistogram.DataMember = "TestRunCount";
                    this.chtStackedHistogram.DataTextField = "XAxis";
                    DataRow groupRow;
                    this.groupByDataSet = new DataSet();
                    this.groupByDataSet.Tables.Add("GroupBy");
                    this.groupByDataSet.Tables["GroupBy"].Columns.Add("Name", typeof(string));
                    this.groupByDataSet.Tables["GroupBy"].Columns.Add("Color", typeof(string));
                    for (int i = 0; i < testRunDataSet.Tables["TestRunCount"].Columns.Count; i++)
                    {
                        if (testRunDataSet.Tables["TestRunCount"].Columns[i].ColumnName != "XAxis")
                        {
                            Web.ServerControls.DataSeries dataSeries = new Web.ServerControls.DataSeries();
                            dataSeries.DataValueField = testRunDataSet.Tables["TestRunCount"].Columns[i].ColumnName;
                            dataSeries.CssClass = "BarChartBar";
                            dataSeries.BackgroundColor = this.GenerateColor(i);
                            this.chtStackedHistogram.DataSeriesItems.Add(dataSeries);

                            //Populate the group-by filter control
                            groupRow = this.groupByDataSet.Tables["GroupBy"].NewRow();
                            groupRow["Name"] = testRunDataSet.Tables["TestRunCount"].Columns[i].Caption;
                            groupRow["Color"] = System.Drawing.ColorTranslator.ToHtml(dataSeries.BackgroundColor);
                            this.groupByDataSet.Tables["GroupBy"].Rows.Add(groupRow);
                        }
                    }
                    this.chtStackedHistogram.HorizontalLegendSpan = 1;

                    //Bind the underlying data grid
                    this.grdChartData.DataSource = this.testRunDataSet.Tables["TestRunCount"];
                    // Same positional header layout as the other summary grids.
                    for (int i = 0; i < testRunDataSet.Tables["TestRunCount"].Columns.Count; i++)
                    {
                        Web.ServerControls.BoundColumn dataGridCol = new Web.ServerControls.BoundColumn();
                        if (i == 0)
                        {
                            dataGridCol.HeaderText = ddlArtifactFieldXAxis.SelectedItem.Text;
                            dataGridCol.SubHeaderText = "&nbsp;";
                        }
                        else
                        {
                            if (i == 1)
                            {
                                dataGridCol.HeaderText = ddlArtifactFieldGroupBy.SelectedItem.Text;
                                dataGridCol.HeaderColumnSpan = this.testRunDataSet.Tables["TestRunCount"].Columns.Count - 1;
                            }
                            else
                            {
                                dataGridCol.HeaderText = "";
                                dataGridCol.HeaderColumnSpan = -1;
                            }
                            dataGridCol.SubHeaderText = this.testRunDataSet.Tables["TestRunCount"].Columns[i].Caption;
                        }
                        dataGridCol.DataField = this.testRunDataSet.Tables["TestRunCount"].Columns[i].ColumnName;
                        this.grdChartData.Columns.Add(dataGridCol);
                    }
                }
            }

            if (this.chartType == ChartTypes.TestRunProgressRate)
            {
                // The progress rate uses pnlFilters3: the second end-date box, the first release
                // drop-down and the second pair of range radio buttons.
                TestRun testRunManager = new TestRun();
                captionTitle = "Test Runs: Progress Rate";

                //Show the right filter panel
                pnlFilters3.Visible = true;

                // DateTime.Parse uses the current culture, the same one whose pattern is shown as
                // the format hint, so unparsable text throws here.
                DateTime endDate = DateTime.Parse(txtEndDate2.Text);
                int releaseId = -1;
                // An empty release selection leaves releaseId at -1, which is passed on unchanged
                // to the query.
                if (ddlReleaseFilter.SelectedValue != "")
                {
                    releaseId = Int32.Parse(ddlReleaseFilter.SelectedValue);
                }

                // The two radio checks are independent. The data set is assigned only when one of
                // them is checked but is read unconditionally below, so one of the pair must be
                // checked.
                if (this.radLast60Days2.Checked)
                {
                    this.testRunDataSet = testRunManager.RetrieveCountByExecutionStatus(projectId, ReportingInterval.Last60Days, endDate, releaseId);
                }
                if (this.radLast12Months2.Checked)
                {
                    this.testRunDataSet = testRunManager.RetrieveCountByExecutionStatus(projectId, ReportingInterval.Last12Months, endDate, releaseId);
                }
                
                this.chtStackedHistogram.DataSource = this.testRunDataSet;
                this.chtStackedHistogram.DataMember = "TestRunCount";
                this.chtStackedHistogram.DataTextField = "Date";
                DataRow groupRow;
                this.groupByDataSet2 = new DataSet();
                this.groupByDataSet2.Tables.Add("GroupBy");
                this.groupByDataSet2.Tables["GroupBy"].Columns.Add("Name", typeof(string));
                this.groupByDataSet2.Tables["GroupBy"].Columns.Add("CssClass", typeof(string));
                for (int i = 0; i < testRunDataSet.Tables["TestRunCount"].Columns.Count; i++)
                {
                    if (testRunDataSet.Tables["TestRunCount"].Columns[i].ColumnName != "Date")
                    {
                        Web.ServerControls.DataSeries dataSeries = new Web.ServerControls.DataSeries();
                        dataSeries.DataValueField = testRunDataSet.Tables["TestRunCount"].Columns[i].ColumnName;
                        // Non-Date columns are named by integer ids. Each name is parsed and
                        // mapped to a CSS class, so a non-numeric column name throws a
                        // FormatException.
                        dataSeries.CssClass = GetExecutionStatusCssClass(Int32.Parse(testRunDataSet.Tables["TestRunCount"].Columns[i].ColumnName));
                        this.chtStackedHistogram.DataSeriesItems.Add(dataSeries);

                        //Populate the group-by filter control
                        groupRow = this.groupByDataSet2.Tables["GroupBy"].NewRow();
                        groupRow["Name"] = testRunDataSet.Tables["TestRunCount"].Columns[i].Caption;
                        groupRow["CssClass"] = GetExecutionStatusCssClass(Int32.Parse(testRunDataSet.Tables["TestRunCount"].Columns[i].ColumnName));
                        this.groupByDataSet2.Tables["GroupBy"].Rows.Add(groupRow);
                    }
                }
                // This chart uses a legend span of 5, against 1 for most of the other charts.
                this.chtStackedHistogram.HorizontalLegendSpan = 5;

                //Bind the underlying data grid
                this.grdChartData.DataSource = testRunDataSet.Tables["TestRunCount"];
                this.grdChartData.ShowSubHeader = false;
                for (int i = 0; i < testRunDataSet.Tables["TestRunCount"].Columns.Count; i++)
                {
                    Web.ServerControls.BoundColumn dataGridCol = new Web.ServerControls.BoundColumn();
                    dataGridCol.HeaderText = testRunDataSet.Tables["TestRunCount"].Columns[i].Caption;
                    dataGridCol.DataField = testRunDataSet.Tables["TestRunCount"].Columns[i].ColumnName;
                    this.grdChartData.Columns.Add(dataGridCol);
                }
            }
			
            if (this.chartType == ChartTypes.IncidentSummary)
            {
                // Same flow as the other summary charts, using the incident manager and its
                // IncidentCount table.
                Incident incidentManager = new Incident();
                captionTitle = "Incidents: Summary";

                //Show the right filter panel
                pnlFilters2.Visible = true;

                //Configure the column selection drop-downs
                this.artifactFieldDataSet = incidentManager.RetrieveFieldsForReporting();

                string xAxis = ddlArtifactFieldXAxis.SelectedValue;
                string groupBy = ddlArtifactFieldGroupBy.SelectedValue;
                if (xAxis != "" && groupBy != "")
                {
                    this.incidentDataSet = incidentManager.RetrieveSummaryCount(projectId, xAxis, groupBy);

                    //Bind the chart, etc.
                    this.chtStackedHistogram.DataSource = incidentDataSet;
                    this.chtStackedHistogram.DataMember = "IncidentCount";
                    this.chtStackedHistogram.DataTextField = "XAxis";
                    DataRow groupRow;
                    this.groupByDataSet = new DataSet();
                    this.groupByDataSet.Tables.Add("GroupBy");
                    this.groupByDataSet.Tables["GroupBy"].Columns.Add("Name", typeof(string));
                    this.groupByDataSet.Tables["GroupBy"].Columns.Add("Color", typeof(string));
                    for (int i = 0; i < incidentDataSet.Tables["IncidentCount"].Columns.Count; i++)
                    {
                        if (incidentDataSet.Tables["IncidentCount"].Columns[i].ColumnName != "XAxis")
                        {
                            Web.ServerControls.DataSeries dataSeries = new Web.ServerControls.DataSeries();
                            dataSeries.DataValueField = incidentDataSet.Tables["IncidentCount"].Columns[i].ColumnName;
                            dataSeries.CssClass = "BarChartBar";
                            dataSeries.BackgroundColor = this.GenerateColor(i);
                            this.chtStackedHistogram.DataSeriesItems.Add(dataSeries);

                            //Populate the group-by filter control
                            groupRow = this.groupByDataSet.Tables["GroupBy"].NewRow();
                            groupRow["Name"] = incidentDataSet.Tables["IncidentCount"].Columns[i].Caption;
                            groupRow["Color"] = System.Drawing.ColorTranslator.ToHtml(dataSeries.BackgroundColor);
                            this.groupByDataSet.Tables["GroupBy"].Rows.Add(groupRow);
                        }
                    }
                    this.chtStackedHistogram.HorizontalLegendSpan = 1;

                    //Bind the underlying data grid
                    this.grdChartData.DataSource = incidentDataSet.Tables["IncidentCount"];
                    // Same positional header layout as the other summary grids.
                    for (int i = 0; i < incidentDataSet.Tables["IncidentCount"].Columns.Count; i++)
                    {
                        Web.ServerControls.BoundColumn dataGridCol = new Web.ServerControls.BoundColumn();
                        if (i == 0)
                        {
                            dataGridCol.HeaderText = this.ddlArtifactFieldXAxis.SelectedItem.Text;
                            dataGridCol.SubHeaderText = "&nbsp;";
                        }
                        else
                        {
                            if (i == 1)
                            {
                                dataGridCol.HeaderText = this.ddlArtifactFieldGroupBy.SelectedItem.Text;
                                dataGridCol.HeaderColumnSpan = this.incidentDataSet.Tables["IncidentCount"].Columns.Count - 1;
                            }
                            else
                            {
                                dataGridCol.HeaderText = "";
                                dataGridCol.HeaderColumnSpan = -1;
                            }
                            dataGridCol.SubHeaderText = this.incidentDataSet.Tables["IncidentCount"].Columns[i].Caption;
                        }
                        dataGridCol.DataField = this.incidentDataSet.Tables["IncidentCount"].Columns[i].ColumnName;
                        this.grdChartData.Columns.Add(dataGridCol);
                    }
                }
            }

            if (this.chartType == ChartTypes.IncidentProgressRate)
            {
                Incident incidentManager = new Incident();
                captionTitle = "Incidents: Progress Rate";

                //Show the right filter panel
                pnlFilters1.Visible = true;

                //Bind the chart, etc.
                this.chtLineChart.DataSeriesItems[0].DataValueField = "DiscoveredCount";
                // The line chart must already hold at least two series. This branch only points
                // series 0 at DiscoveredCount and series 1 at ClosedCount, so the IncidentCount
                // table needs those columns plus Date.
                this.chtLineChart.DataSeriesItems[1].DataValueField = "ClosedCount";
                this.chtLineChart.DataTextField = "Date";
                // End date and incident type are read the same way in all three date-range
                // incident branches: the date is parsed under the current culture, and the type is
                // -1 when none is selected.
                DateTime endDate = DateTime.Parse(txtEndDate.Text);
                int incidentTypeId = -1;
                if (ddlIncidentType.SelectedValue != "")
                {
                    incidentTypeId = Int32.Parse(ddlIncidentType.SelectedValue);
                }
                // As in the test-run progress chart, incidentDataSet is set only when one radio is
                // checked, yet it is used unconditionally afterwards.
                if (this.radLast60Days.Checked)
                {
                    this.incidentDataSet = incidentManager.RetrieveDiscoveryCounts(projectId, ReportingInterval.Last60Days, endDate, incidentTypeId);
                }
                if (this.radLast12Months.Checked)
                {
                    this.incidentDataSet = incidentManager.RetrieveDiscoveryCounts(projectId, ReportingInterval.Last12Months, endDate, incidentTypeId);
                }
                this.chtLineChart.DataSource = this.incidentDataSet;
                this.chtLineChart.DataMember = "IncidentCount";

                //Display the chart data
                this.grdChartData.DataSource = this.incidentDataSet.Tables["IncidentCount"];
                this.grdChartData.ShowSubHeader = false;
                for (int i = 0; i < this.incidentDataSet.Tables["IncidentCount"].Columns.Count; i++)
                {
                    Web.ServerControls.BoundColumn dataGridCol = new Web.ServerControls.BoundColumn();
                    dataGridCol.HeaderText = this.incidentDataSet.Tables["IncidentCount"].Columns[i].Caption;
                    dataGridCol.DataField = this.incidentDataSet.Tables["IncidentCount"].Columns[i].ColumnName;
                    this.grdChartData.Columns.Add(dataGridCol);
                }
            }

            if (this.chartType == ChartTypes.IncidentCumulativeCount)
            {
                Incident incidentManager = new Incident();
                captionTitle = "Incidents: Cumulative Count";

                //Show the right filter panel
                pnlFilters1.Visible = true;

                //Bind the chart, etc.
                this.chtLineChart.DataSeriesItems[0].DataValueField = "OpenCount";
                // Same wiring as the progress rate, with series 0 on OpenCount and series 1 on
                // TotalCount, filled by RetrieveCumulativeCounts.
                this.chtLineChart.DataSeriesItems[1].DataValueField = "TotalCount";
                this.chtLineChart.DataTextField = "Date";
                DateTime endDate = DateTime.Parse(txtEndDate.Text);
                int incidentTypeId = -1;
                if (ddlIncidentType.SelectedValue != "")
                {
                    incidentTypeId = Int32.Parse(ddlIncidentType.SelectedValue);
                }
                if (this.radLast60Days.Checked)
                {
                    this.incidentDataSet = incidentManager.RetrieveCumulativeCounts(projectId, ReportingInterval.Last60Days, endDate, incidentTypeId);
                }
                if (this.radLast12Months.Checked)
                {
                    this.incidentDataSet = incidentManager.RetrieveCumulativeCounts(projectId, ReportingInterval.Last12Months, endDate, incidentTypeId);
                }
                this.chtLineChart.DataSource = this.incidentDataSet;
                this.chtLineChart.DataMember = "IncidentCount";

                //Display the chart data
                this.grdChartData.DataSource = this.incidentDataSet.Tables["IncidentCount"];
                this.grdChartData.ShowSubHeader = false;
                for (int i = 0; i < this.incidentDataSet.Tables["IncidentCount"].Columns.Count; i++)
                {
                    Web.ServerControls.BoundColumn dataGridCol = new Web.ServerControls.BoundColumn();
                    dataGridCol.HeaderText = this.incidentDataSet.Tables["IncidentCount"].Columns[i].Caption;
                    dataGridCol.DataField = this.incidentDataSet.Tables["IncidentCount"].Columns[i].ColumnName;
                    this.grdChartData.Columns.Add(dataGridCol);
                }
            }

            if (this.chartType == ChartTypes.IncidentOpenCount)
            {
                Incident incidentManager = new Incident();
                captionTitle = "Incidents: Open Count";

                //Show the right filter panel
                pnlFilters1.Visible = true;

                //First get the the priorities
                this.incidentPriorityDataSet = incidentManager.RetrieveIncidentPriorities(projectId, true);

                //Bind the chart, etc.
                this.chtStackedHistogram.DataTextField = "Date";
                //Note we do not bind the data series until we've identified how many different
                //priorities exist in the system.....
                for (int i = 0; i < this.incidentPriorityDataSet.IncidentPriority.Count; i++)
                {
                    // One stacked series is added per priority row, in the rows' order, with
                    // DataValueField set to the PriorityId as text. The IncidentCount table
                    // therefore needs a column named by each priority id.
                    Web.ServerControls.DataSeries dataSeries = new Web.ServerControls.DataSeries();
                    dataSeries.DataValueField = this.incidentPriorityDataSet.IncidentPriority[i].PriorityId.ToString();
                    dataSeries.CssClass = "BarChartBar";
                    dataSeries.BackgroundColor = System.Drawing.Color.FromName("#" + incidentPriorityDataSet.IncidentPriority[i].Color);
                    this.chtStackedHistogram.DataSeriesItems.Add(dataSeries);
                }
                this.chtStackedHistogram.HorizontalLegendSpan = 5;

                // The series are built before the counts are fetched. They only name columns, and
                // the data source is attached afterwards, so the order is free.
                DateTime endDate = DateTime.Parse(txtEndDate.Text);
                int incidentTypeId = -1;
                if (ddlIncidentType.SelectedValue != "")
                {
                    incidentTypeId = Int32.Parse(ddlIncidentType.SelectedValue);
                }
                if (this.radLast60Days.Checked)
                {
                    this.incidentDataSet = incidentManager.RetrieveOpenCountsByPriority(projectId, ReportingInterval.Last60Days, endDate, incidentTypeId);
                }
                if (this.radLast12Months.Checked)
                {
                    this.incidentDataSet = incidentManager.RetrieveOpenCountsByPriority(projectId, ReportingInterval.Last12Months, endDate, incidentTypeId);
                }
                this.chtStackedHistogram.DataSource = this.incidentDataSet;
                this.chtStackedHistogram.DataMember = "IncidentCount";

                //Display the chart data
                this.grdChartData.DataSource = this.incidentDataSet.Tables["IncidentCount"];
                this.grdChartData.ShowSubHeader = false;
                for (int i = 0; i < this.incidentDataSet.Tables["IncidentCount"].Columns.Count; i++)
                {
                    Web.ServerControls.BoundColumn dataGridCol = new Web.ServerControls.BoundColumn();
                    dataGridCol.HeaderText = this.incidentDataSet.Tables["IncidentCount"].Columns[i].Caption;
                    dataGridCol.DataField = this.incidentDataSet.Tables["IncidentCount"].Columns[i].ColumnName;
                    this.grdChartData.Columns.Add(dataGridCol);
                }
            }

            if (this.chartType == ChartTypes.IncidentAging)
            {
                // Aging uses the same per-priority series as the open count but has no date range.
                // RetrieveAgingByPriority takes only the project and the incident type, and the
                // Age column labels the bars.
                Incident incidentManager = new Incident();
                captionTitle = "Incidents: Aging";

                //Show the right filter panel
                pnlFilters1.Visible = true;

                //First get the the priorities
                this.incidentPriorityDataSet = incidentManager.RetrieveIncidentPriorities(projectId, true);

                //Bind the chart, etc.
                this.chtStackedHistogram.DataTextField = "Age";
                //Note we do not bind the data series until we've identified how many different
                //priorities exist in the system.....
                for (int i = 0; i < this.incidentPriorityDataSet.IncidentPriority.Count; i++)
                {
                    Web.ServerControls.DataSeries dataSeries = new Web.ServerControls.DataSeries();
                    dataSeries.DataValueField = this.incidentPriorityDataSet.IncidentPriority[i].PriorityId.ToString();
                    dataSeries.CssClass = "BarChartBar";
                    dataSeries.BackgroundColor = System.Drawing.Color.FromName("#" + incidentPriorityDataSet.IncidentPriority[i].Color);
                    this.chtStackedHistogram.DataSeriesItems.Add(dataSeries);
                }
                this.chtStackedHistogram.HorizontalLegendSpan = 1;

                int incidentTypeId = -1;
                if (ddlIncidentType.SelectedValue != "")
                {
                    incidentTypeId = Int32.Parse(ddlIncidentType.SelectedValue);
                }
                this.incidentDataSet = incidentManager.RetrieveAgingByPriority(projectId, incidentTypeId);
                this.chtStackedHistogram.DataSource = this.incidentDataSet;
                this.chtStackedHistogram.DataMember = "IncidentAging";

                //Disable the date range fields, since they are not used by this report
                radLast60Days.Enabled = false;
                // The date controls in pnlFilters1 are disabled and the end-date box is restyled
                // as read-only because this report ignores them. No code in this class sets them
                // back to enabled.
                radLast12Months.Enabled = false;
                txtEndDate.Enabled = false;
                txtEndDate.CssClass = "ReadOnlyTextBox";

                //Display the chart data
                this.grdChartData.DataSource = this.incidentDataSet.Tables["IncidentAging"];
                this.grdChartData.ShowSubHeader = false;
                for (int i = 0; i < this.incidentDataSet.Tables["IncidentAging"].Columns.Count; i++)
                {
                    Web.ServerControls.BoundColumn dataGridCol = new Web.ServerControls.BoundColumn();
                    dataGridCol.HeaderText = this.incidentDataSet.Tables["IncidentAging"].Columns[i].Caption;
                    dataGridCol.DataField = this.incidentDataSet.Tables["IncidentAging"].Columns[i].ColumnName;
                    this.grdChartData.Columns.Add(dataGridCol);
                }
            }

            if (this.chartType == ChartTypes.IncidentTurnaround)
            {
                // Turnaround mirrors aging: the Turnaround column labels the bars, and
                // RetrieveTurnaroundByPriority fills the IncidentTurnaround table.
                Incident incidentManager = new Incident();
                captionTitle = "Incidents: Turnaround Time";

                //Show the right filter panel
                pnlFilters1.Visible = true;

                //First get the the priorities
                this.incidentPriorityDataSet = incidentManager.RetrieveIncidentPriorities(projectId, true);

                //Bind the chart, etc.
                this.chtStackedHistogram.DataTextField = "Turnaround";
                //Note we do not bind the data series until we've identified how many different
                //priorities exist in the system.....
                for (int i = 0; i < this.incidentPriorityDataSet.IncidentPriority.Count; i++)
                {
                    Web.ServerControls.DataSeries dataSeries = new Web.ServerControls.DataSeries();
                    dataSeries.DataValueField = this.incidentPriorityDataSet.IncidentPriority[i].PriorityId.ToString();
                    dataSeries.CssClass = "BarChartBar";
                    dataSeries.BackgroundColor = System.Drawing.Color.FromName("#" + incidentPriorityDataSet.IncidentPriority[i].Color);
                    this.chtStackedHistogram.DataSeriesItems.Add(dataSeries);
                }
                this.chtStackedHistogram.HorizontalLegendSpan = 1;

                int incidentTypeId = -1;
                if (ddlIncidentType.SelectedValue != "")
                {
                    incidentTypeId = Int32.Parse(ddlIncidentType.SelectedValue);
                }
                this.incidentDataSet = incidentManager.RetrieveTurnaroundByPriority(projectId, incidentTypeId);
                this.chtStackedHistogram.DataSource = this.incidentDataSet;
                this.chtStackedHistogram.DataMember = "IncidentTurnaround";

                //Disable the date range fields, since they are not used by this report
                radLast60Days.Enabled = false;
                radLast12Months.Enabled = false;
                txtEndDate.Enabled = false;
                // As for aging, the unused date-range inputs are disabled and the end-date box is
                // restyled.
                txtEndDate.CssClass = "ReadOnlyTextBox";

                //Display the chart data
                this.grdChartData.DataSource = this.incidentDataSet.Tables["IncidentTurnaround"];
                this.grdChartData.ShowSubHeader = false;
                for (int i = 0; i < this.incidentDataSet.Tables["IncidentTurnaround"].Columns.Count; i++)
                {
                    Web.ServerControls.BoundColumn dataGridCol = new Web.ServerControls.BoundColumn();
                    dataGridCol.HeaderText = this.incidentDataSet.Tables["IncidentTurnaround"].Columns[i].Caption;
                    dataGridCol.DataField = this.incidentDataSet.Tables["IncidentTurnaround"].Columns[i].ColumnName;
                    this.grdChartData.Columns.Add(dataGridCol);
                }
            }

            if (this.chartType == ChartTypes.TaskSummary)
            {
                // Same summary flow as the other artifacts, using the task manager and its
                // TaskCount table.
                Branonor.ElsaLix.Business.Task taskManager = new Branonor.ElsaLix.Business.Task();
                captionTitle = "Tasks: Summary";

                //Show the right filter panel
                pnlFilters2.Visible = true;

                //Configure the column selection drop-downs
                this.artifactFieldDataSet = taskManager.RetrieveFieldsForReporting();
                
                string xAxis = ddlArtifactFieldXAxis.SelectedValue;
                string groupBy = ddlArtifactFieldGroupBy.SelectedValue;
                if (xAxis != "" && groupBy != "")
                {
                    this.taskDataSet = taskManager.RetrieveSummaryCount(projectId, xAxis, groupBy);

                    //Bind the chart, etc.
                    this.chtStackedHistogram.DataSource = this.taskDataSet;
                    this.chtStackedHistogram.DataMember = "TaskCount";
                    this.chtStackedHistogram.DataTextField = "XAxis";
                    DataRow groupRow;
                    this.groupByDataSet = new DataSet();
                    this.groupByDataSet.Tables.Add("GroupBy");
                    this.groupByDataSet.Tables["GroupBy"].Columns.Add("Name", typeof(string));
                    this.groupByDataSet.Tables["GroupBy"].Columns.Add("Color", typeof(string));
                    for (int i = 0; i < taskDataSet.Tables["TaskCount"].Columns.Count; i++)
                    {
                        if (taskDataSet.Tables["TaskCount"].Columns[i].ColumnName != "XAxis")
                        {
                            Web.ServerControls.DataSeries dataSeries = new Web.ServerControls.DataSeries();
                            dataSeries.DataValueField = taskDataSet.Tables["TaskCount"].Columns[i].ColumnName;
                            dataSeries.CssClass = "BarChartBar";
                            dataSeries.BackgroundColor = this.GenerateColor(i);
                            this.chtStackedHistogram.DataSeriesItems.Add(dataSeries);

                            //Populate the group-by filter control
                            groupRow = this.groupByDataSet.Tables["GroupBy"].NewRow();
                            groupRow["Name"] = taskDataSet.Tables["TaskCount"].Columns[i].Caption;
                            groupRow["Color"] = System.Drawing.ColorTranslator.ToHtml(dataSeries.BackgroundColor);
                            this.groupByDataSet.Tables["GroupBy"].Rows.Add(groupRow);
                        }
                    }
                    this.chtStackedHistogram.HorizontalLegendSpan = 1;

                    //Bind the underlying data grid
                    this.grdChartData.DataSource = taskDataSet.Tables["TaskCount"];
                    // Same positional header layout as the other summary grids.
                    for (int i = 0; i < taskDataSet.Tables["TaskCount"].Columns.Count; i++)
                    {
                        Web.ServerControls.BoundColumn dataGridCol = new Web.ServerControls.BoundColumn();
                        if (i == 0)
                        {
                            dataGridCol.HeaderText = ddlArtifactFieldXAxis.SelectedItem.Text;
                            dataGridCol.SubHeaderText = "&nbsp;";
                        }
                        else
                        {
                            if (i == 1)
                            {
                                dataGridCol.HeaderText = ddlArtifactFieldGroupBy.SelectedItem.Text;
                                dataGridCol.HeaderColumnSpan = taskDataSet.Tables["TaskCount"].Columns.Count - 1;
                            }
                            else
                            {
                                dataGridCol.HeaderText = "";
                                dataGridCol.HeaderColumnSpan = -1;
                            }
                            dataGridCol.SubHeaderText = taskDataSet.Tables["TaskCount"].Columns[i].Caption;
                        }
                        dataGridCol.DataField = taskDataSet.Tables["TaskCount"].Columns[i].ColumnName;
                        this.grdChartData.Columns.Add(dataGridCol);
                    }
                }
            }

            if (this.chartType == ChartTypes.TaskVelocity)
            {
                // Velocity reads the release drop-down in pnlFilters4, and -1 is passed when no
                // release is chosen.
                Branonor.ElsaLix.Business.Task taskManager = new Branonor.ElsaLix.Business.Task();
                captionTitle = "Tasks: Velocity";

                //Show the right filter panel
                pnlFilters4.Visible = true;

                //Bind the chart, etc.
                this.chtLineChart.DataSeriesItems[0].DataValueField = "ExpectedVelocity";
                // As in the incident line charts, the two existing line series are retargeted,
                // here to ExpectedVelocity and ActualVelocity, with XAxis as labels.
                this.chtLineChart.DataSeriesItems[1].DataValueField = "ActualVelocity";
                this.chtLineChart.HorizontalLegendSpan = 1;
                this.chtLineChart.DataTextField = "XAxis";
                int releaseId = -1;
                if (this.ddlReleaseFilter2.SelectedValue != "")
                {
                    releaseId = Int32.Parse(this.ddlReleaseFilter2.SelectedValue);
                }
                string xAxisCaption;
                // RetrieveVelocity also returns, through xAxisCaption, the header text used for
                // the grid's x-axis column.
                this.taskDataSet = taskManager.RetrieveVelocity(projectId, releaseId, out xAxisCaption);
                this.chtLineChart.DataSource = this.taskDataSet;
                this.chtLineChart.DataMember = "Velocity";

                //Display the chart data
                this.grdChartData.DataSource = this.taskDataSet.Tables["Velocity"];
                this.grdChartData.ShowSubHeader = false;
                for (int i = 0; i < this.taskDataSet.Tables["Velocity"].Columns.Count; i++)
                {
                    Web.ServerControls.BoundColumn dataGridCol = new Web.ServerControls.BoundColumn();
                    // The column whose caption matches "xaxis" after ToLower takes xAxisCaption as
                    // its header. All other columns keep their own captions.
                    if (this.taskDataSet.Tables["Velocity"].Columns[i].Caption.ToLower() == "xaxis")
                    {
                        dataGridCol.HeaderText = xAxisCaption;
                    }
                    else
                    {
                        dataGridCol.HeaderText = this.taskDataSet.Tables["Velocity"].Columns[i].Caption;

                    }
                    dataGridCol.DataField = this.taskDataSet.Tables["Velocity"].Columns[i].ColumnName;
                    this.grdChartData.Columns.Add(dataGridCol);
                }
            }

            if (this.chartType == ChartTypes.TaskBurnUp)
            {
                Branonor.ElsaLix.Business.Task taskManager = new Branonor.ElsaLix.Business.Task();
                captionTitle = "Tasks: Burnup";

                //Show the right filter panel
                pnlFilters4.Visible = true;

                //Bind the chart, etc.
                Web.ServerControls.DataSeries dataSeries = new Web.ServerControls.DataSeries();
                // Four series are stacked in this fixed order, each with a CSS class equal to its
                // data column. The Burnup table must therefore contain all four effort columns
                // plus XAxis.
                dataSeries.DataValueField = "EffortOnTime";
                dataSeries.CssClass = "EffortOnTime";
                this.chtStackedHistogram.DataSeriesItems.Add(dataSeries);
                dataSeries = new Web.ServerControls.DataSeries();
                dataSeries.DataValueField = "EffortLateFinish";
                dataSeries.CssClass = "EffortLateFinish";
                this.chtStackedHistogram.DataSeriesItems.Add(dataSeries);
                dataSeries = new Web.ServerControls.DataSeries();
                dataSeries.DataValueField = "EffortLateStart";
                dataSeries.CssClass = "EffortLateStart";
                this.chtStackedHistogram.DataSeriesItems.Add(dataSeries);
                dataSeries = new Web.ServerControls.DataSeries();
                dataSeries.DataValueField = "EffortNotStart";
                dataSeries.CssClass = "EffortNotStart";
                this.chtStackedHistogram.DataSeriesItems.Add(dataSeries);
                this.chtStackedHistogram.HorizontalLegendSpan = 1;
                this.chtStackedHistogram.DataTextField = "XAxis";
                int releaseId = -1;
                if (this.ddlReleaseFilter2.SelectedValue != "")
                {
                    releaseId = Int32.Parse(this.ddlReleaseFilter2.SelectedValue);
                }
                string xAxisCaption;
                // Same release handling and caption out-parameter as velocity, through
                // RetrieveBurnup.
                this.taskDataSet = taskManager.RetrieveBurnup(projectId, releaseId, out xAxisCaption);
                this.chtStackedHistogram.DataSource = this.taskDataSet;
                this.chtStackedHistogram.DataMember = "Burnup";

                //Display the chart data
                this.grdChartData.DataSource = this.taskDataSet.Tables["Burnup"];
                this.grdChartData.ShowSubHeader = false;
                for (int i = 0; i < this.taskDataSet.Tables["Burnup"].Columns.Count; i++)
                {
                    Web.ServerControls.BoundColumn dataGridCol = new Web.ServerControls.BoundColumn();
                    if (this.taskDataSet.Tables["Burnup"].Columns[i].Caption.ToLower() == "xaxis")
                    {
                        dataGridCol.HeaderText = xAxisCaption;
                    }
                    else
                    {
                        dataGridCol.HeaderText = this.taskDataSet.Tables["Burnup"].Columns[i].Caption;

                    }
                    dataGridCol.DataField = this.taskDataSet.Tables["Burnup"].Columns[i].ColumnName;
                    this.grdChartData.Columns.Add(dataGridCol);
                }
            }

            if (this.chartType == ChartTypes.TaskBurnDown)
            {
                Branonor.ElsaLix.Business.Task taskManager = new Branonor.ElsaLix.Business.Task();
                captionTitle = "Tasks: Burndown";

                //Show the right filter panel
                pnlFilters4.Visible = true;

                //Bind the chart, etc.
                Web.ServerControls.DataSeries dataSeries = new Web.ServerControls.DataSeries();
                // Burndown draws a single RemainingEffort series for each x-axis value in the
                // Burndown table.
                dataSeries.DataValueField = "RemainingEffort";
                dataSeries.CssClass = "RemainingEffort";
                this.chtStackedHistogram.DataSeriesItems.Add(dataSeries);
                this.chtStackedHistogram.HorizontalLegendSpan = 1;
                this.chtStackedHistogram.DataTextField = "XAxis";
                int releaseId = -1;
                if (this.ddlReleaseFilter2.SelectedValue != "")
                {
                    releaseId = Int32.Parse(this.ddlReleaseFilter2.SelectedValue);
                }
                string xAxisCaption;
                this.taskDataSet = taskManager.RetrieveBurndown(projectId, releaseId, out xAxisCaption);
                this.chtStackedHistogram.DataSource = this.taskDataSet;
                this.chtStackedHistogram.DataMember = "Burndown";

                //Display the chart data
                this.grdChartData.DataSource = this.taskDataSet.Tables["Burndown"];
                this.grdChartData.ShowSubHeader = false;
                for (int i = 0; i < this.taskDataSet.Tables["Burndown"].Columns.Count; i++)
                {
                    Web.ServerControls.BoundColumn dataGridCol = new Web.ServerControls.BoundColumn();
                    // The grid headers use the same XAxis caption swap as velocity and burnup.
                    if (this.taskDataSet.Tables["Burndown"].Columns[i].Caption.ToLower() == "xaxis")
                    {
                        dataGridCol.HeaderText = xAxisCaption;
                    }
                    else
                    {
                        dataGridCol.HeaderText = this.taskDataSet.Tables["Burndown"].Columns[i].Caption;

                    }
                    dataGridCol.DataField = this.taskDataSet.Tables["Burndown"].Columns[i].ColumnName;
                    this.grdChartData.Columns.Add(dataGridCol);
                }
            }
        }

        #endregion
    }
}
