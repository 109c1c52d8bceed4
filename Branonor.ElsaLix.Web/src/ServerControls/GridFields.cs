using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// A bound field of a GridViewEx with a filter box in the grid's sub-header row (keyed by the
    /// field's DataField) preceded by SubHeaderText, and, when it has a SortExpression, sort
    /// arrows in its header that raise the grid's RowCommand "SortColumns" with the argument
    /// "SortExpression ASC" or "SortExpression DESC"
    /// </summary>
    [ToolboxData("<{0}:FilterSortFieldEx runat=server></{0}:FilterSortFieldEx>")]
    public class FilterSortFieldEx : BoundField, ISubHeaderField
    {
        /// <summary>
        /// The command name of the sort arrows
        /// </summary>
        public const string SORT_COMMAND_NAME = "SortColumns";

        /// <summary>
        /// The text shown before the filter box (e.g. the prefix of the values); HTML
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
        public string SubHeaderText
        {
            get
            {
                object value = ViewState["SubHeaderText"];
                if (value == null)
                {
                    return "";
                }
                return (string)value;
            }
            set
            {
                ViewState["SubHeaderText"] = value;
                OnFieldChanged();
            }
        }

        /// <summary>
        /// Creates the field
        /// </summary>
        /// <returns>A new field</returns>
        protected override DataControlField CreateField()
        {
            return new FilterSortFieldEx();
        }

        /// <summary>
        /// Copies the properties to another field
        /// </summary>
        /// <param name="newField">The other field</param>
        protected override void CopyProperties(DataControlField newField)
        {
            ((FilterSortFieldEx)newField).SubHeaderText = SubHeaderText;
            base.CopyProperties(newField);
        }

        /// <summary>
        /// Fills the sub-header cell with the sub-header text and the filter box
        /// </summary>
        /// <param name="gridViewClientId">The client id of the grid</param>
        /// <param name="cell">The cell</param>
        /// <param name="rowState">The state of the row</param>
        /// <param name="rowIndex">The index of the field</param>
        public void InitializeSubHeaderCell(string gridViewClientId, DataControlFieldCell cell, DataControlRowState rowState, int rowIndex)
        {
            if (SubHeaderText != "")
            {
                // A space follows the text so it does not run into the filter control.
                cell.Controls.Add(new LiteralControl(SubHeaderText + "&nbsp;"));
            }
            if (!string.IsNullOrEmpty(DataField))
            {
                TextBoxEx filterBox = new TextBoxEx();
                filterBox.ID = "txt" + DataField.Replace(".", "_") + "Filter";
                filterBox.CssClass = "TextBox";
                filterBox.MetaData = DataField;
                cell.Controls.Add(filterBox);
            }
        }

        /// <summary>
        /// Adds the sort arrows to the header cell of a sortable field
        /// </summary>
        /// <param name="cell">The cell</param>
        /// <param name="cellType">The type of cell</param>
        /// <param name="rowState">The state of the row</param>
        /// <param name="rowIndex">The index of the row</param>
        public override void InitializeCell(DataControlFieldCell cell, DataControlCellType cellType, DataControlRowState rowState, int rowIndex)
        {
            if (cellType != DataControlCellType.Header || string.IsNullOrEmpty(SortExpression))
            {
                base.InitializeCell(cell, cellType, rowState, rowIndex);
                return;
            }

            string currentSort = "";
            GridViewEx gridView = Control as GridViewEx;
            if (gridView != null)
            {
                currentSort = gridView.SortExpression;
            }
            string fieldName = SortExpression.Replace(".", "_");
            cell.Controls.Add(new LiteralControl(HttpUtility.HtmlEncode(HeaderText) + "&nbsp;"));
            cell.Controls.Add(CreateSortButton("btnSort" + fieldName + "Ascending", SortExpression + " ASC", "Images/SortAscending.gif", "Images/SortAscendingHover.gif", "Images/SortAscendingSelected.gif", global::Resources.ServerControls.GridViewEx_SortByFieldAscending, currentSort));
            cell.Controls.Add(CreateSortButton("btnSort" + fieldName + "Descending", SortExpression + " DESC", "Images/SortDescending.gif", "Images/SortDescendingHover.gif", "Images/SortDescendingSelected.gif", global::Resources.ServerControls.GridViewEx_SortByFieldDescending, currentSort));
        }

        /// <summary>
        /// Creates a sort arrow, selected when its sort is the grid's current sort
        /// </summary>
        private ImageButtonEx CreateSortButton(string id, string sortExpression, string imageUrl, string hoverImageUrl, string selectedImageUrl, string alternateTextFormat, string currentSort)
        {
            ImageButtonEx button = new ImageButtonEx();
            button.ID = id;
            button.CommandName = SORT_COMMAND_NAME;
            button.CommandArgument = sortExpression;
            button.CausesValidation = false;
            button.ImageUrl = imageUrl;
            button.HoverImageUrl = hoverImageUrl;
            button.SelectedImageUrl = selectedImageUrl;
            button.AlternateText = string.Format(alternateTextFormat ?? "", HeaderText);
            button.Selected = (sortExpression == currentSort);
            return button;
        }
    }

    /// <summary>
    /// A check box field of a GridViewEx whose boxes the user ticks to select rows. Each box keeps
    /// the value of the row's DataField, and GetSelected returns the values of the ticked rows.
    /// </summary>
    [ToolboxData("<{0}:CheckBoxFieldEx runat=server></{0}:CheckBoxFieldEx>")]
    public class CheckBoxFieldEx : CheckBoxField
    {
        /// <summary>
        /// The id of the check box in each data cell
        /// </summary>
        protected const string CHECKBOX_ID = "chkSelect";

        /// <summary>
        /// The id of the hidden field holding the row's value in each data cell
        /// </summary>
        protected const string VALUE_ID = "hdnSelectValue";

        /// <summary>
        /// Creates the field
        /// </summary>
        /// <returns>A new field</returns>
        protected override DataControlField CreateField()
        {
            return new CheckBoxFieldEx();
        }

        /// <summary>
        /// Puts an editable check box and the row's value in a data cell
        /// </summary>
        /// <param name="cell">The cell</param>
        /// <param name="rowState">The state of the row</param>
        protected override void InitializeDataCell(DataControlFieldCell cell, DataControlRowState rowState)
        {
            CheckBox checkBox = new CheckBox();
            checkBox.ID = CHECKBOX_ID;
            HiddenField value = new HiddenField();
            value.ID = VALUE_ID;
            cell.Controls.Add(checkBox);
            cell.Controls.Add(value);
            if (Visible && !string.IsNullOrEmpty(DataField))
            {
                value.DataBinding += new EventHandler(value_DataBinding);
            }
        }

        /// <summary>
        /// Sets the row's value from its data item
        /// </summary>
        private void value_DataBinding(object sender, EventArgs e)
        {
            HiddenField value = (HiddenField)sender;
            object dataItem = DataBinder.GetDataItem(value.NamingContainer);
            object fieldValue = (dataItem == null) ? null : DataBinder.GetPropertyValue(dataItem, DataField);
            value.Value = (fieldValue == null || fieldValue == DBNull.Value) ? "" : fieldValue.ToString();
        }

        /// <summary>
        /// The values of the rows whose boxes are ticked, in row order
        /// </summary>
        /// <returns>The values</returns>
        public List<string> GetSelected()
        {
            List<string> selected = new List<string>();
            GridView gridView = Control as GridView;
            if (gridView == null)
            {
                return selected;
            }
            int columnIndex = gridView.Columns.IndexOf(this);
            foreach (GridViewRow row in gridView.Rows)
            {
                if (row.RowType != DataControlRowType.DataRow || columnIndex < 0 || columnIndex >= row.Cells.Count)
                {
                    continue;
                }
                CheckBox checkBox = row.Cells[columnIndex].FindControl(CHECKBOX_ID) as CheckBox;
                HiddenField value = row.Cells[columnIndex].FindControl(VALUE_ID) as HiddenField;
                if (checkBox != null && checkBox.Checked && value != null)
                {
                    selected.Add(value.Value);
                }
            }
            return selected;
        }
    }

    /// <summary>
    /// A field of a GridViewEx showing a name as a link to the item's page: NavigateUrlFormat is
    /// the page's URL in which {0} (or {art}) stands for the item's key, the first of the grid's
    /// DataKeyNames. The row's handler may set each link itself.
    /// </summary>
    [ToolboxData("<{0}:NameDescriptionFieldEx runat=server></{0}:NameDescriptionFieldEx>")]
    public class NameDescriptionFieldEx : BoundField
    {
        /// <summary>
        /// The URL of an item's page, in which {0} or {art} stands for the item's key
        /// </summary>
        [Bindable(true), Category("Behavior"), DefaultValue("")]
        public string NavigateUrlFormat
        {
            get
            {
                object value = ViewState["NavigateUrlFormat"];
                if (value == null)
                {
                    return "";
                }
                return (string)value;
            }
            set
            {
                ViewState["NavigateUrlFormat"] = value;
                OnFieldChanged();
            }
        }

        /// <summary>
        /// Creates the field
        /// </summary>
        /// <returns>A new field</returns>
        protected override DataControlField CreateField()
        {
            return new NameDescriptionFieldEx();
        }

        /// <summary>
        /// Copies the properties to another field
        /// </summary>
        /// <param name="newField">The other field</param>
        protected override void CopyProperties(DataControlField newField)
        {
            ((NameDescriptionFieldEx)newField).NavigateUrlFormat = NavigateUrlFormat;
            base.CopyProperties(newField);
        }

        /// <summary>
        /// Puts a link in a data cell
        /// </summary>
        /// <param name="cell">The cell</param>
        /// <param name="rowState">The state of the row</param>
        protected override void InitializeDataCell(DataControlFieldCell cell, DataControlRowState rowState)
        {
            HyperLinkEx link = new HyperLinkEx();
            cell.Controls.Add(link);
            if (Visible)
            {
                link.DataBinding += new EventHandler(link_DataBinding);
            }
        }

        /// <summary>
        /// Leaves a data cell's link in place: the link binds itself (Mono's BoundField also binds the cell,
        /// which would replace the link with the cell's text)
        /// </summary>
        /// <param name="sender">The cell or control being bound</param>
        /// <param name="e">The event arguments</param>
        protected override void OnDataBindField(object sender, EventArgs e)
        {
            DataControlFieldCell cell = sender as DataControlFieldCell;
            if (cell != null && cell.Controls.Count == 1 && cell.Controls[0] is HyperLinkEx)
            {
                return;
            }
            base.OnDataBindField(sender, e);
        }

        /// <summary>
        /// Sets the link's text from the DataField and its URL from the item's key
        /// </summary>
        private void link_DataBinding(object sender, EventArgs e)
        {
            HyperLinkEx link = (HyperLinkEx)sender;
            object dataItem = DataBinder.GetDataItem(link.NamingContainer);
            if (dataItem == null)
            {
                return;
            }
            if (!string.IsNullOrEmpty(DataField))
            {
                object name = DataBinder.GetPropertyValue(dataItem, DataField);
                link.Text = (name == null) ? "" : HttpUtility.HtmlEncode(FormatDataValue(name, false));
            }
            GridView gridView = Control as GridView;
            if (!string.IsNullOrEmpty(NavigateUrlFormat) && gridView != null && gridView.DataKeyNames != null && gridView.DataKeyNames.Length > 0)
            {
                object key = DataBinder.GetPropertyValue(dataItem, gridView.DataKeyNames[0]);
                string keyText = (key == null) ? "" : key.ToString();
                link.NavigateUrl = NavigateUrlFormat.Replace("{art}", keyText).Replace("{0}", keyText);
            }
        }
    }
}
