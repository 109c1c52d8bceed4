namespace Branonor.ElsaLix.Web.ServerControls
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using UserControls;
    using System.Data;
    using System.ComponentModel;
    using System.Collections;
    
	/// <summary>
	/// Defines a bound column that supports filtering and sorting through a header row
    /// </summary>
    [ToolboxData("<{0}:FilterSortColumn runat=server></{0}:FilterSortColumn>")]
    public class FilterSortColumn : BoundColumn
    {
        /// <summary>
        /// Every column starts out unsortable and read-only; nullable is on by default, which adds
        /// a "-- None --" item to the edit drop-down.
        /// </summary>
        protected bool sortable = false;
        protected bool editable = false;
        protected bool nullable = true;
        /// <summary>
        /// When the named field holds "Y", the editor on that row is disabled while it is bound.
        /// </summary>
        protected string editableConditionField = "";
        protected string filterField = "";
        protected object filterLookupDataSource;
        protected string filterLookupDataMember = "";
        protected string filterLookupDataField = "";
        protected string filterLookupTextField = "";
        protected FilterTypeEnum filterType = FilterTypeEnum.TextBox;

        public FilterSortColumn() : base()
        {
        }

        /// <summary>
        /// Indicates if the header row should contain sorting elements
        /// </summary>
        [DefaultValue(false),
        PersistenceMode(PersistenceMode.Attribute),
        Bindable(true),
        Category("Appearance"),
        Description("Should the header row contain sorting arrows")]
        public virtual bool Sortable
        {
            get
            {
                return this.sortable;
            }
            set
            {
                this.sortable = value;
            }
        }

        /// <summary>
        /// Indicates if the data rows should allow editing
        /// </summary>
        [DefaultValue(false),
        PersistenceMode(PersistenceMode.Attribute),
        Bindable(true),
        Category("Appearance"),
        Description("Should the data rows be editable")]
        public virtual bool Editable
        {
            get
            {
                return this.editable;
            }
            set
            {
                this.editable = value;
            }
        }

        /// <summary>
        /// Used if wew need to know the name of the field that checks for editability
        /// </summary>
        [DefaultValue(""),
        PersistenceMode(PersistenceMode.Attribute),
        Bindable(true),
        Category("Appearance"),
        Description("Should the data rows be editable")]
        public virtual string EditableConditionField
        {
            get
            {
                return this.editableConditionField;
            }
            set
            {
                this.editableConditionField = value;
            }
        }

        /// <summary>
        /// Indicates if the data rows should allow nulls in the dropdown-list filter
        /// </summary>
        [DefaultValue(true),
        PersistenceMode(PersistenceMode.Attribute),
        Bindable(true),
        Category("Appearance"),
        Description("Should the data rows allow nullable data")]
        public virtual bool Nullable
        {
            get
            {
                return this.nullable;
            }
            set
            {
                this.nullable = value;
            }
        }

        /// <summary>
        /// Defines the filterx field that this column's filter refers to
        /// </summary>
        [DefaultValue(""),
        PersistenceMode(PersistenceMode.Attribute),
        Bindable(true),
        Category("Data"),
        Description("Defines the dataset field that stores the value to be filtered on")]
        public virtual string FilterField
        {
            get
            {
                return this.filterField;
            }
            set
            {
                this.filterField = value;
            }
        }

        /// <summary>
        /// Defines the type of filter to display in the header
        /// </summary>
        [DefaultValue(FilterTypeEnum.TextBox),
        PersistenceMode(PersistenceMode.Attribute),
        Bindable(true),
        Category("Appearance"),
        Description("Defines the type of filter we should display")]
        public virtual FilterTypeEnum FilterType
        {
            get
            {
                return this.filterType;
            }
            set
            {
                this.filterType = value;
            }
        }

        /// <summary>Get or set the Data source for this dropdown list, Usefull for binding to dataset etc
        /// if DataMemeber , DataValueField and DataTextFields are set with a datasource 
        /// they are used to form ListItem.Value and ListITem.Text respecively</summary>
        /// <remarks>Data source can be any ADO.NET data source but it should implements or derived from 
        /// IListSourec, IDataReader, IList, IEnumerable (i.e Dataset, Datatable, ArrayList, Hashtable, 
        /// IEnumerable, IListSource, IDataReader)</remarks>
        /// 
        [DefaultValue(null), Description("Gets and sets the data source of the sort lookup"),
        Bindable(true), Category("Data"), Browsable(true),
        TypeConverter("System.Web.UI.Design.DataSourceConverter"),
        PersistenceMode(PersistenceMode.Attribute),
        RefreshProperties(RefreshProperties.Repaint),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual object FilterLookupDataSource
        {
            set
            {
                this.filterLookupDataSource = value;
            }

            get
            {
                return filterLookupDataSource;
            }
        }

        /// <summary>
        /// Defines the datamember of the lookup dataset to use in the drop-down list
        /// </summary>
        [DefaultValue(""),
        PersistenceMode(PersistenceMode.Attribute),
        Bindable(true),
        Category("Data"),
        Description("Defines the lookup dataset datamember to use in the drop-down list filter")]
        public virtual string FilterLookupDataMember
        {
            get
            {
                return this.filterLookupDataMember;
            }
            set
            {
                this.filterLookupDataMember = value;
            }
        }

        /// <summary>
        /// Defines the datamember of the lookup dataset that contains the data value
        /// </summary>
        [DefaultValue(""),
        PersistenceMode(PersistenceMode.Attribute),
        Bindable(true),
        Category("Data"),
        Description("Defines the lookup dataset datamember to use in the drop-down list filter")]
        public virtual string FilterLookupDataField
        {
            get
            {
                return this.filterLookupDataField;
            }
            set
            {
                this.filterLookupDataField = value;
            }
        }

        /// <summary>
        /// Defines the datamember of the lookup dataset that contains the text value
        /// </summary>
        [DefaultValue(""),
        PersistenceMode(PersistenceMode.Attribute),
        Bindable(true),
        Category("Data"),
        Description("Defines the lookup dataset datamember to use in the drop-down list filter")]
        public virtual string FilterLookupTextField
        {
            get
            {
                return this.filterLookupTextField;
            }
            set
            {
                this.filterLookupTextField = value;
            }
        }

        /// <summary>
        /// Handles databinding of the item cell
        /// </summary>
        private void cell_DataBinding(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.TableCell Cell;
            Cell = (System.Web.UI.WebControls.TableCell)sender;
            if ( Cell.Controls[0].GetType() == typeof(TextBoxEx) )
            {
                DataGridItem container;
                // Get the parent container (the DataGridItem).
                container = (DataGridItem) Cell.NamingContainer;
                TextBoxEx boundCtrl;
                boundCtrl = (TextBoxEx) Cell.Controls[0];
                // Editors are filled from FilterField, not DataField, so the ID field can be bound
                // while DataField is shown as text.
                string underlyingValue = GetUnderlyingValue(container.DataItem, this.FilterField);
                boundCtrl.Text = underlyingValue;
                //Also we need to check for editable condition etc.
                if (this.EditableConditionField != null && this.EditableConditionField != "")
                {
                    string editableData = GetUnderlyingValue(container.DataItem, this.EditableConditionField);
                    // Only the exact string "Y" locks the row; other values and missing fields
                    // leave the editor as InitializeCell set it.
                    if (editableData == "Y")
                    {
                        boundCtrl.Enabled = false;
                        boundCtrl.CssClass = "ReadOnlyTextBox";
                    }
                }
            }

            if ( Cell.Controls[0].GetType() == typeof(DropDownListEx) )
            {
                DataGridItem container;
                // Get the parent container (the DataGridItem).
                container = (DataGridItem) Cell.NamingContainer;
                DropDownListEx boundCtrl;
                boundCtrl = (DropDownListEx) Cell.Controls[0];
                string underlyingValue = GetUnderlyingValue(container.DataItem, this.FilterField);
                // A value that is not among the lookup items would throw; it is ignored, so the
                // list keeps its default selection.
                try
                {
                    //Set the list value
                    boundCtrl.SelectedValue = underlyingValue;
                }
                catch (Exception)
                {
                    //Do nothing
                }

                //Also we need to check for editable condition etc.
                if (this.EditableConditionField != null && this.EditableConditionField != "")
                {
                    string editableData = GetUnderlyingValue(container.DataItem, this.EditableConditionField);
                    if (editableData == "Y")
                    {
                        boundCtrl.Enabled = false;
                    }
                }
            }

            if ( Cell.Controls[0].GetType() == typeof(DateControl) )
            {
                DataGridItem container;
                // Get the parent container (the DataGridItem).
                container = (DataGridItem) Cell.NamingContainer;
                DateControl boundCtrl;
                boundCtrl = (DateControl) Cell.Controls[0];
                string underlyingValue = GetUnderlyingValue(container.DataItem, this.FilterField);
                // DateControl gets the short-date string that GetUnderlyingValue builds, with no
                // editable-condition check.
                boundCtrl.Text = underlyingValue;
            }
        }

        /// <summary>
        /// Gets the underlying data value for this column
        /// </summary>
        /// <param name="dataItem">The data object</param>
        /// <returns>The converted string representation of the data object's property value</returns>
        protected string GetUnderlyingValue(object dataItem, string fieldName)
        {
            if ( fieldName != "")
            {
                // Case-insensitive lookup; a field that is missing gives an empty string, not an
                // exception.
                PropertyDescriptor prop = TypeDescriptor.GetProperties(dataItem).Find(fieldName, true);
                if (prop == null)
                {
                    return "";
                }
                else
                {
                    object value = prop.GetValue(dataItem);
                    if ( value == null )
                    {
                        return "";
                    }
                    if ( value.GetType() == typeof(int) )
                    {
                        return ((int)value).ToString();
                    }
                    if ( value.GetType() == typeof(string) )
                    {
                        return (string)value;
                    }
                    if ( value.GetType() == typeof(System.DateTime) )
                    {
                        // The "d" format follows the current thread culture, so the text can
                        // change with the request culture.
                        return ((System.DateTime)value).ToString("d");
                    }
                    return value.ToString();
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Defines the types of filter permissible in the header and subheader row
        /// </summary>
        public enum FilterTypeEnum
        {
            DropDownList = 1,
            TextBox = 2,
            DateControl = 3
        }

        /// <summary>
        /// Customizes the specified cell with specialized initialization behavior.
        /// </summary>
        public override void InitializeCell(TableCell cell, int columnIndex, ListItemType itemType)
        {
            //First are we in an edit item?
            if (itemType == ListItemType.EditItem)
            {
                //Determine the type of filter
                if ( this.FilterType == FilterTypeEnum.DropDownList )
                {
                    // Edit controls are created here, when no data is available yet; their values
                    // are set in cell_DataBinding.
                    DropDownListEx columnCtrl;
                    columnCtrl = new DropDownListEx();
                    columnCtrl.CssClass = "DropDownList";
                    // IDs are built from DataField, so two columns with the same DataField would
                    // create clashing control IDs.
                    columnCtrl.ID = "ddl" + this.DataField + "Edit";
                    columnCtrl.Style.Add("width", "100px");
                    columnCtrl.MetaData = this.FilterField;
                    columnCtrl.DataSource = this.FilterLookupDataSource;
                    columnCtrl.DataMember = this.FilterLookupDataMember;
                    columnCtrl.DataValueField = this.FilterLookupDataField;
                    columnCtrl.DataTextField = this.FilterLookupTextField;
                    if(this.Nullable)
                    {
                        columnCtrl.NoValueItem = true;
                        columnCtrl.NoValueItemText = "-- None --";
                    }
                    else
                    {
                        columnCtrl.NoValueItem = false;
                    }
                    // The control is added to the cell before it is disabled, the same order used
                    // by the other editor types.
                    cell.Controls.Add(columnCtrl);
                    if (!this.Editable)
                    {
                        columnCtrl.Enabled = false;
                    }
                }
                if ( this.FilterType == FilterTypeEnum.TextBox )
                {
                    TextBoxEx columnCtrl;
                    columnCtrl = new TextBoxEx();
                    columnCtrl.CssClass = "TextBox";
                    columnCtrl.ID = "txt" + this.DataField + "Edit";
                    columnCtrl.Style.Add("width", "80px");
                    columnCtrl.MetaData = this.FilterField;
                    columnCtrl.MaxLength = 255;
                    cell.Controls.Add(columnCtrl);
                    if (!this.Editable)
                    {
                        columnCtrl.Enabled = false;
                    }
                }
                if ( this.FilterType == FilterTypeEnum.DateControl )
                {
                    DateControl columnCtrl;
                    columnCtrl = new DateControl();
                    columnCtrl.CssClass = "TextBox";
                    columnCtrl.ID = "dat" + this.DataField + "Edit";
                    columnCtrl.Width = Unit.Pixel(70);
                    columnCtrl.MetaData = this.FilterField;
                    cell.Controls.Add(columnCtrl);
                    if (!this.Editable)
                    {
                        columnCtrl.Enabled = false;
                    }
                }

                //Since we need to reference the parent row (container)
                //We can do this here. During data binding if we attempt to Set TextBoxEx1.Text property
                //we recive Object reference not set to an instance of an object error.
                //If we defer it as in the below example that error is not raised
                cell.DataBinding += new EventHandler(this.cell_DataBinding);
            }
            else
            {
                //In all other modes use the base method
                base.InitializeCell (cell, columnIndex, itemType);
            }

            //If we have a subheader cell and we are on a header, add a control into it
            if (itemType == ListItemType.Header)
            {
                // A header cell whose ID is "SubHeaderColumn" plus the column index is treated as
                // the sub-header cell; every other header cell gets the title and sort buttons.
                if (cell.ID == "SubHeaderColumn" + columnIndex.ToString())
                {
                    //Does this have subheader text?
                    if (this.subHeaderText != "")
                    {
                        // A space follows the text so it does not run into the filter control.
                        LiteralControl defaultCtrl = new LiteralControl(this.subHeaderText + "&nbsp;");
                        cell.Controls.Add(defaultCtrl);
                    }

                    //Determine the type of filter
                    if ( this.FilterType == FilterTypeEnum.DropDownList )
                    {
                        DropDownListEx columnCtrl;
                        columnCtrl = new DropDownListEx();
                        columnCtrl.CssClass = "DropDownList";
                        columnCtrl.ID = "ddl" + this.DataField + "Filter";
                        columnCtrl.Style.Add("width", "100px");
                        columnCtrl.MetaData = this.FilterField;
                        columnCtrl.DataSource = this.FilterLookupDataSource;
                        columnCtrl.DataMember = this.FilterLookupDataMember;
                        columnCtrl.DataValueField = this.FilterLookupDataField;
                        columnCtrl.DataTextField = this.FilterLookupTextField;
                        // The filter list always has an "-- Any --" item whatever Nullable is, so
                        // a filter can be left empty.
                        columnCtrl.NoValueItem = true;
                        columnCtrl.NoValueItemText = "-- Any --";
                        cell.Controls.Add(columnCtrl);
                    }
                    if ( this.FilterType == FilterTypeEnum.TextBox )
                    {
                        TextBoxEx columnCtrl;
                        columnCtrl = new TextBoxEx();
                        columnCtrl.CssClass = "TextBox";
                        columnCtrl.ID = "txt" + this.DataField + "Filter";
                        columnCtrl.Style.Add("width", "80px");
                        columnCtrl.MetaData = this.FilterField;
                        cell.Controls.Add(columnCtrl);
                    }
                    if ( this.FilterType == FilterTypeEnum.DateControl )
                    {
                        DateControl columnCtrl;
                        columnCtrl = new DateControl();
                        columnCtrl.CssClass = "TextBox";
                        columnCtrl.ID = "dat" + this.DataField + "Filter";
                        columnCtrl.Width = Unit.Pixel(70);
                        columnCtrl.MetaData = this.FilterField;
                        cell.Controls.Add(columnCtrl);
                    }
                }
                else
                {
                    //Just display the normal header renderer and then sorting arrows next to it
                    LiteralControl defaultCtrl = new LiteralControl(this.HeaderText + "&nbsp;");
                    cell.Controls.Add(defaultCtrl);
                    //Determine if this column is sortable
                    if (this.Sortable)
                    {
                        //Add the ascending button
                        ImageButtonEx headerCtrl;
                        headerCtrl = new ImageButtonEx();
                        headerCtrl.ID = "btnSort" + this.DataField + "Ascending";
                        headerCtrl.CommandName = "SortColumns";
                        // The argument takes the form "<DataField> ASC"; for example, DataField
                        // "Name" gives "Name ASC", which goes to the grid's SortColumns command.
                        headerCtrl.CommandArgument = this.DataField + " ASC";
                        headerCtrl.AlternateText = "Sort by " + this.HeaderText + " Ascending";
                        headerCtrl.ImageUrl = "Images/SortAscending.gif";
                        headerCtrl.HoverImageUrl = "Images/SortAscendingHover.gif";
                        headerCtrl.SelectedImageUrl = "Images/SortAscendingSelected.gif";
                        cell.Controls.Add(headerCtrl);

                        //Add the descending button
                        ImageButtonEx headerCtrl2;
                        headerCtrl2 = new ImageButtonEx();
                        headerCtrl2.ID = "btnSort" + this.DataField + "Descending";
                        headerCtrl2.CommandName = "SortColumns";
                        headerCtrl2.CommandArgument = this.DataField + " DESC";
                        headerCtrl2.AlternateText = "Sort by " + this.HeaderText + " Descending";
                        headerCtrl2.ImageUrl = "Images/SortDescending.gif";
                        headerCtrl2.HoverImageUrl = "Images/SortDescendingHover.gif";
                        headerCtrl2.SelectedImageUrl = "Images/SortDescendingSelected.gif";
                        cell.Controls.Add(headerCtrl2);
                    }
                }
            }
        }
    }
}
