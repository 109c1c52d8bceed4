using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Branonor.ElsaLix.Web.ServerControls;
using Branonor.ElsaLix.Business;

namespace Branonor.ElsaLix.Web.ServerControls
{
	/// <summary>
	/// This class extends the MS DataGrid class to implement sub-headers and enhanced
	/// paging.
	/// </summary>
	[
	ToolboxData("<{0}:DataGridEx runat=server></{0}:DataGridEx>"),
	]
	public class DataGridEx : DataGrid
	{
		#region DataGridEx Members

		/// <summary>
		/// contains information on layout of sub-header,
		/// including column layout.
		/// </summary>
		protected TableItemStyle subHeaderStyle;

		/// <summary>
		/// whether to display or hide the sub-header.
		/// </summary>
		protected bool showSubHeader;

		/// <summary>
		/// The DataGridItem that is the sub-header.
		/// </summary>
		protected DataGridItem subHeaderRow;

		/// <summary>
		/// Id of the sub-header row within the data grid.
		/// </summary>
		public const string SubHeaderRowId = "SubHeaderRow";

		/// <summary>
		/// Id assigned to each sub-header column.
		/// </summary>
		public const string SubHeaderColumnId = "SubHeaderColumn";

		#endregion

		#region Construction

		public DataGridEx()
		{
			//no code required
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Inform all the running total columns to reset their counts
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			// The base load runs first, then every running-total column restarts at zero before
			// any binding in this request, so footer sums cover only the rows bound this time.
			base.OnLoad(e);
			foreach (DataGridColumn column in this.Columns)
			{
				// Only columns implementing IRunningTotalColumn are reset; other columns are
				// skipped.
				if (column is IRunningTotalColumn)
				{
					IRunningTotalColumn r = (IRunningTotalColumn) column;
					r.RestartCount();
				}
			}
		}

		/// <summary>
		/// Updates a project's filters as per the index of the filter controls in the datagridex
		/// </summary>
		/// <param name="startColumnOffset"></param>
		/// <param name="endColumnOffset"></param>
		/// <param name="filterRow"></param>
		/// <param name="filterList"></param>
		public void UpdateFilters(int startColumnOffset, int endColumnOffset, int filterRow, ProjectSettingsCollection filterList)
		{
			// The list is cleared first, so a filter whose box is now empty is dropped rather than
			// kept from the earlier save.
			filterList.Clear();
			// Columns outside [startColumnOffset, Count - endColumnOffset) are skipped; e.g. 8
			// columns with offsets 1 and 2 read indexes 1 to 5.
			for (int index = startColumnOffset; index < Columns.Count - endColumnOffset; index++)
			{
				string txt = "";
				int num = -1;
				string flg = "";
				string metadata = "";

				// The filter control must be the second child of the cell in row filterRow of the
				// grid's inner table (Controls[0]).
				Control c = ((DataGridItem)Controls[0].Controls[filterRow]).Cells[index].Controls[1];
				// The type checks are exact, so a subclass of these three controls is read as no
				// filter.
				if (c.GetType()==typeof(TextBoxEx))
				{
					txt = ((TextBoxEx)c).Text;
					metadata = ((TextBoxEx)c).MetaData;
				}
				if (c.GetType()==typeof(DateControl))
				{
					txt = ((DateControl)c).Text;
					metadata = ((DateControl)c).MetaData;
				}
				if (c.GetType()==typeof(DropDownListEx))
				{
					string val = ((DropDownListEx)c).SelectedItem.Value;
					// An empty option value means no filter is selected for this column.
					if (val != "")
					{
						// "Y" or "N" in any case is kept as an uppercase flag; any other non-empty
						// value must parse as an Int32 or Int32.Parse throws.
						if (val.ToUpper()=="Y" || val.ToUpper()=="N")
						{
							flg = val.ToUpper();
						}
						else
						{
							num = Int32.Parse(val);
						}
						metadata = ((DropDownListEx)c).MetaData;
					}
				}


				// A column adds at most one entry, keyed by its MetaData; an option value of "-1"
				// counts as no filter, like an empty one.
				if (txt != "" || num != -1 || flg != "")
				{
					if (txt != "")
					{
						filterList.Add(metadata, txt);
					}
					if (num != -1)
					{
						filterList.Add(metadata, num);
					}
					if (flg != "")
					{
						filterList.Add(metadata, flg);
					}
				}
			}

			// Saved once, after the whole filter row has been read.
			filterList.Save();
		}

