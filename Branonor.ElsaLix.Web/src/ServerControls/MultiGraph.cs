using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Branonor.ElsaLix.Web.ServerControls.Design;


namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// Renders a graph with differences of values between category entities
    /// </summary>
    [
    ToolboxData("<{0}:MultiGraph runat=server></{0}:MultiGraph>"),
    Designer(typeof(MultiGraphDesigner))
    ]
    public class MultiGraph : WebControl, INamingContainer, System.Web.UI.IScriptControl
    {
        #region Enums

        /// <summary>
        /// Defines the type of graph to display
        /// </summary>
        public enum GraphTypes
        {
            LineGraph = 1,
            StackedHistogram = 2
        }

        #endregion

        #region Control classes

        /// <summary>
        /// A special container class for template instantiation
        /// </summary>
        public class ChartTemplateContainer : WebControl, INamingContainer
        {
            /// <summary>
            /// Holds the owning graph so template markup can reach its properties through the
            /// MultiGraph property.
            /// </summary>
            private MultiGraph __parent;

            public ChartTemplateContainer(MultiGraph parent)
            {
                this.__parent = parent;
            }

            public MultiGraph MultiGraph
            {
                get { return __parent; }
            }
        }

        #endregion

        #region Constants

        protected const string GraphIDValueIdentifier = "GraphValue";
        protected const string GraphIDLineIdentifier = "GraphLine";        
        protected const string GraphIDSuffix = "GraphBody";

        #endregion

        #region Members

        protected int barIndex;

        private MultiGraphEventHandler ChartTableCreatedEvent;
        private MultiGraphEventHandler MultiGraphItemCreatedEvent;

        private object __dataSource;
        private string __dataMember;

        private ITemplate __captionTemplate;
        private ITemplate __footerTemplate;

        private ArrayList __multiGraphData;

        private ChartTemplateContainer __captionTemplateContainer;
        private ChartTemplateContainer __footerTemplateContainer;

        #endregion

        #region Events

        public event MultiGraphEventHandler ChartTableCreated
        {
            add { ChartTableCreatedEvent += value; }
            remove { ChartTableCreatedEvent -= value; }
        }

        public event MultiGraphEventHandler MultiGraphItemCreated
        {
            add { MultiGraphItemCreatedEvent += value; }
            remove { MultiGraphItemCreatedEvent -= value; }
        }

        #endregion

        #region Constructors
       
        public MultiGraph()
        {
            __multiGraphData = new ArrayList();
            // The same ArrayList instance is stored in view state, so items added later persist
            // across postbacks.
            PersistentDataSource = __multiGraphData;

            // Every view state key gets a value here. The int getters for VerticalAxisDivisions
            // and HorizontalLegendSpan unbox without a null check, so they need these defaults.
            Caption = "";
            SubTitle = "";
            BackImageUrl = "";
            DataTextField = "";
            this.Height = Unit.Empty;
            this.Width = Unit.Empty;
            HorizontalAxisCssClass = "";
            VerticalAxisCssClass = "";
            DataTextFormatString = "{0}";
            DataValueFormatString = "{0}";
            VerticalAxisDivisions = 10;
            RowCssClass = "";
            AlternatingRowCssClass = "";
            HorizontalLegendSpan = 5;

            GraphType = GraphTypes.LineGraph;
            // The series collection lives in view state. Its count sets how many values every item
            // must carry.
            DataSeriesItems = new DataSeriesCollection();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets and sets the type of graph to display
        /// </summary>
        [
        Category("Appearance"),
        Bindable(true),
        Description("Gets and sets the type of graph to display"),
        DefaultValue(""),
        PersistenceMode(PersistenceMode.Attribute)
        ]
        public GraphTypes GraphType
        {
            get
            {
                object graphType = this.ViewState["GraphType"];
                if (graphType == null)
                {
                    return GraphTypes.LineGraph;
                }
                return (GraphTypes)graphType;
            }
            set
            {
                this.ViewState["GraphType"] = value;
            }
        }

        /// <summary>
        /// Gets and Sets the CSS class used for the horizontal axis
        /// </summary>
        [
        Category("Appearance"),
        Bindable(true),
        Description("Gets and Sets the CSS class used for the horizontal axis"),
        DefaultValue(""),
        PersistenceMode(PersistenceMode.Attribute)
        ]
        public string HorizontalAxisCssClass
        {
            get
            {
                return Convert.ToString(this.ViewState["HorizontalAxisCssClass"]);
            }
            set
            {
                this.ViewState["HorizontalAxisCssClass"] = value;
            }
        }

        /// <summary>
        /// Collection of DataSeries items
        /// </summary>
        [
        Category("Appearance"),
        Bindable(true),
        Description("Collection of DataSeries items"),
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
        ]
        public DataSeriesCollection DataSeriesItems
        {
            get
            {
                return (DataSeriesCollection)ViewState["DataSeriesItems"];
            }
            set
            {
                ViewState["DataSeriesItems"] = value;
            }
        }

        /// <summary>
        /// Gets and Sets the CSS class used for a row in the grid
        /// </summary>
        [
        Category("Appearance"),
        Bindable(true),
        Description("Gets and Sets the CSS class used for a row in the grid"),
        DefaultValue(""),
        PersistenceMode(PersistenceMode.Attribute)
        ]
        public string RowCssClass
        {
            get
            {
                return Convert.ToString(this.ViewState["RowCssClass"]);
            }
            set
            {
                this.ViewState["RowCssClass"] = value;
            }
        }

        /// <summary>
        /// Gets and Sets the CSS class used for an alternating row in the grid (if needed)
        /// </summary>
        [
        Category("Appearance"),
        Bindable(true),
        Description("Gets and Sets the CSS class used for an alternating row in the grid (if needed)"),
        DefaultValue(""),
        PersistenceMode(PersistenceMode.Attribute)
        ]
        public string AlternatingRowCssClass
        {
            get
            {
                return Convert.ToString(this.ViewState["AlternatingRowCssClass"]);
            }
            set
            {
                this.ViewState["AlternatingRowCssClass"] = value;
            }
        }

        /// <summary>
        /// Gets and Sets the CSS class used for the vertical axis
        /// </summary>
        [
        Category("Appearance"),
        Bindable(true),
        Description("Gets and Sets the CSS class used for the vertical axis"),
        DefaultValue(""),
        PersistenceMode(PersistenceMode.Attribute)
        ]
        public string VerticalAxisCssClass
        {
            get
            {
                return Convert.ToString(this.ViewState["VerticalAxisCssClass"]);
            }
            set
            {
                this.ViewState["VerticalAxisCssClass"] = value;
            }
        }

        /// <summary>
        /// Gets and sets the number of vertical axis divisions in the graph
        /// </summary>
        [
        Category("Appearance"),
        Bindable(true),
        Description("Gets and sets the number of vertical axis divisions in the graph"),
        DefaultValue(10),
        PersistenceMode(PersistenceMode.Attribute)
        ]
        public int VerticalAxisDivisions
        {
            get
            {
                return (int)this.ViewState["VerticalAxisDivisions"];
            }
            set
            {
                this.ViewState["VerticalAxisDivisions"] = value;
            }
        }

        /// <summary>
        /// Gets and sets the number of horizonal columns to group as a single legend
        /// </summary>
        [
        Category("Appearance"),
        Bindable(true),
        Description("Gets and sets the number of horizonal columns to group as a single legend"),
        DefaultValue(5),
        PersistenceMode(PersistenceMode.Attribute)
        ]
        public int HorizontalLegendSpan
        {
            get
            {
                return (int)this.ViewState["HorizontalLegendSpan"];
            }
            set
            {
                this.ViewState["HorizontalLegendSpan"] = value;
            }
        }

        /// <summary>
        /// Gets and sets the title of the chart
        /// </summary>
        [
        Category("Appearance"),
        Bindable(true),
        Description("Gets and sets the title of the chart"),
        DefaultValue(""),
        PersistenceMode(PersistenceMode.Attribute)
        ]
        public string Caption
        {
            get
            {
                return Convert.ToString(this.ViewState["Caption"]);
            }
            set
            {
                this.ViewState["Caption"] = value;
            }
        }

        /// <summary>
        /// Gets and sets the subtitle of the chart
        /// </summary>
        [
        Category("Appearance"),
        Bindable(true),
        Description("Gets and sets the subtitle of the chart"),
        DefaultValue(""),
        PersistenceMode(PersistenceMode.Attribute)
        ]
        public string SubTitle
        {
            get
            {
                return Convert.ToString(this.ViewState["SubTitle"]);
            }
            set
            {
                this.ViewState["SubTitle"] = value;
            }
        }

        /// <summary>
        /// Gets and sets the URL of the image for the background
        /// </summary>
        [
        Category("Appearance"),
        Bindable(true),
        Description("Gets and sets the URL of the image for the background"),
        DefaultValue(""),
        PersistenceMode(PersistenceMode.Attribute)
        ]
        public string BackImageUrl
        {
            get
            {
                return Convert.ToString(this.ViewState["BackImageUrl"]);
            }
            set
            {
                this.ViewState["BackImageUrl"] = value;
            }
        }

        /// <summary>
        /// Gets and sets the data source of the chart
        /// </summary>
        [
        Category("Data"),
        Bindable(true),
        Description("Gets and sets the data source of the chart"),
        Browsable(true),
        RefreshProperties(RefreshProperties.Repaint),
        TypeConverter("System.Web.UI.Design.DataSourceConverter"),
        PersistenceMode(PersistenceMode.Attribute),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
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

        /// <summary>
        /// Gets and sets the data member of the chart
        /// </summary>
        [
        Category("Data"),
        Bindable(true),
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
        /// Gets and sets the data of the chart
        /// </summary>
        [
        Category("Data"),
        Bindable(true),
        Description("Gets and sets the data of the chart"),
        DefaultValue(""),
        TypeConverter("System.Web.UI.Design.DataFieldConverter"),
        PersistenceMode(PersistenceMode.Attribute)
        ]
        public string DataTextField
        {
            get
            {
                return Convert.ToString(this.ViewState["DataTextField"]);
            }
            set
            {
                this.ViewState["DataTextField"] = value;
            }
        }

        /// <summary>
        /// Gets and sets the format of the label text
        /// </summary>
        [
        Category("Appearance"),
        Bindable(true),
        Description("Gets and sets the format of the label text"),
        DefaultValue("{0}"),
        PersistenceMode(PersistenceMode.Attribute)
        ]
        public string DataTextFormatString
        {
            get
            {
                return Convert.ToString(this.ViewState["DataTextFormatString"]);
            }
            set
            {
                this.ViewState["DataTextFormatString"] = value;
            }
        }

        /// <summary>
        /// Gets and sets the format of the label text
        /// </summary>
        [
        Category("Appearance"),
        Bindable(true),
        Description("Gets and sets the format of the label text"),
        DefaultValue("{0}"),
        PersistenceMode(PersistenceMode.Attribute)
        ]
        public string DataValueFormatString
        {
            get
            {
                return Convert.ToString(this.ViewState["DataValueFormatString"]);
            }
            set
            {
                this.ViewState["DataValueFormatString"] = value;
            }
        }

        /// <summary>
        /// The template of the top-most (caption) part of the chart
        /// </summary>
        [
        Browsable(false),
        PersistenceMode(PersistenceMode.InnerProperty),
        TemplateContainer(typeof(ChartTemplateContainer))
        ]
        public ITemplate CaptionTemplate
        {
            get { return __captionTemplate; }
            set { __captionTemplate = value; }
        }

        /// <summary>
        /// The template of the bottom-most part of the chart
        /// </summary>
        [
        Browsable(false),
        TemplateContainer(typeof(ChartTemplateContainer))
        ]
        public ITemplate FooterTemplate
        {
            get { return __footerTemplate; }
            set { __footerTemplate = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Forces the date bindings to take effect for this item and all of its child items
        /// </summary>
        public override void DataBind()
        {
            base.DataBind();
            LoadMultiGraphData();
        }

        /// <summary>
        /// Adds a new item to the graph
        /// </summary>
        /// <param name="theLabel">The caption of the item</param>
        /// <param name="theValues">A collection of values for the item (keyed on data series index)</param>
        public void Add(string theLabel, Hashtable theValues)
        {
            MultiGraphItem bar = new MultiGraphItem();
            bar.Text = theLabel;
            bar.Values = theValues;

            // Indexes are sequential and restart at 0 on each data bind. The axis label grouping
            // relies on that order.
            bar.Index = barIndex++;
            // The null check keeps Add from throwing, but with a null list the item is not kept
            // and the count does not change.
            if (__multiGraphData != null)
            {
                __multiGraphData.Add(bar);
            }

            // The list is stored again so that view state still holds it after each Add.
            PersistentDataSource = __multiGraphData;
        }

        /// <summary>
        /// Gets the number of items in the chart
        /// </summary>
        [
        Browsable(false)
        ]
        public int BarCount
        {
            get
            {
                // A null list counts as zero items.
                if (PersistentDataSource != null)
                {
                    return PersistentDataSource.Count;
                }
                return 0;
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Returns the data source specified by the control
        /// </summary>
        protected virtual ArrayList PersistentDataSource
        {
            get
            {
                return (ArrayList)ViewState["PersistentDataSource"];
            }
            set
            {
                ViewState["PersistentDataSource"] = value;
            }
        }

        /// <summary>
        /// Restores view state and keeps the working list in step with the restored one
        /// </summary>
        /// <param name="savedState"></param>
        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
            if (PersistentDataSource != null)
            {
                __multiGraphData = PersistentDataSource;
                barIndex = __multiGraphData.Count;
            }
        }

        /// <summary>
        /// This method is called after the PreRender event, and before the Render event
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            ScriptManager scriptManager = ScriptManager.GetCurrent(this.Page);
            if (scriptManager == null)
            {
                // The control cannot render without client script, so a page that has no
                // ScriptManager fails early, during PreRender.
                throw new InvalidOperationException("ScriptManager required on the page.");
            }

            scriptManager.RegisterScriptControl<MultiGraph>(this);
        }

        /// <summary>
        /// Returns a collection of ScriptDescriptors for the main partt of the chart on the page
        /// </summary>
        public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            ScriptControlDescriptor desc = new ScriptControlDescriptor(GetType().FullName, ClientID);
            // The graph type is sent as its enum number, 1 or 2, and the client script branches on
            // that number.
            desc.AddProperty("graphType", (int)GraphType);
            desc.AddProperty("seriesCount", DataSeriesItems.Count);
            // valuesCount tells the client how many items to look for under the element ID scheme.
            desc.AddProperty("valuesCount", PersistentDataSource.Count);
            desc.AddProperty("elementBase", this.ID);
            yield return desc;
        }

        /// <summary>
        /// Returns a collection of ScriptReferences for the main part of the chart on the page
        /// </summary>
        public IEnumerable<ScriptReference> GetScriptReferences()
        {
            yield return new ScriptReference(Page.ClientScript.GetWebResourceUrl(GetType(),
                "Branonor.ElsaLix.Web.ServerControls.ClientScripts.MultiGraph.js"));
        }

        /// <summary>
        /// Renders the entire graph to the browser
        /// </summary>
        /// <param name="output"></param>
        protected override void Render(HtmlTextWriter output)
        {
            Table parent = new Table();
            parent.BorderColor = this.BorderColor;
            parent.BackColor = Color.White;
            parent.BorderStyle = this.BorderStyle;
            parent.BorderWidth = this.BorderWidth;
            parent.GridLines = GridLines.None;
            parent.ForeColor = this.ForeColor;
            parent.Font.Name = this.Font.Name;
            parent.Font.Size = this.Font.Size;
            parent.BorderStyle = BorderStyle.Solid;
            parent.ID = this.ClientID;

            CreateCaptionSection(parent);

            // Handlers see the table after the caption rows are added but before the graph and
            // footer rows.
            if (ChartTableCreatedEvent != null)
            {
                MultiGraphEventArgs e = new MultiGraphEventArgs();
                e.IsMultiGraphCreated = false;
                e.Graph = parent;
                e.DataLines = null;
                e.DataPoints = null;
                ChartTableCreatedEvent(this, e);
            }

            // The graph row is built only when the persistent list exists. The constructor always
            // creates one, but view state can still hold a null value.
            if (PersistentDataSource != null)
            {
                TableRow newRow = new TableRow();
                TableCell cell = new TableCell();
                CreateMultiGraph(cell);
                newRow.Cells.Add(cell);
                parent.Rows.Add(newRow);
            }

            CreateFooterSection(parent);

            parent.RenderControl(output);

            // Descriptors are registered during Render, after the markup has been written, and
            // never in design mode.
            if (!this.DesignMode)
            {
                ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
            }
        }

        /// <summary>
        /// TThis method is called by the default implementation of CreateChildControls
        /// to create the contents of the control.
        /// </summary>
        protected override void CreateChildControls()
        {
            // Each template is built once, in its own naming container. The render methods then
            // move those existing containers into the table cells.
            if (CaptionTemplate != null)
            {
                __captionTemplateContainer = new ChartTemplateContainer(this);
                CaptionTemplate.InstantiateIn(__captionTemplateContainer);
                this.Controls.Add(__captionTemplateContainer);
            }

            if (FooterTemplate != null)
            {
                __footerTemplateContainer = new ChartTemplateContainer(this);
                FooterTemplate.InstantiateIn(__footerTemplateContainer);
                this.Controls.Add(__footerTemplateContainer);
            }
        }

        /// <summary>
        /// This method is called when the server control's data source property has been set
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDataBinding(EventArgs e)
        {
            // we want to explicitly call CreateChildControls here
            // to force the templates to be instantiated

            EnsureChildControls();
            // Templates are instantiated before base data binding so that binding expressions
            // inside them are evaluated along with the control.
            base.OnDataBinding(e);
        }

        /// <summary>
        /// Generates the caption section of the table
        /// </summary>
        /// <param name="parent">The table within which to generate the caption</param>
        protected virtual void CreateCaptionSection(Table parent)
        {
            if (CaptionTemplate != null)
            {
                CreateTemplatedCaption(parent);
            }
            else
            {
                CreateDefaultCaption(parent);
            }
        }

        /// <summary>
        /// Default implementation for the creation of the caption for a chart.
        /// </summary>
        /// <param name="parent">The table within which to insert the caption</param>
        protected virtual void CreateDefaultCaption(Table parent)
        {
            TableRow row = new TableRow();

            TableCell cell;
            if (!Caption.Equals(string.Empty))
            {
                cell = new TableCell();
                // The caption spans one column per item.
                cell.ColumnSpan = BarCount;
                cell.HorizontalAlign = HorizontalAlign.Center;
                cell.Font.Bold = true;
                cell.Font.Size = FontUnit.Larger;
                cell.Text = HttpUtility.HtmlEncode(Caption);
                row.Cells.Add(cell);
            }

            // The title row is added even when the caption is empty, so the table always has two
            // rows above the graph in that case.
            parent.Rows.Add(row);
            row = new TableRow();

            if (!SubTitle.Equals(string.Empty))
            {
                cell = new TableCell();
                cell.ColumnSpan = BarCount;
                cell.HorizontalAlign = HorizontalAlign.Center;
                cell.Font.Size = FontUnit.Smaller;
                cell.Text = HttpUtility.HtmlEncode(SubTitle);
                row.Cells.Add(cell);
            }

            parent.Rows.Add(row);
        }

        /// <summary>
        /// A basic default implementation for the creation of the chart caption
        /// </summary>
        /// <param name="parent">The table within which to insert the caption</param>
        protected virtual void CreateTemplatedCaption(Table parent)
        {
            TableRow row = new TableRow();
            TableCell cell = new TableCell();

            if (CaptionTemplate != null)
            {
                // This moves the container built in CreateChildControls into the caption cell.
                cell.Controls.Add(__captionTemplateContainer);
            }

            row.Cells.Add(cell);
            parent.Rows.Add(row);
        }

        /// <summary>
        /// Generates the footer section of the table
        /// </summary>
        /// <param name="parent">The table within which to create the footer section</param>
        protected virtual void CreateFooterSection(Table parent)
        {
            if (FooterTemplate != null)
            {
                TableRow row = new TableRow();
                row.VerticalAlign = VerticalAlign.Bottom;
                TableCell cell = new TableCell();
                cell.Font.Name = parent.Font.Name;
                cell.Font.Size = FontUnit.Smaller;
                cell.ColumnSpan = BarCount;
                // This moves the container built in CreateChildControls into the footer cell.
                cell.Controls.Add(__footerTemplateContainer);
                row.Cells.Add(cell);
                parent.Rows.Add(row);
            }
        }

        /// <summary>
        /// Generates the graph itself
        /// </summary>
        /// <param name="parent"></param>
        protected virtual void CreateMultiGraph(TableCell parent)
        {
            //Determine necessary dimensions for largest element in the data set

            float maximumValue = 0;

            int i = 0;
            int j = 0;
            float cumulativeBarValue = 0;

            foreach (MultiGraphItem item in PersistentDataSource)
            {
                //Depending on the graph type,
                //Get either the maximum data value or the maximum stacked graph set

                if (GraphType == GraphTypes.LineGraph)
                {
                    for (i = 0; i < DataSeriesItems.Count; i++)
                    {
                        // Values are unboxed as float and looked up by series index. Every item
                        // must therefore hold a float under each key from 0 to
                        // DataSeriesItems.Count - 1; a value of another type or a missing key
                        // makes the cast throw.
                        if (maximumValue < (float)item.Values[i])
                        {
                            maximumValue = (float)item.Values[i];
                        }
                    }
                }
                if (GraphType == GraphTypes.StackedHistogram)
                {
                    // The stacked maximum is the largest per-item sum across all series, not the
                    // largest single value.
                    cumulativeBarValue = 0;
                    for (j = 0; j < DataSeriesItems.Count; j++)
                    {
                        cumulativeBarValue += (float)item.Values[j];
                    }
                    //Set the new maximum value

                    if (maximumValue < cumulativeBarValue)
                    {
                        maximumValue = cumulativeBarValue;
                    }
                }
            }


            //Renormalize the maximumValue based on the number of divisions
            //on the graph needed for the axis

            float divisionNeeded = maximumValue / VerticalAxisDivisions;

            int roundAdd;
            // Rounds the top of the scale up so each axis division covers a whole number of units.
            // For example, a maximum of 47 with 10 divisions gives 4.7, which becomes 5, so the
            // scale tops out at 50. A maximum of 40 divides evenly into 4 and is left at 40, and a
            // maximum of 0 also stays 0.
            if (divisionNeeded != (int)divisionNeeded)
            {
                //The remainder indicates that the segment needs to be upped by 1
                roundAdd = (int)divisionNeeded + 1;
                maximumValue = roundAdd * VerticalAxisDivisions;
            }

            //Now create all the cells for the materials-oriented
            //charting table

            Table tempTable = new Table();
            tempTable.ForeColor = this.ForeColor;
            tempTable.CssClass = this.CssClass;
            tempTable.GridLines = GridLines.None;
            tempTable.BackColor = this.BackColor;
            tempTable.Font.Name = this.Font.Name;
            tempTable.Font.Size = this.Font.Size;
            tempTable.CellPadding = 2;
            tempTable.CellSpacing = 0;
            tempTable.BackImageUrl = this.BackImageUrl;
            tempTable.Style["background-position"] = "bottom";
            tempTable.Height = this.Height;
            tempTable.Width = this.Width;
            // The suffix gives the inner table an ID distinct from the outer table, which uses
            // ClientID.
            tempTable.ID = this.ID + GraphIDSuffix;

            //Create the divisions used for the graph

            for (int k = VerticalAxisDivisions; k > 0; k--)
            {
                TableRow newRow = new TableRow();
                newRow.VerticalAlign = VerticalAlign.Bottom;
                TableCell divisionLabelCell = new TableCell();
                divisionLabelCell.Width = Unit.Pixel(20);
                // The label is the value at the top edge of this row, counting down from the scale
                // maximum. With a maximum of 50 and 10 divisions, row k=10 reads 50 and row k=1
                // reads 5.
                divisionLabelCell.Text = ((maximumValue * k) / VerticalAxisDivisions).ToString();
                divisionLabelCell.VerticalAlign = VerticalAlign.Top;
                divisionLabelCell.HorizontalAlign = HorizontalAlign.Right;
                TableCell dividerCell = new TableCell();
                dividerCell.Width = Unit.Pixel(3);
                // Row height is the control height less 15 pixels, split across the divisions. For
                // example, 215 pixels with 10 divisions gives 20 pixels per row.
                dividerCell.Height = Unit.Pixel(Math.Max(0, (int)((Height.Value - 15d) / VerticalAxisDivisions)));
                dividerCell.CssClass = VerticalAxisCssClass;
                newRow.Cells.Add(divisionLabelCell);
                newRow.Cells.Add(dividerCell);

                for (int l = 0; l < PersistentDataSource.Count; l++)
                {
                    TableCell newCell = new TableCell();

                    // Rows with an odd k use the alternating class, but only when that class is
                    // non-empty; all other rows use RowCssClass.
                    if ((k % 2 == 1) && AlternatingRowCssClass != null && AlternatingRowCssClass != "")
                    {
                        newCell.CssClass = AlternatingRowCssClass;
                    }
                    else
                    {
                        newCell.CssClass = RowCssClass;
                    }
                    // Cell widths share the control width, less 10 pixels, equally across items.
                    // Any fraction is truncated.
                    newCell.Width = Unit.Pixel(Math.Max(0, (int)((Width.Value - 10d) / PersistentDataSource.Count)));
                    newCell.Text = "&nbsp;";
                    newRow.Cells.Add(newCell);
                }
                tempTable.Rows.Add(newRow);
            }

            //Now create a row for actual divisions

            TableRow horizontalTickRow = new TableRow();
            horizontalTickRow.VerticalAlign = VerticalAlign.Bottom;
            horizontalTickRow.Style.Add(HtmlTextWriterStyle.Height, "5px");
            TableCell labelCell = new TableCell();
            horizontalTickRow.Cells.Add(labelCell);
            labelCell = new TableCell();
            horizontalTickRow.Cells.Add(labelCell);

            for (int m = 0; m < BarCount; m++)
            {
                TableCell divisionCell = new TableCell();
                // Tick cells divide the full width by the item count, without the 10-pixel
                // allowance used for the grid cells above.
                divisionCell.Width = Unit.Pixel((int)(Width.Value / PersistentDataSource.Count));
                divisionCell.CssClass = HorizontalAxisCssClass;
                horizontalTickRow.Cells.Add(divisionCell);
            }
            tempTable.Rows.Add(horizontalTickRow);

            //Finally, create the last row of the table that represents the horizontal text axis

            TableRow xAxisRow = new TableRow();
            xAxisRow.Style.Add(HtmlTextWriterStyle.Height, "10px");
            xAxisRow.VerticalAlign = VerticalAlign.Bottom;
            xAxisRow.BackColor = this.BackColor;
            labelCell = new TableCell();
            labelCell.Style.Add("height", "10px");
            xAxisRow.Cells.Add(labelCell);
            labelCell = new TableCell();
            xAxisRow.Cells.Add(labelCell);

            // render the axis column labels
            int groupIndex = 0;
            foreach (MultiGraphItem item in PersistentDataSource)
            {
                if (groupIndex == 0)
                {
                    // A label is written only at the start of each group of HorizontalLegendSpan
                    // items, and only if a full group remains. With 12 items and a span of 5,
                    // labels appear at items 0 and 5; item 10 has only 2 items left, so it gets
                    // none. The check uses item.Index, which matches the list position because Add
                    // numbers items sequentially.
                    if ((PersistentDataSource.Count - item.Index) >= HorizontalLegendSpan)
                    {
                        TableCell theLabelCell = new TableCell();
                        theLabelCell.HorizontalAlign = HorizontalAlign.Left;
                        theLabelCell.Style.Add("height", "10px");
                        theLabelCell.Text = HttpUtility.HtmlEncode(item.Text);
                        theLabelCell.ColumnSpan = HorizontalLegendSpan;
                        xAxisRow.Cells.Add(theLabelCell);
                    }
                }
                groupIndex++;
                // The counter wraps every HorizontalLegendSpan items, which marks where each group
                // begins.
                if (groupIndex == HorizontalLegendSpan)
                {
                    groupIndex = 0;
                }
            }

            // With no items the axis row would have no label cells, so an empty cell is added.
            if (PersistentDataSource.Count == 0)
            {
                //Fix IE 5.5 rendering
                xAxisRow.Cells.Add(new TableCell());
            }
            tempTable.Rows.Add(xAxisRow);

            //Add the table

            parent.Controls.Add(tempTable);

            // Add the controls to the graph part

            int dataIndex;
            for (dataIndex = 0; dataIndex < PersistentDataSource.Count; dataIndex++)
            {
                // All points, lines and bars are added to the first cell of the axis row. Because
                // they are absolutely positioned, the client script places them using the offsets
                // in their "rel" attributes.
                CreateSingleGraphValue(xAxisRow.Cells[0], PersistentDataSource, dataIndex, maximumValue);
            }
            
        }

        /// <summary>
        /// Renders a single mark (and possibly data line) on the graph
        /// at the specified index
        /// </summary>
        /// <param name="parent">The row to put the data point in</param>
        /// <param name="persistentDataSource">The data source itself</param>
        /// <param name="index">the index to use for data lookup and row assignment</param>
        /// <param name="maximumValue">The highest value in the graph (used to compute graph position)</param>
        protected virtual void CreateSingleGraphValue(TableCell parent, ArrayList persistentDataSource, int index, float maximumValue)
        {
            MultiGraphItem currentItem = (MultiGraphItem)persistentDataSource[index];

            int itemCount = persistentDataSource.Count;

            // These are the default offsets for the axis label column and the bottom axis rows.
            // Some browser names override them below, and every X and Y computed in this method
            // depends on them.
            double cellWidth = 25d;
            double cellHeight = 20d;

            //Apply cell width adjustments depending on the rendering browser

            if (Page.Request.Browser.Browser.ToLower() == "mozilla"
                || Page.Request.Browser.Browser.ToLower() == "firefox"
                || Page.Request.Browser.Browser.ToLower() == "netscape")
            {
                cellWidth = 30d;
                cellHeight = 21d;
            }

            if (Page.Request.Browser.Browser.ToLower() == "opera")
            {
                cellWidth = 25d;
                cellHeight = 20d;
            }
            if (Page.Request.Browser.Browser.ToLower().Contains("safari"))
            {
                cellWidth = 25d;
                cellHeight = 10d;
            }
            
            //Calculate the X and Y coordinates for the graph point

            double microColumnWidth = (Width.Value - cellWidth) / (double)itemCount;
            int xPosition = (int)(cellWidth + ((double)index * microColumnWidth));

            //For each series, calculate the needed Y position and create
            //the new graph point

            int[] yPosition = new int[DataSeriesItems.Count];
            // Pixels per unit of value. maximumValue is already rounded up to a whole multiple of
            // VerticalAxisDivisions, so every value fits inside the plot height.
            double microRowHeight = (Height.Value - cellHeight) / (double)maximumValue;
            int i = 0;
            for (i = 0; i < DataSeriesItems.Count; i++)
            {
                // Y is measured downward from the top of the plot area, so the largest value lands
                // at 0 and a zero value lands at the bottom. For example, with Height 220,
                // cellHeight 20 and maximumValue 100, microRowHeight is 2, and a value of 25 gives
                // (100 - 25) * 2 = 150.
                yPosition[i] = (int)(((double)maximumValue - (double)(float)currentItem.Values[i]) * microRowHeight);
            }


            int barTop;

            //Generate the line graph if needed
            if (GraphType == GraphTypes.LineGraph)
            {
                Panel[] tempPoints = new Panel[DataSeriesItems.Count];
                Panel[] tempLines = new Panel[DataSeriesItems.Count];
                int j = 0;

                //First the point
                for (j = 0; j < DataSeriesItems.Count; j++)
                {
                    //Add the stock icon associated with the
                    //data series

                    Panel newPanel = new Panel();
                    tempPoints[j] = newPanel;
                    // The element ID is this.ID + identifier + series index + "_" + item index.
                    // This is the same ID that is sent to the client as elementBase, so the client
                    // script can find each panel by series and item; the two naming schemes must
                    // stay in step.
                    newPanel.ID = this.ID + GraphIDValueIdentifier + j.ToString() + "_" + index.ToString();
                    newPanel.CssClass = DataSeriesItems[j].CssClass;
                    newPanel.Style.Add("position", "absolute");
                    newPanel.Style.Add("display", "none");
                    // The "rel" attribute carries the "x,y" pixel offsets the client script uses
                    // to place this absolutely positioned element. The element is emitted with
                    // display:none.
                    newPanel.Attributes.Add("rel", xPosition.ToString() + "," + yPosition[j].ToString());
                    // Points take even z-indexes 2(j+1) and lines take odd ones 2j+1. For series 0
                    // the line is 1 and the point is 2; for series 1 they are 3 and 4. Each point
                    // therefore draws over its own line, and every later series draws over every
                    // earlier one.
                    newPanel.Style.Add("z-index", string.Format("{0:g}", (2 * (j + 1))));

                    newPanel.ToolTip = currentItem.Text + " = " + string.Format(DataValueFormatString, currentItem.Values[j]);
                    parent.Controls.Add(newPanel);
                }

                // The last item has no next item, so it gets a point but no connecting line.
                // MultiGraphItemCreated is raised only inside this branch.
                if (index < (itemCount - 1))
                {
                    //Now the line, if it exists
                    MultiGraphItem nextItem = (MultiGraphItem)persistentDataSource[index + 1];

                    for (j = 0; j < DataSeriesItems.Count; j++)
                    {
                        Panel newPanel = new Panel();
                        tempLines[j] = newPanel;
                        newPanel.ID = this.ID + GraphIDLineIdentifier + j.ToString() + "_" + index.ToString();
                        newPanel.Style.Add("position", "absolute");
                        newPanel.Style.Add("display", "none");
                        newPanel.Attributes.Add("rel", xPosition.ToString() + "," + yPosition[j].ToString());
                        newPanel.Style.Add("z-index", string.Format("{0:g}", ((j * 2) + 1)));

                        System.Web.UI.WebControls.Image imageLine = new System.Web.UI.WebControls.Image();

                        // The ascending, descending or flat image is chosen by comparing this
                        // item's value with the next item's value in the same series.
                        if ((float)nextItem.Values[j] > (float)currentItem.Values[j])
                        {
                            imageLine.ImageUrl = DataSeriesItems[j].LineImageAscending;
                        }
                        else
                        {
                            if ((float)nextItem.Values[j] < (float)currentItem.Values[j])
                            {
                                imageLine.ImageUrl = DataSeriesItems[j].LineImageDescending;
                            }
                            else
                            {
                                imageLine.ImageUrl = DataSeriesItems[j].LineImageFlat;
                            }
                        }
                        //Adjust

                        int nextX = (int)(cellWidth + ((index + 1) * microColumnWidth));

                        int nextY = (int)(((maximumValue - (float)nextItem.Values[j]) * microRowHeight));

                        // The line image spans exactly from this item's x to the next item's x.
                        imageLine.Width = Unit.Pixel(Math.Max(0, nextX - xPosition));

                        // Because Y grows downward, a rising segment's top edge is at the next
                        // point. For that reason the image height is taken from the next Y and the
                        // panel's "rel" is moved to nextY.
                        if ((float)nextItem.Values[j] > (float)currentItem.Values[j])
                        {
                            imageLine.Height = Unit.Pixel(Math.Max(0, yPosition[j] - nextY));
                            newPanel.Attributes["rel"] = xPosition.ToString() + "," + nextY.ToString();
                        }
                        else
                        {
                            if ((float)nextItem.Values[j] < (float)currentItem.Values[j])
                            {
                                imageLine.Height = Unit.Pixel(Math.Max(0, (nextY - yPosition[j])));
                            }
                            else
                            {
                                // For a flat segment, the position reported to the client is
                                // shifted 10 pixels up, but only when the browser name is "ie".
                                if (Context.Request.Browser.Browser.ToLower() == "ie")
                                {
                                    newPanel.Attributes["rel"] = xPosition.ToString() + "," + (yPosition[j] - 10).ToString();
                                }
                                // A flat segment still needs a visible 1-pixel-high image.
                                imageLine.Height = Unit.Pixel(1);
                            }
                        }

                        newPanel.Controls.Add(imageLine);
                        parent.Controls.Add(newPanel);
                    }

                    //Throw the ChartItemCreated event - necessary to for the client to indicate the generation of these panel sections
                    if (MultiGraphItemCreatedEvent != null)
                    {
                        MultiGraphEventArgs e = new MultiGraphEventArgs();
                        e.IsMultiGraphCreated = true;
                        e.DataPoints = tempPoints;
                        e.DataLines = tempLines;
                        e.Graph = null;
                        e.Item = currentItem;
                        MultiGraphItemCreatedEvent(this, e);
                    }
                }
            }

            //Generate the stacked histogram if needed
            if (GraphType == GraphTypes.StackedHistogram)
            {
                Panel[] tempPoints = new Panel[DataSeriesItems.Count];
                int j = 0;
                // Bars fill 90% of an item's column width, leaving a gap between neighbouring
                // items.
                int barWidth = (int)(microColumnWidth * .9d);
                int cumulativeHeight = 0;

                for (j = 0; j < DataSeriesItems.Count; j++)
                {
                    //Add the bar for the respective data item
                    int tempHeight = (int)((Height.Value - cellHeight) - yPosition[j]);
                    Panel newPanel = new Panel();
                    tempPoints[j] = newPanel;
                    newPanel.ID = this.ID + GraphIDValueIdentifier + j.ToString() + "_" + index.ToString();
                    newPanel.CssClass = DataSeriesItems[j].CssClass;
                    newPanel.BackColor = DataSeriesItems[j].BackgroundColor;
                    newPanel.Style.Add("position", "absolute");
                    newPanel.Style.Add("display", "none");
                    // Each series' bar is raised by the heights of the earlier series' bars for
                    // this item, which stacks the segments on top of each other.
                    barTop = yPosition[j] - cumulativeHeight;

                    //Adjust for heights that might exceed the bottom of the 
                    //chart area
                    if (tempHeight > 0)
                    {
                        // Trims a bar whose top plus height would run past the plot bottom (Height
                        // - cellHeight).
                        if ((barTop + tempHeight) > (int)(Height.Value - cellHeight))
                        {
                            tempHeight = (int)(Height.Value - cellHeight) - barTop;
                        }
                    }

                    //Adjust for heights that might exceed the top of the 
                    //chart area
                    if (barTop < 0)
                    {
                        // A stack taller than the scale would get a negative top. It is pinned to
                        // the top of the plot area instead.
                        barTop = 0;
                    }

                    //Adjust TempHeight if needed
                    if (tempHeight < 0)
                    {
                        tempHeight = 0;
                    }

                    newPanel.Attributes.Add("rel", xPosition.ToString() + "," + barTop.ToString());
                    newPanel.Style.Add("height", tempHeight.ToString() + "px");
                    newPanel.Style.Add("width", barWidth.ToString() + "px");
                    // Bars use the same even z-index scheme as line points, so later series draw
                    // over earlier ones.
                    newPanel.Style.Add("z-index", string.Format("{0:g}", ((j + 1) * 2)));

                    newPanel.ToolTip = currentItem.Text + " = " + string.Format(DataValueFormatString, currentItem.Values[j]);
                    parent.Controls.Add(newPanel);

                    //Increment cumulative height for the next data value
                    cumulativeHeight += (tempHeight - 1);
                }
                //Throw the ChartItemCreated event - necessary to for the client to indicate the generation of these panel sections
                if (MultiGraphItemCreatedEvent != null)
                {
                    MultiGraphEventArgs e = new MultiGraphEventArgs();
                    e.IsMultiGraphCreated = true;
                    e.DataPoints = tempPoints;
                    e.Graph = null;
                    e.DataLines = null;
                    e.Item = currentItem;
                    MultiGraphItemCreatedEvent(this, e);
                }
            }
        }

        /// <summary>
        /// Maps values from the vendor supplied data source to the local structure
        /// </summary>
        protected virtual void LoadMultiGraphData()
        {
            IEnumerable resolvedDataSource = ResolveDataSource(DataSource, DataMember);

            if (resolvedDataSource == null)
            {
                return;
            }

            // Numbering and data are cleared only after a source has been resolved. A null source
            // leaves the previously loaded items, including those restored from view state,
            // untouched.
            barIndex = 0;
            __multiGraphData.Clear();

            IEnumerator enumerator = resolvedDataSource.GetEnumerator();

            while (enumerator.MoveNext())
            {
                object dataObject = enumerator.Current;

                // The label text is formatted here with DataTextFormatString (a date column with
                // "{0:d}" needs the value, not its text) and is shown as stored on render.
                string dataText = string.Format(this.DataTextFormatString, DataBinder.Eval(dataObject, DataTextField));

                var dataValues = new Hashtable();

                for (int i = 0; i < DataSeriesItems.Count; i++)
                {
                    float value = 0f;
                    try
                    {
                        // A value that raises InvalidCastException on conversion is stored as 0,
                        // so every series index has a value. Other conversion
                        // exceptions are not caught and propagate to the caller.
                        value = Convert.ToSingle(DataBinder.Eval(dataObject, DataSeriesItems[i].DataValueField));
                    }
                    catch (InvalidCastException) { }
                    dataValues.Add(i, value);
                }
                this.Add(dataText, dataValues);
            }
        }

        /// <summary>
        /// Converts the object handed in to a data source as accepted by
        /// data-bound anything
        /// </summary>
        /// <param name="source">The object as a potential source of data</param>
        /// <param name="member">The data member to proceed with</param>
        /// <returns>An enumerable object that will contain the data source specified</returns>
        protected IEnumerable ResolveDataSource(object source, string member)
        {
            if (source != null)
            {
                if (source is IListSource)
                {
                    IListSource listSource = (IListSource)source;
                    IList list = listSource.GetList();

                    // A source that does not hold a collection of lists, such as a single table,
                    // is returned as its own list.
                    if (!listSource.ContainsListCollection)
                    {
                        return list;
                    }

                    if (list != null && list is ITypedList)
                    {
                        ITypedList typedList = (ITypedList)list;

                        PropertyDescriptorCollection properties = typedList.GetItemProperties(new PropertyDescriptor[0]);
                        if (properties != null && properties.Count > 0)
                        {
                            PropertyDescriptor dataMember = null;

                            if (member != null && member.Length > 0)
                            {
                                dataMember = properties.Find(member, true);
                            }
                            else
                            {
                                // When no member name is given, the first property is used.
                                dataMember = properties[0];
                            }

                            if (dataMember != null)
                            {
                                // The chosen member's value is read from the first row of the
                                // list, which is expected to hold the nested collection.
                                object data = dataMember.GetValue(list[0]);

                                if (data != null && data is IEnumerable)
                                {
                                    return (IEnumerable)data;
                                }
                            }
                            // A named member that is missing, or one whose value is not a
                            // collection, stops data binding with an exception.
                            throw new Exception("ListSource_Missing_DataMember");
                        }
                        throw new Exception("ListSource_Without_DataMembers");
                    }
                }

                // Any plain enumerable, including a list source that fell through the checks
                // above, is used directly. Anything else produces null, and in that case no data
                // is loaded.
                if (source is IEnumerable)
                {
                    return (IEnumerable)source;
                }
            }

            return null;
        }
        #endregion
    }
}
