namespace Branonor.ElsaLix.Web.ServerControls
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Data;
    using System.ComponentModel;

    /// <summary>
    /// Defines a button column that can also display a running total when used on a footer.
    /// Can also display a sub-header row
    /// </summary>
    [ToolboxData("<{0}:ButtonColumn runat=server></{0}:ButtonColumn>")]
    public class ButtonColumn : System.Web.UI.WebControls.ButtonColumn, IRunningTotalColumn
    {
        /// <summary>
        /// The same span rule applies to header, footer and sub-header: 0 keeps the default, a
        /// positive value spans that many columns, and -1 hides the cell.
        /// </summary>
        protected string subHeaderText;
        protected int headerColumnSpan = 0;
        protected int footerColumnSpan = 0;
        protected int subHeaderColumnSpan = 0;
        
        protected string footerField = null;
        protected string commandArgumentField = null;
        
        protected TableItemStyle subHeaderStyle;

        /// <summary>
        /// The total builds up across every bound row and is never reset here; callers must call
        /// RestartCount before rebinding, or the footer shows the sum of several binds.
        /// </summary>
        protected int runningTotal;

        public ButtonColumn() : base()
        {
        }

        /// <summary>
        /// Utility method that enforces restarting the column item count
        /// </summary>
        public void RestartCount()
        {
            this.runningTotal = 0;
        }

        /// <summary>
        /// We need a HeaderColumnSpan parameter - This is the number of items in a row that this header should span
        /// </summary>
        [Category("Appearance"),
        Bindable(true),
        PersistenceMode(PersistenceMode.Attribute),
        Description("The number of item columns that the header should span"),
        DefaultValue(0)]
        public int HeaderColumnSpan
        {
            get
            {
                return this.headerColumnSpan;
            }

            set
            {
                this.headerColumnSpan = value;
            }
        }

        /// <summary>
        /// We need a FooterColumnSpan parameter - This is the number of items in a row that this footer should span
        /// </summary>
        [Bindable(true),
        PersistenceMode(PersistenceMode.Attribute),
        Category("Appearance"),
        Description("The number of item columns that the footer should span"),
        DefaultValue(0)]
	    public int FooterColumnSpan
	    {
		    get
		    {
			    return this.footerColumnSpan;
		    }

		    set
		    {
			    this.footerColumnSpan = value;
		    }
	    }

        /// <summary>
        /// We need a SubHeaderColumnSpan parameter - This is the number of items in a row that this sub-header should span
        /// </summary>
        [Bindable(true),
        PersistenceMode(PersistenceMode.Attribute),
        Category("Appearance"),
        Description("The number of item columns that the sub-header should span"),
        DefaultValue(0)]
        public int SubHeaderColumnSpan
        {
            get
            {
                return this.subHeaderColumnSpan;
            }

            set
            {
                this.subHeaderColumnSpan = value;
            }
        }
        
        /// <summary>
        /// We need a FooterField parameter - This is the field that should be used in any running total event
        /// </summary>
        [DefaultValue(""),
        PersistenceMode(PersistenceMode.Attribute),
        Bindable(true),
        Category("Data"),
        Description("The field in the data-source that should be used to generate the running total used in the footer")]
        public string FooterField
        {
            get
            {
                return this.footerField;
            }

            set
            {
                this.footerField = value;
            }
        }

        /// <summary>
        /// Gets or sets the sub-header style used within the sub-header of the column
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty),
        Bindable(true),
        Category("Style"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("The style to be applied to sub-header items."),
        NotifyParentProperty(true)]
        public virtual TableItemStyle SubHeaderStyle
        {
            get
            {
                if (this.subHeaderStyle == null)
                {
                    this.subHeaderStyle = new TableItemStyle();
                }
                return this.subHeaderStyle;
            }
        }

        /// <summary>
        /// Defines the grid-item field (if any) that will be used as the command argument. e.g. if you have a 
        /// better image button on each grid row, the ID might be stored
        /// in a field called ID in the dataset, you would enter ID in this field.
        /// </summary>
        [DefaultValue(""),
        PersistenceMode(PersistenceMode.Attribute),
        Bindable(true),
        Category("Data"),
        Description("Specifies the field that should be used as the command argument")]
        public virtual string CommandArgumentField
        {
            get 
            {
                return this.commandArgumentField;
            }
            set 
            {
                this.commandArgumentField = value;
            }
        }

        /// <summary>
        /// Defines the text of the subheader
        /// </summary>
        [DefaultValue(""),
        PersistenceMode(PersistenceMode.Attribute),
        Bindable(true),
        Category("Appearance"),
        Description("Defines the text for the subheader of the datagridex")]
        public virtual string SubHeaderText
        {
            get
            {
                return this.subHeaderText;
            }
            set
            {
                this.subHeaderText = value;
            }
        }

        /// <summary>
        /// Customizes the specified cell with specialized initialization behavior.
        /// </summary>
        public override void InitializeCell(System.Web.UI.WebControls.TableCell cell, int columnIndex, System.Web.UI.WebControls.ListItemType itemType)
        {
            // The sub-header cell gets plain text only, so no button is created in it.
            if ( cell.ID == "SubHeaderColumn" + columnIndex.ToString() )
            {
                cell.Text = this.subHeaderText;
            }
            else
            {
                base.InitializeCell (cell, columnIndex, itemType);
            }
            if ( itemType == ListItemType.Header && this.headerColumnSpan > 0 && cell.ID != "SubHeaderColumn" + columnIndex.ToString())
            {
                cell.ColumnSpan = this.headerColumnSpan;
            }
            if ( itemType == ListItemType.Footer && this.footerColumnSpan > 0)
            {
                cell.ColumnSpan = this.footerColumnSpan;
            }
            if ( itemType == ListItemType.Header && this.subHeaderColumnSpan > 0 && cell.ID == "SubHeaderColumn" + columnIndex.ToString())
            {
                cell.ColumnSpan = this.subHeaderColumnSpan;
            }
            if ( itemType == ListItemType.Header && this.headerColumnSpan == -1 && cell.ID != "SubHeaderColumn" + columnIndex.ToString())
            {
                cell.Visible = false;
            }
            if ( itemType == ListItemType.Footer && this.footerColumnSpan == -1)
            {
                cell.Visible = false;
            }
            if ( itemType == ListItemType.Header && this.subHeaderColumnSpan == -1 && cell.ID == "SubHeaderColumn" + columnIndex.ToString())
            {
                cell.Visible = false;
            }
            // Item, AlternatingItem and Footer rows are always hooked; with no FooterField, item
            // rows add 0 to the total.
            if ( (itemType == ListItemType.Item) || 
                ((itemType == ListItemType.AlternatingItem)) ||
                ((itemType == ListItemType.Footer))
                )
            {
                // The command argument is only set from this handler.
                cell.DataBinding += new EventHandler(this.cell_DataBinding);
            }
        }

        /// <summary>
        /// Gets the underlying data integer value for this column
        /// </summary>
        /// <param name="dataItem">The data object</param>
        /// <returns>The int representation of the data object's property value</returns>
        protected int GetUnderlyingIntValue(object dataItem, string fieldName)
        {
            // A null field name gives 0, and so does any type other than int.
            if ( fieldName != null)
            {
                PropertyDescriptor prop = TypeDescriptor.GetProperties(dataItem).Find(fieldName, true);
                if (prop == null)
                {
                    return 0;
                }
                else
                {
                    object value = prop.GetValue(dataItem);
                    if ( value != null && value.GetType() == typeof(int) )
                    {
                        return (int)value;
                    }
                    return 0;
                }
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the underlying data string value for this column
        /// </summary>
        /// <param name="dataItem">The data object</param>
        /// <param name="fieldName">The property field</param>
        /// <returns>The string representation of the data object's property value</returns>
        protected string GetUnderlyingStringValue(object dataItem, string fieldName)
        {
            if ( fieldName != null)
            {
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
                    if ( value.GetType() == typeof(string) )
                    {
                        return (string)value;
                    }
                    // Any type other than string is converted with ToString.
                    return value.ToString();
                }
            }
            else
            {
                return "";
            }
        }



        /// <summary>
        /// Handles the databinding event of the cell (used for displaying the running totals)
        /// </summary>
        private void cell_DataBinding(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.TableCell Cell;

            Cell = (System.Web.UI.WebControls.TableCell)sender;
            
            //First thing to do is see if this is a grid item row, if so add it to our running totals
            if (((DataGridItem)Cell.NamingContainer).ItemType == ListItemType.AlternatingItem || 
                ((DataGridItem)Cell.NamingContainer).ItemType == ListItemType.Item)
            {
                //Get the value of the running field
                int columnValue = GetUnderlyingIntValue(((DataGridItem)Cell.NamingContainer).DataItem, this.FooterField);

                //Now add in this count
                this.runningTotal += columnValue;

                //Deal with the command argument field
                if ( this.CommandArgumentField != "" )
                {
                    string commandArgument = GetUnderlyingStringValue(((DataGridItem)Cell.NamingContainer).DataItem, this.CommandArgumentField);
                    // The type is checked before the cast, so a cell whose first control is not
                    // the expected button kind is left alone.
                    if (this.ButtonType == ButtonColumnType.LinkButton && typeof(System.Web.UI.WebControls.LinkButton).IsAssignableFrom(Cell.Controls[0].GetType()))
                    {
                        System.Web.UI.WebControls.LinkButton LButton = ((System.Web.UI.WebControls.LinkButton)Cell.Controls[0]);
                        LButton.CommandArgument = commandArgument;
                    }
                    if (this.ButtonType == ButtonColumnType.PushButton && typeof(System.Web.UI.WebControls.Button).IsAssignableFrom(Cell.Controls[0].GetType()))
                    {
                        System.Web.UI.WebControls.Button Button = ((System.Web.UI.WebControls.Button)Cell.Controls[0]);
                        Button.CommandArgument = commandArgument;
                    }
                }
            }

            //In the case of the footer column, display the running total
            if (((DataGridItem)Cell.NamingContainer).ItemType == ListItemType.Footer)
            {
                // A total of zero or less leaves the footer cell blank, not showing "0".
                if (this.runningTotal > 0)
                {
                    Cell.Text = this.runningTotal.ToString();
                }
            }
        }
    }
}