		/// <summary>
		/// Generates a hashtable with filter values as the key,
		/// and metadata as the value
		/// </summary>
		/// <param name="startColumnOffset"></param>
		/// <param name="endColumnOffset"></param>
		/// <param name="filterRow"></param>
		/// <returns></returns>
		public Hashtable GetFilters(int startColumnOffset, int endColumnOffset, int filterRow)
		{
			// Same reading rules as UpdateFilters, keyed by MetaData; Hashtable.Add throws if two
			// read columns share the same MetaData.
			Hashtable filterList = new Hashtable();
			for (int index = startColumnOffset; index < Columns.Count - endColumnOffset; index++)
			{
				string txt = "";
				int num = -1;
				string flg = "";
				string metadata = "";

				Control c = ((DataGridItem)Controls[0].Controls[filterRow]).Cells[index].Controls[1];
				if (c.GetType()==typeof(TextBoxEx))
				{
					txt = ((TextBoxEx)c).Text;
					metadata = ((TextBoxEx)c).MetaData;
				}
				if (c.GetType()==typeof(DateControl))
				{
					txt = ((DateControl)c).Text;
					metadata = ((DateControl)c).MetaData;
				}
				if (c.GetType()==typeof(DropDownListEx))
				{
					string val = ((DropDownListEx)c).SelectedItem.Value;
					if (val != "")
					{
						if (val.ToUpper()=="Y" || val.ToUpper()=="N")
						{
							flg = val.ToUpper();
						}
						else
						{
							num = Int32.Parse(val);
						}
						metadata = ((DropDownListEx)c).MetaData;
					}
				}

				if (txt != "" || num != -1 || flg != "")
				{
					if (txt != "")
					{
						filterList.Add(metadata, txt);
					}
					if (num != -1)
					{
						filterList.Add(metadata, num);
					}
					if (flg != "")
					{
						filterList.Add(metadata, flg);
					}
				}
			}

			// Null, not an empty table, when no filter is set, so callers must test for null;
			// PopulateFilters accepts null.
			if (filterList.Count == 0)
			{
				return null;
			}
			else
			{
				return filterList;
			}
		}

