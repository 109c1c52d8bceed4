using System;
using System.ComponentModel;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.ServerControls
{
	/// <summary>
	/// This class extends the BoundColumn to show when used with a DataGridEx
	/// </summary>
	[
	ToolboxData("<{0}:BoundColumn runat=server></{0}:BoundColumn>")
	]
	public class BoundColumn : System.Web.UI.WebControls.BoundColumn, IRunningTotalColumn
	{
		#region DataGridEx Members

		/// <summary>
		/// Contains text shown in sub-header.
		/// </summary>
		protected string subHeaderText;
	
		/// <summary>
		/// How many columns the header should span
		/// </summary>
		protected int headerColumnSpan;

		/// <summary>
		/// How many columns the footer should span
		/// </summary>
		protected int footerColumnSpan;

		/// <summary>
		/// How many columns the sub-header should span
		/// </summary>
		protected int subHeaderColumnSpan;

		/// <summary>
		/// Field to read for the footer's running total
		/// </summary>
		protected string footerField;

		/// <summary>
		/// contains information on sub-header layout.
		/// </summary>
		protected TableItemStyle subHeaderStyle;

		#endregion

		#region Construction
		public BoundColumn() {}

		#endregion

		#region IRunningTotalColumn Members

		/// <summary>
		/// Sum of FooterField over item and alternating rows bound since the last RestartCount,
		/// which DataGridEx calls on load.
		/// </summary>
		protected int runningTotal;

		public void RestartCount()
		{
			this.runningTotal = 0;
		}
		#endregion

		#region Control Properties

		/// <summary>
		/// The number of columns that the header should span
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		Description("The number of item columns that the header should span"),
		DefaultValue(0),
		PersistenceMode(PersistenceMode.Attribute)
		]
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
		/// The number of columns that the footer should span
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		Description("The number of item columns that the footer should span"),
		DefaultValue(0),
		PersistenceMode(PersistenceMode.Attribute)
		]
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
		/// The number of columns that the sub-header should span
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		Description("The number of item columns that the sub-header should span"),
		DefaultValue(0),
		PersistenceMode(PersistenceMode.Attribute)
		]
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
		/// Get and set the fieldname to feed to the count
		/// in the footer.
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue(""),
		Description("The field in the data-source that should be used to generate the running total used in the footer"),
		PersistenceMode(PersistenceMode.Attribute)
		]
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
		/// The style for sub-header items. It is set using the <see cref="TableItemStyle"/> class.
		/// </summary>
		/// <remarks>
		/// This setting is used for the style of the header. If it is not set, the HeaderStyle is used instead.
		/// </remarks>
		[
		Bindable(true),
		Category("Style"),
		Description("The style to be applied to sub-header items."),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public virtual TableItemStyle SubHeaderStyle
		{
			get
			{
				if (this.subHeaderStyle == null)
					this.subHeaderStyle = new TableItemStyle();
				return this.subHeaderStyle;
			}
		}

		/// <summary>
		/// The text to display above the contents of this column
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		Description("Defines the text for the subheader of the datagridex"),
		DefaultValue(""),
		PersistenceMode(PersistenceMode.Attribute)
		]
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

		#endregion

		#region Overrides

		/// <summary>
		/// Occurs whenever an item is added to the Columns collection.
		/// </summary>
		/// <param name="cell">The DataGrid table cell being initialized.</param>
		/// <param name="columnIndex">The index of the column in the collection.</param>
		/// <param name="itemType">A ListItemType enumeration that specifies the type of item in the DataGrid being initialized.</param>
		/// <remarks>
		/// BoundColumns has an additional Item type called Subheader. All other item types are handled as regular items.
		/// </remarks>
		public override void InitializeCell(TableCell cell, int columnIndex, ListItemType itemType)
		{
			//Handle the Subheader
			if (cell.ID == DataGridEx.SubHeaderColumnId + columnIndex.ToString())
			{
				// A sub-header cell gets only this plain text; the base InitializeCell is not
				// called for it.
				cell.Text = this.subHeaderText;
			}
				//For all other types of items, use the default InitializeCell.
			else
			{
				base.InitializeCell(cell, columnIndex, itemType);
			}

			//Column spanning
			if (itemType == ListItemType.Header && this.headerColumnSpan > 0 && (cell.ID != DataGridEx.SubHeaderColumnId + columnIndex.ToString()))
			{
				// Span values: above 0 sets ColumnSpan, -1 hides the cell, 0 leaves it alone. E.g.
				// HeaderColumnSpan 3 on column 1 with -1 on columns 2 and 3 gives one header cell
				// over three.
				cell.ColumnSpan = this.headerColumnSpan;
			}
			if (itemType == ListItemType.Footer && this.footerColumnSpan > 0)
			{
				// No ID check here: sub-header cells are always built as Header items, never
				// Footer.
				cell.ColumnSpan = this.footerColumnSpan;
			}
			if (itemType == ListItemType.Header && this.subHeaderColumnSpan > 0 && (cell.ID == (DataGridEx.SubHeaderColumnId + columnIndex.ToString())))
			{
				cell.ColumnSpan = this.subHeaderColumnSpan;
			}
			if (itemType == ListItemType.Header && this.headerColumnSpan == -1 && (cell.ID != DataGridEx.SubHeaderColumnId + columnIndex.ToString()))
			{
				cell.Visible = false;
			}
			if (itemType == ListItemType.Footer && this.footerColumnSpan == -1)
			{
				cell.Visible = false;
			}
			if (itemType == ListItemType.Header && this.subHeaderColumnSpan == -1 && (cell.ID == DataGridEx.SubHeaderColumnId + columnIndex.ToString()))
			{
				cell.Visible = false;
			}

			//Footer or item
			if ((this.FooterField != null && this.FooterField != "") && (itemType == ListItemType.Item || itemType == ListItemType.AlternatingItem || itemType == ListItemType.Footer))
			{
				// Item cells add to the total and the footer cell shows it; with no FooterField
				// nothing is counted.
				cell.DataBinding += new EventHandler(this.cell_DataBinding);
			}
		}

		/// <summary>
		/// Gets the value of we need it to run a count in the footer
		/// </summary>
		/// <param name="dataItem"></param>
		protected int GetUnderlyingValue(object dataItem)
		{
			if (this.FooterField != null)
			{
				// Lookup ignores case; a property that is not found adds 0 to the total.
				PropertyDescriptor pd = TypeDescriptor.GetProperties(dataItem).Find(this.FooterField,true);
				if (pd == null)
				{
					return 0;
				}
				else
				{
					Object val = pd.GetValue(dataItem);
					// Only exact Int32 values count; other numeric types add 0.
					if (val != null && val.GetType() == typeof(Int32))
					{
						return (Int32) val;
					}
					else
					{
						return 0;
					}
				}
			}
			else
			{
				return 0;
			}
		}

		private void cell_DataBinding(object sender, EventArgs e)
		{
			TableCell cell = (TableCell) sender;
			DataGridItem container = (DataGridItem) cell.NamingContainer;
			// Item rows are bound before the footer, so by the footer the total covers every row.
			if (container.ItemType == ListItemType.AlternatingItem || container.ItemType == ListItemType.Item)
			{
				this.runningTotal += GetUnderlyingValue(container.DataItem);
			}
			if (container.ItemType == ListItemType.Footer)
			{
				// A total of zero or less leaves the footer text unchanged, e.g. all rows at 0
				// show nothing.
				if (runningTotal > 0)
				{
					cell.Text = this.runningTotal.ToString();
				}
			}
		}

		#endregion
	}
}
