using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// This class extends the GridView to add a sub-header row of filters under the header (filled
    /// by the fields that implement ISubHeaderField), to read and restore the filters through a
    /// settings collection (Filters), and to show the current sort.
    /// </summary>
    [ToolboxData("<{0}:GridViewEx runat=server></{0}:GridViewEx>")]
    public class GridViewEx : GridView
    {
        /// <summary>
        /// Id of the sub-header row within the grid.
        /// </summary>
        public const string SubHeaderRowId = "SubHeaderRow";

        /// <summary>
        /// The sub-header row, null when no field has a sub-header
        /// </summary>
        protected GridViewRow subHeaderRow;

        /// <summary>
        /// The filters, keyed by each filter control's MetaData. It is not kept in view state, so
        /// it has to be supplied again on every request that binds or updates the filters.
        /// </summary>
        protected Hashtable filters;

        /// <summary>
        /// The filters of the grid (e.g. the user's saved settings collection), keyed by each
        /// filter control's MetaData: binding the grid shows them in the filter row, and
        /// UpdateFilters reads the filter row back into them.
        /// </summary>
        [Browsable(false)]
        public Hashtable Filters
        {
            get
            {
                return this.filters;
            }
            set
            {
                this.filters = value;
            }
        }

        /// <summary>
        /// The current sort, as "field ASC" or "field DESC"; the field's sort arrow is shown
        /// selected. Kept in view state.
        /// </summary>
        [Browsable(false)]
        public new string SortExpression
        {
            get
            {
                if (ViewState["SortExpressionEx"] == null)
                {
                    return "";
                }
                return (string)ViewState["SortExpressionEx"];
            }
            set
            {
                ViewState["SortExpressionEx"] = value;
            }
        }

        /// <summary>
        /// The sub-header row, null when no field has a sub-header
        /// </summary>
        [Browsable(false)]
        public GridViewRow SubHeaderRow
        {
            get
            {
                return this.subHeaderRow;
            }
        }

        /// <summary>
        /// Every running-total field restarts at zero before the grid is bound
        /// </summary>
        /// <param name="e">The arguments</param>
        protected override void OnDataBinding(EventArgs e)
        {
            foreach (DataControlField field in Columns)
            {
                IRunningTotalField runningTotalField = field as IRunningTotalField;
                if (runningTotalField != null)
                {
                    runningTotalField.RestartCount();
                }
            }
            base.OnDataBinding(e);
        }

        /// <summary>
        /// Creates the rows, then the sub-header row under the header when a field has a
        /// sub-header
        /// </summary>
        /// <param name="dataSource">The data</param>
        /// <param name="dataBinding">Whether the grid is being bound</param>
        /// <returns>The number of rows</returns>
        protected override int CreateChildControls(IEnumerable dataSource, bool dataBinding)
        {
            int count = base.CreateChildControls(dataSource, dataBinding);
            this.subHeaderRow = null;

            bool hasSubHeader = false;
            foreach (DataControlField field in Columns)
            {
                if (field is ISubHeaderField)
                {
                    hasSubHeader = true;
                }
            }
            if (hasSubHeader && HeaderRow != null && Controls.Count > 0)
            {
                Table table = (Table)Controls[0];
                GridViewRow row = new GridViewRow(-1, -1, DataControlRowType.Header, DataControlRowState.Normal);
                row.ID = SubHeaderRowId;
                row.CssClass = "SubHeader";
                for (int index = 0; index < Columns.Count; index++)
                {
                    DataControlField field = Columns[index];
                    DataControlFieldCell cell = new DataControlFieldCell(field);
                    cell.Visible = field.Visible;
                    ISubHeaderField subHeaderField = field as ISubHeaderField;
                    if (subHeaderField != null)
                    {
                        subHeaderField.InitializeSubHeaderCell(ClientID, cell, DataControlRowState.Normal, index);
                    }
                    row.Cells.Add(cell);
                }
                table.Rows.AddAt(table.Rows.GetRowIndex(HeaderRow) + 1, row);
                this.subHeaderRow = row;
            }
            return count;
        }

        /// <summary>
        /// The sub-header row shows only with the header
        /// </summary>
        /// <param name="e">The arguments</param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (this.subHeaderRow != null)
            {
                this.subHeaderRow.Visible = ShowHeader;
            }
        }

        /// <summary>
        /// Shows the filters in the filter row once the grid has been bound
        /// </summary>
        /// <param name="e">The arguments</param>
        protected override void OnDataBound(EventArgs e)
        {
            PopulateFilters();
            base.OnDataBound(e);
        }

        /// <summary>
        /// The filter controls of the sub-header row
        /// </summary>
        /// <returns>The controls, in field order</returns>
        protected ArrayList GetFilterControls()
        {
            ArrayList filterControls = new ArrayList();
            if (this.subHeaderRow != null)
            {
                foreach (TableCell cell in this.subHeaderRow.Cells)
                {
                    foreach (Control control in cell.Controls)
                    {
                        if (control is TextBoxEx || control is DateControl || control is DropDownListEx)
                        {
                            filterControls.Add(control);
                        }
                    }
                }
            }
            return filterControls;
        }

        /// <summary>
        /// Sets each filter control of the sub-header row to its value in Filters (by MetaData);
        /// controls without a value keep their contents
        /// </summary>
        protected void PopulateFilters()
        {
            if (this.filters == null || this.filters.Count == 0)
            {
                return;
            }
            foreach (Control control in GetFilterControls())
            {
                if (control is TextBoxEx)
                {
                    TextBoxEx textBox = (TextBoxEx)control;
                    object value = this.filters[textBox.MetaData];
                    if (value != null)
                    {
                        textBox.Text = value.ToString();
                    }
                }
                else if (control is DateControl)
                {
                    DateControl dateControl = (DateControl)control;
                    object value = this.filters[dateControl.MetaData];
                    if (value is DateTime)
                    {
                        dateControl.SelectedDate = (DateTime)value;
                    }
                    else if (value != null)
                    {
                        dateControl.Text = value.ToString();
                    }
                }
                else if (control is DropDownListEx)
                {
                    DropDownListEx list = (DropDownListEx)control;
                    object value = this.filters[list.MetaData];
                    // Only a value the list has is selected, since ASP.NET throws when
                    // SelectedValue names no item.
                    if (value != null && list.Items.FindByValue(value.ToString()) != null)
                    {
                        list.SelectedValue = value.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the filter row into Filters, keyed by each control's MetaData: a text or date box
        /// adds its text when it is not empty; a list adds nothing for the empty value, "Y" or "N"
        /// (in any case) as an uppercase flag, and any other value as an integer. Entries of
        /// empty filters are left as they are, so the caller clears Filters first; the caller
        /// also saves it.
        /// </summary>
        public void UpdateFilters()
        {
            if (this.filters == null)
            {
                this.filters = new Hashtable();
            }
            foreach (Control control in GetFilterControls())
            {
                if (control is TextBoxEx)
                {
                    TextBoxEx textBox = (TextBoxEx)control;
                    if (textBox.Text.Trim() != "")
                    {
                        this.filters[textBox.MetaData] = textBox.Text.Trim();
                    }
                }
                else if (control is DateControl)
                {
                    DateControl dateControl = (DateControl)control;
                    if (dateControl.Text.Trim() != "")
                    {
                        this.filters[dateControl.MetaData] = dateControl.Text.Trim();
                    }
                }
                else if (control is DropDownListEx)
                {
                    DropDownListEx list = (DropDownListEx)control;
                    string value = list.SelectedValue;
                    if (!string.IsNullOrEmpty(value))
                    {
                        if (value.ToUpperInvariant() == "Y" || value.ToUpperInvariant() == "N")
                        {
                            this.filters[list.MetaData] = value.ToUpperInvariant();
                        }
                        else
                        {
                            this.filters[list.MetaData] = Int32.Parse(value);
                        }
                    }
                }
            }
        }
    }
}