		/// <summary>
		/// Sets the appropriate values for the filters
		/// from the project filter hashtable
		/// </summary>
		/// <param name="filterList"></param>
		/// <param name="startColumnOffset"></param>
		/// <param name="endColumnOffset"></param>
		/// <param name="filterRow"></param>
		public void PopulateFilters(Hashtable filterList, int startColumnOffset, int endColumnOffset, int filterRow)
		{
			// A null or empty table restores nothing and leaves the boxes as they are.
			if (filterList != null && filterList.Count > 0)
			{
				for (int index = startColumnOffset; index < Columns.Count - endColumnOffset; index++)
				{
					string metaData = "";
					Control c = ((DataGridItem)Controls[0].Controls[filterRow]).Cells[index].Controls[1];
					if (c.GetType()==typeof(TextBoxEx))
					{
						metaData = ((TextBoxEx)c).MetaData;
					}
					if (c.GetType()==typeof(DateControl))
					{
						metaData = ((DateControl)c).MetaData;
					}
					if (c.GetType()==typeof(DropDownListEx))
					{
						metaData = ((DropDownListEx)c).MetaData;
					}
					// found metadata for the control we are current iterating
					object obj = filterList[metaData]; // get value of said metadata
					// The Hashtable indexer gives null for a missing key, so columns without a
					// saved value keep their current contents.
					if (obj != null) // if it exists
					{
						if (c.GetType()==typeof(TextBoxEx))
						{
							((TextBoxEx)c).Text = (string)obj;
						}
						if (c.GetType()==typeof(DateControl))
						{
							((DateControl)c).Text = (string)obj;
						}
						if (c.GetType()==typeof(DropDownListEx))
						{
							DropDownListEx list = (DropDownListEx)c;
							// Numeric options were saved as int and Y/N flags as string; both are
							// turned back into the option's value string. The value must exist in
							// the list, since ASP.NET throws when SelectedValue names no item.
							if (obj.GetType()==typeof(int))
							{
								list.SelectedValue = ((int)obj).ToString();
							}
							if (obj.GetType()==typeof(string))
							{
								list.SelectedValue = (string)obj;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// This method sets the right sort requirements
		/// for any FilterSortColumns
		/// </summary>
		/// <param name="sortExpression"></param>
		public void PopulateSort(string sortExpression)
		{
			for (int index = 0; index < Columns.Count; index++)
			{
				if (Columns[index].GetType() == typeof(FilterSortColumn))
				{
					FilterSortColumn column = (FilterSortColumn) Columns[index];
					// The sort buttons are read from row 1 of the inner table, not from a
					// filterRow argument: child 1 is ascending, child 2 descending.
					ImageButtonEx ascendingButton = (ImageButtonEx) ((DataGridItem)Controls[0].Controls[1]).Cells[index].Controls[1];
					ImageButtonEx descendingButton = (ImageButtonEx) ((DataGridItem)Controls[0].Controls[1]).Cells[index].Controls[2];
					// The match is exact: DataField "Name" marks ascending only for "Name ASC";
					// any other expression clears both buttons.
					ascendingButton.Selected = sortExpression == column.DataField + " ASC";
					descendingButton.Selected = sortExpression == column.DataField + " DESC";
				}
			}
		}
		#endregion

		#region Control Properties

		/// <summary>
		/// The style for sub-header items. It is set using the <seealso cref="TableItemStyle" /> class.
		/// </summary>
		[
		Description("The style to be applied to sub-header items."),
		NotifyParentProperty(true),
		Bindable(true),
		Category("Style"),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public virtual TableItemStyle SubHeaderStyle
		{
			get
			{
				// Created on first read so the property never returns null and the designer can
				// persist it as an inner property.
				if (this.subHeaderStyle == null)
				this.subHeaderStyle = new TableItemStyle();
				return this.subHeaderStyle;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the subheader is displayed in the DataGridEx.
		/// </summary>
		[
		Description("Gets or sets a value that indicates whether the subheader is displayed in the DataGridEx control"),
		DefaultValue(false),
		Bindable(true),
		Category("Appearance"),
		PersistenceMode(PersistenceMode.Attribute)
		]
		public virtual bool ShowSubHeader
		{
			get
			{
				return this.showSubHeader;
			}
			set
			{
				this.showSubHeader = value;
			}
		}


		#endregion

		#region Overridden Base Control methods

		/// <summary>
		/// Binds the data-source to the grid, then databinds the sub-header row if present.
		/// </summary>
		public override void DataBind()
		{
			// base.DataBind rebuilds the hierarchy, which recreates subHeaderRow, so it must run
			// first; the row is then bound on its own.
			base.DataBind();

			//Databind the sub-header if present
			if (subHeaderRow != null)
			{
				subHeaderRow.DataBind();
			}
		}

		/// <summary>
		/// Used to create the controls that represent the DataGridEx control.
		/// </summary>
		/// <param name="useDataSource">True: bind the supplied data source to the control.
		/// False: Uses existing data that is cached in view state.</param>
		/// <remarks>
		/// This method handles the layout of the data-grid
		/// </remarks>
		protected override void CreateControlHierarchy(bool useDataSource)
		{
			base.CreateControlHierarchy(useDataSource);

			//Only add the sub-header is requested to
			//avoid complicating the layout
			if (this.showSubHeader && this.Controls.Count > 0)
			{
				//Create table to generate correct rows in correct order
				TableRowCollection rows = ((Table)Controls[0]).Rows;

				//Create the sub-header row
				subHeaderRow = CreateItem(-1, -1, ListItemType.Header);
				// The ID must be set before OnItemCreated, which recognises the sub-header row
				// only by this ID.
				subHeaderRow.ID = SubHeaderRowId;
				// Reset clears any style on the new row before SubHeaderStyle is copied in.
				subHeaderRow.ControlStyle.Reset();
				subHeaderRow.ControlStyle.CopyFrom(this.SubHeaderStyle);

				//Create the sub-header columns
				DataGridItemEventArgs e = new DataGridItemEventArgs(subHeaderRow);
				// Calling the override fills the sub-header cells and also raises ItemCreated for
				// page handlers.
				this.OnItemCreated(e);

				//Add in row above header - accounting for pager existence
				if (AllowPaging)
				{
					// Index 2 assumes one pager row at index 0 and the header at index 1 when
					// paging is on; index 1 puts the row straight after the header otherwise.
					rows.AddAt(2, subHeaderRow);
				}
				else
				{
					rows.AddAt(1, subHeaderRow);
				}
			}
		}

		/// <summary>
		/// Includes the generation of sub-header columns
		/// </summary>
		/// <param name="e"></param>
		protected override void OnItemCreated(DataGridItemEventArgs e)
		{
			base.OnItemCreated(e);

			//Generate sub-header items
			if (e.Item.ItemType == ListItemType.Header && e.Item.ID == SubHeaderRowId)
			{
				for (int columnIndex = 0; columnIndex < Columns.Count; columnIndex++)
				{
					DataGridColumn column = Columns[columnIndex];
					TableCell cell = new TableCell();
					// IDs run "SubHeaderColumn0", "SubHeaderColumn1" and so on; the column classes
					// rebuild this string in InitializeCell, so both must keep the same format.
					cell.ID = SubHeaderColumnId + columnIndex.ToString();
					// Called with Header as the item type, so the columns' header span rules also
					// check the cell ID.
					column.InitializeCell(cell, columnIndex, ListItemType.Header);
					e.Item.Cells.Add(cell);
				}
			}
		}

		#endregion
	}
}
