namespace Branonor.ElsaLix.Web.ServerControls
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Data;
    using System.ComponentModel;
    
    /// <summary>
    /// Defines a CheckBox datagrid column.
    /// </summary>
    [ToolboxData("<{0}:CheckBoxColumn runat=server></{0}:CheckBoxColumn>")]
    public class CheckBoxColumn : DataGridColumn
    {
        /// <summary>
        /// Stays null unless set, so GetUnderlyingValue returns an empty string and the header
        /// select-all ID becomes "chkHeadSelectAll".
        /// </summary>
        protected string metaDataField = null;
        protected string dataKeyValue = "";
        /// <summary>
        /// Zero leaves the footer cell as the grid builds it; a positive value spans that many item
        /// columns and -1 hides the cell.
        /// </summary>
        protected int footerColumnSpan = 0;
        
        public CheckBoxColumn() : base()
        {
        }

        /// <summary>
        /// Handles databinding of the item cell
        /// </summary>
        private void cell_DataBinding(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.TableCell Cell;
            Cell = (System.Web.UI.WebControls.TableCell)sender;
            // Only item rows hold a CheckBoxEx as the first control, so header and footer cells
            // bound through this handler are left alone.
            if ( Cell.Controls[0].GetType() == typeof(CheckBoxEx) )
            {
                DataGridItem container;
                // Get the parent container (the DataGridItem).
                container = (DataGridItem) Cell.NamingContainer;
                CheckBoxEx boundCtrl;
                boundCtrl = (CheckBoxEx) Cell.Controls[0];
                // The DataItem is only available while the row is binding, which is why the value
                // is read here and not in InitializeCell.
                string underlyingValue = GetUnderlyingValue(container.DataItem);
                boundCtrl.MetaData = underlyingValue;
            }
        }

        /// <summary>
        /// Gets the underlying data value for this column
        /// </summary>
        /// <param name="dataItem">The data object</param>
        /// <returns>The converted string representation of the data object's property value</returns>
        protected string GetUnderlyingValue(object dataItem)
        {
            if ( this.MetaDataField != null)
            {
                // The second argument makes the property lookup ignore case.
                PropertyDescriptor prop = TypeDescriptor.GetProperties(dataItem).Find(this.MetaDataField, true);
                if (prop == null)
                {
                    return "";
                }
                else
                {
                    // Only string and int values are carried into the metadata; any other type,
                    // including DBNull, gives an empty string.
                    object value = prop.GetValue(dataItem);
                    if ( value == null )
                    {
                        return "";
                    }
                    if ( value.GetType() == typeof(string) )
                    {
                        return (string)value;
                    }
                    if ( value.GetType() == typeof(int) )
                    {
                        return ((int)value).ToString();
                    }
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Customizes the specified cell with specialized initialization behavior.
        /// </summary>
        public override void InitializeCell(TableCell cell, int columnIndex, ListItemType itemType)
        {
            base.InitializeCell(cell, columnIndex, itemType);
            // A span of -1 hides this footer cell so that a neighbouring column's span can cover
            // it.
            if ( itemType == ListItemType.Footer && this.footerColumnSpan > 0)
            {
                cell.ColumnSpan = this.footerColumnSpan;
            }
            if ( itemType == ListItemType.Footer && this.footerColumnSpan == -1)
            {
                cell.Visible = false;
            }
             
            //Create the cells for the items
            switch (itemType)
            {
                //Create the item cells
                case ListItemType.SelectedItem:
                case ListItemType.Item:
                case ListItemType.AlternatingItem:
                case ListItemType.EditItem:
                    // All four item row types get a checkbox, so rows still keep a selectable box
                    // while in edit or selected mode.
                    CheckBoxEx itemCheckBox = new CheckBoxEx();
                    // The client scripts find row boxes by looking for "chkCol" in the element
                    // name, so this prefix must stay in step with them.
                    itemCheckBox.ID = "chkCol" + columnIndex.ToString();
                    // Every row click re-runs the check that decides whether the select-all box
                    // should be ticked.
                    itemCheckBox.Attributes.Add("onClick","CheckBoxColumn_CheckChanged()");
                    itemCheckBox.Enabled = true;
                    cell.Controls.Add(itemCheckBox);
                    //Since we need to reference the parent row (container)
                    //We can do this here. During data binding if we attempt to Set TextBoxEx1.Text property
                    //we recive Object reference not set to an instance of an object error.
                    //If we defer it as in the below example that error is not raised
                    cell.DataBinding += new EventHandler(this.cell_DataBinding);
                    // Header and footer cells never get the binding handler.
                    break;
            }

            //If it is the header then we may need a 'select all' checkbox (we add this in the sub-header section)
            if ((itemType == ListItemType.Header) && 
             (cell.ID == "SubHeaderColumn" + columnIndex.ToString()))
            {
                CheckBoxEx HeadCheckBox = new CheckBoxEx();
                // The client scripts find the header box by looking for "chkHead" in the element
                // name, so the prefix must be kept.
                HeadCheckBox.ID = "chkHead" + this.MetaDataField + "SelectAll";
                HeadCheckBox.Enabled = true;
                HeadCheckBox.Attributes.Add("onClick","CheckBoxColumn_CheckAll(this)");

                cell.Controls.Add(HeadCheckBox);
            }
        }

        /// <summary>
        /// Registers the client-side event handling scripts
        /// </summary>
        /// <param name="pg">The page to register this client-side script with</param>
        public static void RegisterClientCheckEvents(System.Web.UI.Page pg, string formID)
        {
            // Each script is registered once per page under its own key, so several columns on one
            // page share a single copy.
            string checkColScript = GetCheckColScript();
            string checkHeadScript = GetCheckHeadScript();

            if (!pg.ClientScript.IsClientScriptBlockRegistered("CheckBoxColumn_CheckAll"))
            {
                // The CheckAll key holds GetCheckHeadScript and the CheckChanged key holds
                // GetCheckColScript, so each key carries the script of the other function; both
                // are always registered together.
                pg.ClientScript.RegisterClientScriptBlock(typeof(CheckBoxColumn),
                    "CheckBoxColumn_CheckAll", checkHeadScript.Replace("[frmID]", formID));
            }

            if (!pg.ClientScript.IsClientScriptBlockRegistered("CheckBoxColumn_CheckChanged"))
            {
                pg.ClientScript.RegisterClientScriptBlock(typeof(CheckBoxColumn),
                    "CheckBoxColumn_CheckChanged", checkColScript.Replace("[frmID]", formID));
            }
        }

        /// <summary>
        /// Calculates the script used to tick or un-tick all the check-box items when the select-all check-box
        /// is changed
        /// </summary>
        private static string GetCheckColScript()
        {
            //Gets an appropriate client-side script to enable us to support some of the situations that the ASP.NET client controls
            //don't for us

            string script = " <script language=\"JavaScript\">";

            script += " function CheckBoxColumn_CheckAll( checkAllBox )";
            script += " {";
            // [frmID] is replaced with the form ID when the script is registered, so the script
            // only reaches that form's elements.
            script += " var frm = document.[frmID];";
            script += "  var ChkState=checkAllBox.checked;";
            script += "  for(i=0;i< frm.length;i++)";
            script += "  {";
            script += "         e=frm.elements[i];";
            // This matches any element whose name contains "chkCol", so row boxes of every
            // CheckBoxColumn in the form follow the same select-all box.
            script += "        if(e.type=='checkbox' && e.name.indexOf('chkCol') != -1)";
            script += "            e.checked= ChkState ;";
            script += "  }";
            script += " }";

            script += "  </script>";

            return script;
        }

        /// <summary>
        /// Calculates the  script used to 'un-tick' the select-all check-box when any of the other check-box items
        /// are manually blown
        /// </summary>
        private static string GetCheckHeadScript()
        {
            string script = "";
            //Gets an appropriate client-side script to enable us to support some of the situations that the ASP.NET client controls
            //don't for us
            script = "<script language=\"JavaScript\">";
            script += "function CheckBoxColumn_CheckChanged()";
            script += "{";
            script += "  var frm = document.[frmID];";
            script += "  var boolAllChecked;";
            script += "  boolAllChecked=true;";
            // The loop stops at the first unticked row box; if there are no row boxes,
            // boolAllChecked stays true and the header is ticked.
            script += "  for(i=0;i< frm.length;i++)";
            script += "  {";
            script += "    e=frm.elements[i];";
            script += "  if ( e.type=='checkbox' && e.name.indexOf('chkCol') != -1 )";
            script += "      if(e.checked== false)";
            script += "      {";
            script += "         boolAllChecked=false;";
            script += "         break;";
            script += "      }";
            script += "  }";
            # region Set The Header Control
            script += "  for(i=0;i< frm.length;i++)";
            script += "  {";
            script += "    e=frm.elements[i];";
            script += "    if ( e.type=='checkbox' && e.name.indexOf('chkHead') != -1 )";
            script += "    {";
            script += "      if( boolAllChecked==false)";
            script += "         e.checked= false ;";
            script += "      else";
            script += "         e.checked= true;";
            // Only the first element whose name contains "chkHead" is updated, even if the form
            // has more than one.
            script += "      break;";
            script += "    }";
            script += "   }";
            script += " }";
            script += " </script>";

            #endregion
            return script;
        }        

	    /// <summary>
        /// We need a foot-column span parameter for this column
	    /// </summary>
        [Category("Appearance"),
        Bindable(true),
        Description("The number of item columns that the footer should span"),
        DefaultValue(0),
        PersistenceMode(PersistenceMode.Attribute)]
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
        /// Used to store the underlying primary key id of the data-item this checkbox will be associated with
        /// </summary>
	    [DefaultValue(""),
        System.Web.UI.PersistenceMode(System.Web.UI.PersistenceMode.Attribute),
        Bindable(true),
        Category("Data"),
        Description("Used to store the primary key identifier associated with this check-box column")]
	    public string DataKeyValue
	    {
		    get
		    {
			    return this.dataKeyValue;
		    }

		    set
		    {
			    this.dataKeyValue = value;
		    }
	    }
       
        /// <summary>
        /// We need a MetaDataField parameter to get the value from the check-box (e.g. Artifact Type ID or the like)
        /// </summary>
        [DefaultValue(""),
        PersistenceMode(PersistenceMode.Attribute),
        Bindable(true),
        Category("Data"),
        Description("Defines the dataset field that stores the value to be stored in the check-box meta-data")]
        public virtual string MetaDataField
        {
            get
            {
                return this.metaDataField;
            }

            set
            {
                this.metaDataField = value;
            }
        }
    }
}
