/*
 * Renders a simple bar chart as nested HTML tables and can fill itself either from explicit Add
 * calls or by data binding. Bars are stored as BarChartItem objects in an ArrayList kept in view
 * state, and Render draws whatever that list holds. DataBind resolves DataSource and DataMember to
 * an enumerable and makes two passes over it: the first sets Maximum and the value total, the
 * second calls Add for each row with a tooltip. Caption and footer templates are instantiated into
 * child containers in CreateChildControls and moved into table cells at render time. Two events
 * let a page adjust the outer table and each bar row as they are built.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Branonor.ElsaLix.Web.ServerControls.Design;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// BarChart control. Represents a simple bar chart to display 
    /// non comparative data.
    /// </summary>
    /// <remarks>
    /// Modified to also support data-binding
    /// </remarks>
    [
    ToolboxData("<{0}:BarChart runat=server></{0}:BarChart>"),
    Designer(typeof(BarChartDesigner))
    ]
    public class BarChart : WebControl, INamingContainer
    {
        /// <summary>
        /// Index given to the next bar by Add, then incremented. LoadBarChartData resets it to 0.
        /// It is not kept in view state, so each new control instance starts counting again at 0.
        /// The index becomes the suffix of the per-bar CSS class name.
        /// </summary>
        protected int barIndex = 0;
        /// <summary>
        /// Naming container that the caption and footer templates are instantiated into. It exposes
        /// the owning chart so that binding expressions inside a template can read its properties.
        /// </summary>
        public class ChartTemplateContainer : WebControl, INamingContainer
        {
            BarChart __parent;
            public ChartTemplateContainer(BarChart parent)
            {
                __parent = parent;
            }

            public BarChart BarChart
            {
                get { return __parent; }
            }

        }

        /// <summary>
        /// Seeds every view-state-backed property. PercentageTotal and ChartColor cast their
        /// view-state value directly and need a value stored there first. The field list and
        /// PersistentDataSource start out as the same ArrayList object.
        /// </summary>
        public BarChart()
        {
            __barChartData = new ArrayList();
            PersistentDataSource = __barChartData;
            Caption = "";
            SubTitle = "";
            BackImageUrl = "";
            ShowChartBorder = false;
            ChartColor = Color.Orange;
            Maximum = 100;
            DataTextField = "";
            DataValueField = "";
            Height = Unit.Empty;
            Width = Unit.Empty;
            HorizontalAxisCssClass = "";
            VerticalAxisCssClass = "";
            BarCssClassBase = "";

            PercentageTotal = 0;
            DataTextFormatString = "{0}";
            DataValueFormatString = "{0}";
        }

        /// <summary>
        /// Sum of all bound values, set by LoadBarChartData and used to show each bar's share as a
        /// percentage in its tooltip. The getter unboxes the stored value without a null check, so
        /// it relies on the constructor's seed of 0.
        /// </summary>
        protected float PercentageTotal
        {
            get
            {
                return ((float)this.ViewState["PercentageTotal"]);
            }
            set
            {
                this.ViewState["PercentageTotal"] = value;
            }
        }

        #region Properties
        /// <summary>
        /// When this is non-empty, bars take the class base plus their Index instead of a
        /// background colour, and swap to that name plus "Hover" on mouse-over. For example, "bar"
        /// on item 2 gives "bar2" and "bar2Hover".
        /// </summary>
        [
            Bindable(true),
            Category("Appearance"),
            DefaultValue(""),
            Description("Gets and Sets the CSS class base (each value's index is appended to the name) for the bars in the chart"),
            PersistenceMode(PersistenceMode.Attribute)
        ]
        public string BarCssClassBase
        {
            get
            {
                return (Convert.ToString(ViewState["BarCssClassBase"]));
            }
            set
            {
                ViewState["BarCssClassBase"] = value;
            }
        }

        [
            Bindable(true),
            Category("Appearance"),
            DefaultValue(""),
            Description("Gets and Sets the CSS class used for the horizontal axis"),
            PersistenceMode(PersistenceMode.Attribute)
        ]
        public string HorizontalAxisCssClass
        {
            get
            {
                return (Convert.ToString(ViewState["HorizontalAxisCssClass"]));
            }
            set
            {
                ViewState["HorizontalAxisCssClass"] = value;
            }
        }
        [
            Bindable(true),
            Category("Appearance"),
            DefaultValue(""),
            Description("Gets and Sets the CSS class used for the vertical axis"),
            PersistenceMode(PersistenceMode.Attribute)
        ]
        public string VerticalAxisCssClass
        {
            get
            {
                return (Convert.ToString(ViewState["VerticalAxisCssClass"]));
            }
            set
            {
                ViewState["VerticalAxisCssClass"] = value;
            }
        }

        [
            Bindable(true),
            Category("Appearance"),
            DefaultValue(""),
            Description("Gets and sets the title of the chart"),
            PersistenceMode(PersistenceMode.Attribute)
        ]
        public string Caption
        {
            get
            {
                return (Convert.ToString(ViewState["Caption"]));
            }
            set
            {
                ViewState["Caption"] = value;
            }
        }

        [
            Bindable(true),
            Category("Appearance"),
            DefaultValue(""),
            Description("Gets and sets the subtitle of the chart"),
            PersistenceMode(PersistenceMode.Attribute)
        ]
        public string SubTitle
        {
            get
            {
                return (Convert.ToString(ViewState["SubTitle"]));
            }
            set
            {
                ViewState["SubTitle"] = value;
            }
        }

        [
            Bindable(true),
            Category("Appearance"),
            DefaultValue(""),
            Description("Gets and sets the URL of the image for the background"),
            PersistenceMode(PersistenceMode.Attribute)
        ]
        public string BackImageUrl
        {
            get
            {
                return (Convert.ToString(ViewState["BackImageUrl"]));
            }
            set
            {
                ViewState["BackImageUrl"] = value;
            }
        }

        /// <summary>
        /// Value that maps to a full-height bar and appears as the top axis label. LoadBarChartData
        /// overwrites it with the largest bound value. When it is 0, the axis labels read "100%"
        /// and "0%".
        /// </summary>
        [
            Bindable(true),
            Category("Appearance"),
            DefaultValue(100),
            Description("Gets and sets the maximum value to represent"),
            PersistenceMode(PersistenceMode.Attribute)
        ]
        public float Maximum
        {
            get
            {
                return (Convert.ToSingle(ViewState["Maximum"]));
            }
            set
            {
                ViewState["Maximum"] = value;
            }
        }

        /// <summary>
        /// Held in a field, not in view state, so it must be assigned again before each DataBind
        /// call.
        /// </summary>
        [
            Bindable(true),
            Category("Data"),
            Description("Gets and sets the data source of the chart"),
            Browsable(true),
            TypeConverter("System.Web.UI.Design.DataSourceConverter"),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
            PersistenceMode(PersistenceMode.Attribute),
            RefreshProperties(RefreshProperties.Repaint)
        ]
        public virtual object DataSource
        {
            get
            {
                return __dataSource;
            }
            set
            {
                __dataSource = value;
            }
        }

        [
            Bindable(true),
            Category("Data"),
            Description("Gets and sets the data member of the chart"),
            TypeConverter("System.Web.UI.Design.DataMemberConverter"),
            PersistenceMode(PersistenceMode.Attribute)
        ]
        public string DataMember
        {
            get
            {
                return __dataMember;
            }
            set
            {
                __dataMember = value;
            }
        }

        /// <summary>
        /// Property read from each data row for the bar label. When it is empty, the row object's
        /// own string form is used as the label.
        /// </summary>
        [
            Bindable(true),
            Category("Data"),
            DefaultValue(""),
            Description("Gets and sets the data of the chart"),
            TypeConverter("System.Web.UI.Design.DataFieldConverter"),
            PersistenceMode(PersistenceMode.Attribute)
        ]
        public string DataTextField
        {
            get
            {
                return (Convert.ToString(ViewState["DataTextField"]));
            }
            set
            {
                ViewState["DataTextField"] = value;
            }
        }

        /// <summary>
        /// Composite format applied to the label after HTML encoding. The format text itself is
        /// written to the page without encoding.
        /// </summary>
        [
            Bindable(true),
            Category("Appearance"),
            DefaultValue("{0}"),
            Description("Gets and sets the format of the label text"),
            PersistenceMode(PersistenceMode.Attribute)
        ]
        public string DataTextFormatString
        {
            get
            {
                return (Convert.ToString(ViewState["DataTextFormatString"]));
            }
            set
            {
                ViewState["DataTextFormatString"] = value;
            }
        }

        /// <summary>
        /// Property read from each row through DataBinder.Eval and converted to float. A row whose
        /// value throws InvalidCastException, such as DBNull, counts as 0.
        /// </summary>
        [
            Bindable(true),
            Category("Data"),
            DefaultValue(""),
            Description("Gets and sets the data value field"),
            TypeConverter("System.Web.UI.Design.DataFieldConverter"),
            PersistenceMode(PersistenceMode.Attribute)
        ]
        public string DataValueField
        {
            get
            {
                return (Convert.ToString(ViewState["DataValueField"]));
            }
            set
            {
                ViewState["DataValueField"] = value;
            }
        }

        /// <summary>
        /// Composite format used in each tooltip, both for the raw value and for the percentage of
        /// PercentageTotal.
        /// </summary>
        [
            Bindable(true),
            Category("Appearance"),
            DefaultValue("{0}"),
            Description("Gets and sets the format of the label text"),
            PersistenceMode(PersistenceMode.Attribute)
        ]
        public string DataValueFormatString
        {
            get
            {
                return (Convert.ToString(ViewState["DataValueFormatString"]));
            }
            set
            {
                ViewState["DataValueFormatString"] = value;
            }
        }

        [
            Browsable(false),
            TemplateContainer(typeof(ChartTemplateContainer))
        ]
        public ITemplate CaptionTemplate
        {
            get
            {
                return __captionTemplate;
            }
            set
            {
                __captionTemplate = value;
            }
        }

        [
            Browsable(false),
            TemplateContainer(typeof(ChartTemplateContainer))
        ]
        public ITemplate FooterTemplate
        {
            get
            {
                return __footerTemplate;
            }
            set
            {
                __footerTemplate = value;
            }
        }
        #endregion

        #region public Methods
        /// <summary>
        /// The base call runs first. It raises DataBinding, which through OnDataBinding makes sure
        /// the template containers exist and are bound. The bar list is rebuilt from the data
        /// source afterwards.
        /// </summary>
        public override void DataBind()
        {
            base.DataBind();
            LoadBarChartData();
        }

        public void Add(string theLabel, float theValue)
        {
            this.Add(theLabel, theValue, "", ChartColor);
        }

        public void Add(string theLabel, float theValue, string toolTip)
        {
            this.Add(theLabel, theValue, toolTip, ChartColor);
        }

        /// <summary>
        /// Appends a bar with the next running index to the field's list, then stores that list
        /// into view state. The rendered list is therefore always the field's list after any Add.
        /// An empty toolTip means no mouse-over handlers are written for the bar.
        /// </summary>
        public void Add(string theLabel, float theValue, string toolTip, Color barColor)
        {
            BarChartItem b = new BarChartItem();
            b.Text = theLabel;
            b.Value = theValue;
            b.ToolTip = toolTip;
            b.BackColor = barColor;
            b.Index = barIndex++;
            if (__barChartData != null)
            {
                __barChartData.Add(b);
            }

            this.PersistentDataSource = __barChartData;
        }
        #endregion

        #region public Properties
        /// <summary>
        /// Number of bars in the view-state list, or 0 when there is none. It sets the column span
        /// of the caption and footer cells and the width share of each bar.
        /// </summary>
        [
            Browsable(false)
        ]
        public int BarCount
        {
            get
            {
                if (PersistentDataSource != null)
                    return PersistentDataSource.Count;
                return 0;
            }
        }

        [
            Bindable(true),
            Category("Appearance"),
            PersistenceMode(PersistenceMode.Attribute),
            DefaultValue(false),
            Description("Indicates whether the chart must be framed")
        ]
        public bool ShowChartBorder
        {
            get
            {
                return (Convert.ToBoolean(ViewState["ShowChartBorder"]));
            }
            set
            {
                ViewState["ShowChartBorder"] = value;
            }
        }

        /// <summary>
        /// Colour given to bars added without an explicit colour, including all data-bound bars.
        /// The getter casts directly, so a value must already be stored in view state.
        /// </summary>
        [
            Bindable(true),
            Category("Appearance"),
            Description("Gets and sets the color of the bar"),
            PersistenceMode(PersistenceMode.Attribute)
        ]
        public Color ChartColor
        {
            get
            {
                return ((Color)ViewState["ChartColor"]);
            }
            set
            {
                ViewState["ChartColor"] = value;
            }
        }


        /// <summary>
        /// ArrayList of BarChartItem that Render draws. Keeping it in view state is why
        /// BarChartItem is marked serializable.
        /// </summary>
        protected virtual ArrayList PersistentDataSource
        {
            get
            {
                return ((ArrayList)ViewState["PersistentDataSource"]);
            }
            set
            {
                ViewState["PersistentDataSource"] = value;
            }
        }


        #endregion

        #region public Events
        /// <summary>
        /// ChartTableCreated fires once per render, after the caption rows, and carries the outer
        /// table. BarChartItemCreated fires once per bar, carrying the row that holds the coloured
        /// cell and the item itself.
        /// </summary>
        public event BarChartEventHandler ChartTableCreated;
        public event BarChartEventHandler BarChartItemCreated;
        #endregion

        #region Overriden Methods
        /// <summary>
        /// Builds a fresh table on every render in this order: caption rows, then the table event,
        /// then the chart row, then the footer. The later BorderStyle.Solid assignment replaces the
        /// control's own BorderStyle copied a few lines above.
        /// </summary>
        protected override void Render(HtmlTextWriter output)
        {
            Table mainTable = new Table();

            mainTable.BorderColor = BorderColor;
            mainTable.BackColor = Color.White; 
            mainTable.BorderStyle = BorderStyle;
            mainTable.BorderWidth = BorderWidth;

            mainTable.GridLines = GridLines.None;
            mainTable.CssClass = CssClass;
            mainTable.ForeColor = ForeColor;
            mainTable.Font.Name = Font.Name;
            mainTable.Font.Size = Font.Size;
            mainTable.BorderStyle = BorderStyle.Solid;


            CreateCaptionSection(mainTable);

            if (ChartTableCreated != null)
            {
                BarChartEventArgs args = new BarChartEventArgs();
                args.IsBarChartCreated = false;
                args.ChartTable = mainTable;
                args.BarChart = null;
                ChartTableCreated(this, args);
            }

            // With no list in view state, only the caption and footer rows are rendered.
            if (PersistentDataSource != null)
            {
                // The Row for Bar Chart.
                TableRow tr = new TableRow();
                TableCell td = new TableCell();
                CreateBarChart(td);
                tr.Cells.Add(td);
                mainTable.Rows.Add(tr);
            }

            CreateFooterSection(mainTable);
            mainTable.RenderControl(output);
        }

        /// <summary>
        /// Adding the template containers to Controls lets them take part in the page lifecycle and
        /// in data binding. Render later places these same container objects into table cells.
        /// </summary>
        protected override void CreateChildControls()
        {
            // Get the caption template.
            if (CaptionTemplate != null)
            {
                __captionTemplateContainer = new ChartTemplateContainer(this);
                CaptionTemplate.InstantiateIn(__captionTemplateContainer);
                this.Controls.Add(__captionTemplateContainer);
            }
            // Get the Footer template.
            if (FooterTemplate != null)
            {
                __footerTemplateContainer = new ChartTemplateContainer(this);
                FooterTemplate.InstantiateIn(__footerTemplateContainer);
                this.Controls.Add(__footerTemplateContainer);
            }



        }

        /// <summary>
        /// Ensures the template containers exist before the base binding runs, so binding
        /// expressions inside the templates are evaluated.
        /// </summary>
        protected override void OnDataBinding(EventArgs e)
        {
            this.EnsureChildControls();
            base.OnDataBinding(e);
        }

        /// <summary>
        /// Registers the tooltip div and the embedded Tooltip.js resource. Both are keyed by type
        /// and name, so several charts on one page register them only once.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            //Register the needed script files
            Page.ClientScript.RegisterClientScriptBlock(typeof(ServerControlCommon), "Tooltip", "<div id=\"dhtmltooltip\"></div>");
            Page.ClientScript.RegisterClientScriptResource(typeof(ServerControlCommon), "Branonor.ElsaLix.Web.ServerControls.ClientScripts.Tooltip.js");
        }

        #endregion

        #region Internal Methods
        /// <summary>
        /// A caption template takes precedence over the Caption and SubTitle text.
        /// </summary>
        protected virtual void CreateCaptionSection(Table parent)
        {
            if (CaptionTemplate != null)
            {
                CreateTemplatedCaption(parent);
                return;
            }
            else
            {
                CreateDefaultCaption(parent);
            }
        }

        /// <summary>
        /// Always adds two rows. A row stays empty of cells when its text is empty, so both rows
        /// exist even when there is no caption or subtitle.
        /// </summary>
        protected virtual void CreateDefaultCaption(Table parent)
        {
            // 	First Row for the Title.
            TableRow tr = new TableRow();
            if (!Caption.Equals(String.Empty))
            {
                TableCell td = new TableCell();
                td.ColumnSpan = this.BarCount;
                td.HorizontalAlign = HorizontalAlign.Center;
                td.Font.Bold = true;
                td.Font.Size = FontUnit.Larger;
                td.Text = this.Caption;
                tr.Cells.Add(td);
            }
            parent.Rows.Add(tr);

            // Second Row for the SubTitle.
            TableRow trs = new TableRow();
            if (!SubTitle.Equals(String.Empty))
            {
                TableCell trd = new TableCell();
                trd.ColumnSpan = BarCount;
                trd.HorizontalAlign = HorizontalAlign.Center;
                trd.Font.Size = FontUnit.Smaller;
                trd.Text = this.SubTitle;
                trs.Cells.Add(trd);
            }
            parent.Rows.Add(trs);
        }

        /// <summary>
        /// Places the container created in CreateChildControls into a single cell that spans every
        /// bar column.
        /// </summary>
        protected virtual void CreateTemplatedCaption(Table parent)
        {
            //	First Row for the Title.
            TableRow tr = new TableRow();
            TableCell td = new TableCell();
            td.ColumnSpan = this.BarCount;
            if (this.CaptionTemplate != null)
            {
                td.Controls.Add(__captionTemplateContainer);
            }
            tr.Cells.Add(td);
            parent.Rows.Add(tr);
        }

        /// <summary>
        /// A footer row is added only when a footer template is set. Caption text has no footer
        /// counterpart.
        /// </summary>
        protected virtual void CreateFooterSection(Table parent)
        {
            if (this.FooterTemplate != null)
            {
                // 	Row for the Footer.
                TableRow tr = new TableRow();
                tr.VerticalAlign = VerticalAlign.Bottom;
                TableCell td = new TableCell();
                td.Font.Name = parent.Font.Name;
                td.Font.Size = FontUnit.Smaller;
                td.ColumnSpan = this.BarCount;
                td.Controls.Add(__footerTemplateContainer);
                tr.Cells.Add(td);
                parent.Rows.Add(tr);
            }
        }

        // Creation and Loading of bar chart.	
        protected virtual void CreateBarChart(TableCell parent)
        {
            // Builds the inner chart table. Row one holds the top axis label, a 3px vertical axis
            // cell and one bottom-aligned cell per bar; the axis and bar cells span two rows. Row
            // two holds the "0" label, row three is a 5px horizontal axis strip, and row four
            // holds the bar labels.
            Table newBarChart = new Table();
            newBarChart.ForeColor = this.ForeColor;
            newBarChart.CssClass = this.CssClass;
            newBarChart.GridLines = GridLines.None;
            if (this.ShowChartBorder)
            {
                newBarChart.BorderStyle = BorderStyle.Solid;
                newBarChart.BorderColor = Color.Black;
                newBarChart.BorderWidth = Unit.Pixel(1);
            }
            newBarChart.BackColor = this.BackColor;
            newBarChart.Font.Name = Font.Name;
            newBarChart.Font.Size = Font.Size;

            newBarChart.BackImageUrl = this.BackImageUrl;
            // Anchors any background image to the bottom of the chart, which is where the bars
            // rise from.
            newBarChart.Style["background-position"] = "bottom";
            newBarChart.Width = this.Width;
            newBarChart.Height = this.Height;
            // The height is also written as an inline style, in addition to the Height property.
            newBarChart.Style["height"] = this.Height.ToString();

            //	Row for Bar chart 
            //	row for first y scale
            TableRow tr = new TableRow();
            TableCell td = new TableCell();
            if (this.Maximum == 0)
            {
                td.Text = "100%";
            }
            else
            {
                td.Text = this.Maximum.ToString();
            }
            td.VerticalAlign = VerticalAlign.Top;
            td.HorizontalAlign = HorizontalAlign.Right;
            TableCell tdv = new TableCell();
            tdv.Width = Unit.Pixel(3);
            tdv.CssClass = VerticalAxisCssClass;
            tdv.RowSpan = 2;
            tr.Cells.Add(td);
            tr.Cells.Add(tdv);

            foreach (BarChartItem bci in PersistentDataSource)
            {
                TableCell tc = new TableCell();
                tc.VerticalAlign = VerticalAlign.Bottom;
                tc.RowSpan = 2;
                CreateSingleChart(tc, bci);
                tr.Cells.Add(tc);
            }

            //	Fixing Empty Chart.	
            if (PersistentDataSource.Count == 0)
            {
                // Placeholder cell so the bar area still has a column when there are no bars.
                tr.Cells.Add(new TableCell());
            }

            newBarChart.Rows.Add(tr);



            // This row needs only the bottom label. The vertical axis cell and the bar cells from
            // row one extend into it through RowSpan 2.
            tr = new TableRow();
            td = new TableCell();
            if (this.Maximum == 0)
            {
                td.Text = "0%";
            }
            else
            {
                td.Text = "0";
            }
            td.Style.Add("vertical-align", "bottom");
            td.VerticalAlign = VerticalAlign.Bottom;
            td.HorizontalAlign = HorizontalAlign.Right;
            tr.Cells.Add(td);
            newBarChart.Rows.Add(tr);

            // Two empty cells sit under the label column and the vertical axis column, then there
            // is one axis cell per bar, so the strip runs under the bars only.
            tr = new TableRow();
            tr.VerticalAlign = VerticalAlign.Bottom;
            tr.Height = Unit.Pixel(5);
            tdv = new TableCell();
            tr.Cells.Add(tdv);
            tdv = new TableCell();
            tr.Cells.Add(tdv);

            // Uses BarCount, which equals the number of items the loops above iterate.
            for (int i = 0; i < BarCount; i++)
            {
                TableCell tdw = new TableCell();
                tdw.CssClass = this.HorizontalAxisCssClass;
                tr.Cells.Add(tdw);
            }
            newBarChart.Rows.Add(tr);


            // Label row. Its two leading cells align with the label and axis columns above.
            tr = new TableRow();
            tr.Height = 10;
            tr.VerticalAlign = VerticalAlign.Bottom;
            tr.BackColor = BackColor;
            tdv = new TableCell();
            tdv.Height = 10;
            tr.Cells.Add(tdv);
            tdv = new TableCell();
            tdv.Height = 10;
            tr.Cells.Add(tdv);


            foreach (BarChartItem bci in PersistentDataSource)
            {
                tdv = new TableCell();
                tdv.HorizontalAlign = HorizontalAlign.Center;
                // Only the item text is HTML-encoded, and the format string is applied around it.
                tdv.Text = string.Format(DataTextFormatString, HttpUtility.HtmlEncode(bci.Text));
                tr.Cells.Add(tdv);
            }

            // Same placeholder as in row one, so the label row keeps a cell under the empty bar
            // column.
            if (PersistentDataSource.Count == 0)
            {
                tr.Cells.Add(new TableCell());
            }

            newBarChart.Rows.Add(tr);
            parent.Controls.Add(newBarChart);
        }

        /// <summary>
        /// Draws one bar as a two-row table: a spacer on top and a coloured row below, both sized
        /// by percentage. With Value 30 and Maximum 120, the height is 25, so the spacer gets 75%
        /// and the bar gets 25%.
        /// </summary>
        protected virtual void CreateSingleChart(TableCell parent, BarChartItem bci)
        {
            //	Calculation of the height.
            float height = 100 * bci.Value / this.Maximum;

            if (BarCount > 0)
            {
                // Integer division: with 3 bars, each cell gets 100 / 3 = 33% of the width.
                parent.Width = Unit.Percentage(100 / BarCount);
            }

            Table tab = new Table();
            tab.Font.Name = Font.Name;
            tab.Font.Size = Font.Size;
            tab.Width = Unit.Percentage(100);
            tab.Height = this.Height;

            // Truncates and then clamps the result to 0–100. For example, 99.9 becomes 99, and a
            // negative value or one above Maximum ends up at 0 or 100.
            int Value = (int)height;

            if (Value < 0)
            {
                Value = 0;
            }
            if (Value > 100)
            {
                Value = 100;
            }
            //	First part of the Table for the height.   
            TableRow trh = new TableRow();
            // The spacer takes the remaining height above the bar.
            trh.Height = Unit.Percentage(100 - Value);
            TableCell tdh = new TableCell();
            tdh.Height = Unit.Percentage(100 - Value);
            trh.Cells.Add(tdh);
            tab.Rows.Add(trh);

            TableRow tr = new TableRow();
            if (bci.ToolTip != "")
            {
                // The tooltip text is JS-encoded because it is placed inside a single-quoted
                // script string.
                tr.Attributes.Add("onMouseOver", "ddrivetip('" + ServerControlCommon.JSEncode(bci.ToolTip, false) + "');");
                tr.Attributes.Add("onMouseOut", "hideddrivetip();");
            }

            tr.Height = Unit.Percentage(Value);
            TableCell td = new TableCell();
            td.Height = Unit.Percentage(Value);
            // A zero-height bar is painted in the chart background colour, with a 0pt font so its
            // non-breaking space adds no visible height.
            if (Value == 0)
            {
                td.BackColor = this.BackColor;
                td.Font.Size = FontUnit.Point(0);
            }
            else if (this.BarCssClassBase == null || this.BarCssClassBase == "")
            {
                // With no class base set, the item's own colour fills the bar.
                td.BackColor = bci.BackColor;
            }
            else
            {
                // The class name depends on the item's Index, and the hover handlers swap to the
                // same name with "Hover" appended.
                td.CssClass = this.BarCssClassBase + bci.Index.ToString();
                td.Attributes.Add("onmouseover", "this.className='" + this.BarCssClassBase + bci.Index.ToString() + "Hover'");
                td.Attributes.Add("onmouseout", "this.className='" + this.BarCssClassBase + bci.Index.ToString() + "'");

            }

            // The non-breaking space keeps browsers from collapsing an empty cell.
            td.Text = "&nbsp;";
            tr.Cells.Add(td);
            tab.Rows.Add(tr);
            // Handlers receive the bar row before it is added to the page, so they can still
            // change its attributes or cells.
            if (BarChartItemCreated != null)
            {
                BarChartEventArgs args = new BarChartEventArgs();
                args.IsBarChartCreated = true;
                args.ChartTable = null;
                args.BarChart = tr;
                args.Item = bci;
                BarChartItemCreated(this, args);
            }
            parent.Controls.Add(tab);

        }

        /// <summary>
        /// Rebuilds the bar list from the bound data in two passes. With values 10 and 30, the
        /// first pass sets Maximum to 30 and the total to 40. The second pass then gives the second
        /// bar the tooltip "B=30 (75%)" under the default "{0}" format. When no data source
        /// resolves, the method returns before clearing, and the existing bars stay.
        /// </summary>
        protected virtual void LoadBarChartData()
        {
            System.Collections.IEnumerable dataSource = ResolveDataSource(DataSource, DataMember);
            if (dataSource == null) return;

            // Buffer the rows so the source is enumerated only once.
            ArrayList rows = new ArrayList();
            foreach (object row in dataSource)
                rows.Add(row);
            dataSource = rows;

            // Clears the field's list and resets the index before re-adding. Add then stores that
            // same list back in view state.
            this.barIndex = 0;
            this.__barChartData.Clear();

            // Max starts at 0, so when every value is negative Maximum becomes 0 and the axis
            // switches to percent labels.
            float Max = 0;
            float percentageTotal = 0;
            System.Collections.IEnumerator enumerator = dataSource.GetEnumerator();
            while (enumerator.MoveNext())
            {
                object data = enumerator.Current;
                float nextValue = 0;

                // Only InvalidCastException is caught. For example, DBNull becomes 0, while a
                // non-numeric string raises FormatException, which propagates out of DataBind.
                try
                {
                    nextValue = Convert.ToSingle(DataBinder.Eval(data, this.DataValueField));
                }
                catch (InvalidCastException)
                {
                }
                if (Max < nextValue)
                    Max = nextValue;

                percentageTotal += nextValue;
            }
            this.Maximum = Max;
            this.PercentageTotal = percentageTotal;

            enumerator = dataSource.GetEnumerator();
            while (enumerator.MoveNext())
            {
                object data = enumerator.Current;
                string item = this.DataTextField.Length > 0 ? Convert.ToString(DataBinder.Eval(data, this.DataTextField)) : Convert.ToString(data);

                float nextValue = 0;
                try
                {
                    nextValue = Convert.ToSingle(DataBinder.Eval(data, this.DataValueField));
                }
                catch (InvalidCastException)
                {
                }

                // With a zero total, the percentage part is left out of the tooltip because it
                // would divide by zero.
                if (this.PercentageTotal == 0)
                {
                    Add(item, nextValue, item + "=" + string.Format(this.DataValueFormatString, nextValue));
                }
                else
                {
                    Add(item, nextValue, item + "=" + string.Format(this.DataValueFormatString, nextValue) + " (" + string.Format(this.DataValueFormatString, nextValue * 100 / this.PercentageTotal) + "%)");
                }
            }
        }

        /// <summary>
        /// Resolves the datasource to be bound.
        /// </summary>
        /// <param name="source">The source object that has the data.</param>
        /// <param name="member">The member within the source to bind against.</param>
        /// <returns>A list on which data binding can be done.</returns>
        protected System.Collections.IEnumerable ResolveDataSource(object source, string member)
        {

            // If the source is a list source, get its relevant list.
            // Assuming that at this point we should have a valid source. But if not
            // just return the Enumerable object.
            if ((source != null) && (source is System.ComponentModel.IListSource))
            {
                // A list source that is not a list of lists, such as a single table, returns its
                // list directly. Otherwise the member is looked up case-insensitively among the
                // list's item properties, or the first property is used when no member is given. A
                // property that is found but does not yield an enumerable, and a member name that
                // is not found, both throw "ListSource_Missing_DataMember".
                System.ComponentModel.IListSource dataSet = (System.ComponentModel.IListSource)source;
                System.Collections.IList list = dataSet.GetList();
                if (!dataSet.ContainsListCollection)
                    return list;

                // If there is a member specified, use that member to bind the values, else
                // simply go ahead with the first collection.
                if (null != list && list is ITypedList)
                {
                    ITypedList typedlist = (ITypedList)list;
                    System.ComponentModel.PropertyDescriptorCollection pdc = typedlist.GetItemProperties(new System.ComponentModel.PropertyDescriptor[0]);
                    if (null != pdc && pdc.Count > 0)
                    {
                        System.ComponentModel.PropertyDescriptor pd = null;
                        // If there is a member that has been specified, use that. else
                        // use the first list.
                        if ((null != member) && (member.Length > 0))
                            pd = pdc.Find(member, true);
                        else
                            pd = pdc[0];
                        if (null != pd)
                        {
                            // In a list of lists, the property value on the first item is the list
                            // for that member.
                            object value = pd.GetValue(list[0]);
                            if ((null != value) && (value is System.Collections.IEnumerable))
                                return (System.Collections.IEnumerable)value;
                        }
                        throw new Exception("ListSource_Missing_DataMember");
                    }
                    // Reached when the typed list exposes no item properties at all.
                    throw new Exception("ListSource_Without_DataMembers");
                }
            }

            // A list source whose list is not a typed list also ends up here and is returned as-is
            // when it is enumerable. Any source that is not enumerable yields null, and
            // LoadBarChartData then does nothing.
            if (source is System.Collections.IEnumerable)
            {
                // If none of the above conditions work out, just return the enumerable
                // object.
                return (System.Collections.IEnumerable)source;
            }

            // If we reached this point, not sure what to do. Just return null.
            return null;
        }
        #endregion

        #region Private Member Variables	
        /// <summary>
        /// Set from markup by the page parser and instantiated in CreateChildControls.
        /// </summary>
        ITemplate __captionTemplate;
        ITemplate __footerTemplate;
        /// <summary>
        /// Containers created in CreateChildControls and placed into table cells during Render.
        /// They stay null when the matching template is absent.
        /// </summary>
        ChartTemplateContainer __captionTemplateContainer;
        ChartTemplateContainer __footerTemplateContainer;
        /// <summary>
        /// Backing list that Add appends to and then stores in view state.
        /// </summary>
        System.Collections.ArrayList __barChartData;
        /// <summary>
        /// Held only for the current request. Unlike the other properties, they are not in view
        /// state.
        /// </summary>
        object __dataSource;
        string __dataMember;
        #endregion
    }
    #region Supporting Classes for Bar Chart Control

    /// <summary>
    /// One bar. It is serializable so the list that holds it can be kept in view state.
    /// </summary>
    [Serializable()]
    public class BarChartItem
    {
        public string Text;
        public float Value;
        public string ToolTip;
        public Color BackColor;
        /// <summary>
        /// Running position assigned by Add, used as the CSS class suffix when BarCssClassBase is
        /// set.
        /// </summary>
        public int Index;
    }

    /// <summary>
    /// IsBarChartCreated tells the two events apart. When it is false, ChartTable is set and
    /// BarChart is null; when it is true, BarChart holds the bar's row and Item its data.
    /// </summary>
    public class BarChartEventArgs : System.EventArgs
    {
        public bool IsBarChartCreated;
        public Table ChartTable;
        public TableRow BarChart;
        public BarChartItem Item;
    }
    #endregion
}
