using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

namespace Branonor.ElsaLix.Web.ServerControls
{
	/// <summary>
	/// This class extends the TemplateColumn to show when used with a DataGridEx
	/// </summary>
	[
	ToolboxData("<{0}:TemplateColumn runat=server></{0}:TemplateColumn>")
	]
	public class TemplateColumn : System.Web.UI.WebControls.TemplateColumn, IRunningTotalColumn
	{
		#region DataGridEx Members

		/// <summary>
		/// Contains text shown in sub-header.
		/// </summary>
		protected ITemplate subHeaderTemplate;

		/// <summary>
		/// contains information on sub-header layout.
		/// </summary>
		protected TableItemStyle subHeaderStyle;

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
		#endregion

		#region Construction

		public TemplateColumn()
		{}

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
		/// The style for sub-header items. It is set using the <seealso cref="TableItemStyle" /> class.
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
		/// The template for displaying the text of the sub-header.
		/// </summary>
		[
		Browsable(false),
		PersistenceMode(PersistenceMode.InnerProperty),
		TemplateContainer(typeof(DataGridItem))
		]
		public virtual ITemplate SubHeaderTemplate
		{
			get
			{

				return this.subHeaderTemplate;
			}
			set
			{
				this.subHeaderTemplate = value;
			}
		}

		#endregion

		#region public methods

		/// <summary>
		/// Occurs whenever an item is added to the Columns collection.
		/// </summary>
		/// <param name="cell">The DataGrid table cell being initialized.</param>
		/// <param name="columnIndex">The index of the column in the collection.</param>
		/// <param name="itemType">A DataGridItemType that specifies the type of item being initialized.</param>
		/// <remarks>
		/// TemplateColumn has an additional Item type called Subheader. All other item types are handled as regular items.
		/// </remarks>
		public override void InitializeCell(TableCell cell, int columnIndex, ListItemType itemType)
		{
			//Handle the Subheader
			if (cell.ID == DataGridEx.SubHeaderColumnId + columnIndex.ToString())
			{
				// Without a template the sub-header cell stays empty and no style is copied onto
				// it.
				if (this.subHeaderTemplate != null)
				{
					this.subHeaderTemplate.InstantiateIn(cell);
					cell.ControlStyle.CopyFrom(subHeaderStyle);
				}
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
				// HeaderColumnSpan 2 on column 3 and -1 on column 4 gives one header cell over
				// both.
				cell.ColumnSpan = this.headerColumnSpan;
			}
			if (itemType == ListItemType.Footer && this.footerColumnSpan > 0)
			{
				// No ID check here: sub-header cells are always built as Header items, never
				// Footer.
				cell.ColumnSpan = this.footerColumnSpan;
			}
			if (itemType == ListItemType.Header && this.subHeaderColumnSpan > 0 && (cell.ID == DataGridEx.SubHeaderColumnId + columnIndex.ToString()))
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
				// The handler goes on item cells, which add to the total, and on the footer cell,
				// which shows it; without a FooterField no total is kept.
				cell.DataBinding += new EventHandler(this.cell_DataBinding);
			}
		}

		#endregion

		#region Private functions

		private void cell_DataBinding(object sender, EventArgs e)
		{
			TableCell cell = (TableCell) sender;
			DataGridItem container = (DataGridItem) cell.NamingContainer;
			// Item rows are bound before the footer, so the footer sees the full sum.
			if (container.ItemType == ListItemType.AlternatingItem || container.ItemType == ListItemType.Item)
			{
				runningTotal += GetUnderlyingValue(container.DataItem);
			}
			if (container.ItemType == ListItemType.Footer)
			{
				// A total of zero or less leaves the footer text unchanged; e.g. values 3 and -5
				// give -2 and nothing is shown.
				if (runningTotal > 0)
				{
					cell.Text = runningTotal.ToString();
				}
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
				// Lookup ignores case, so "count" finds a property named "Count"; a missing
				// property adds 0.
				PropertyDescriptor pd = TypeDescriptor.GetProperties(dataItem).Find(this.FooterField,true);
				if (pd == null)
				{
					return 0;
				}
				else
				{
					Object val = pd.GetValue(dataItem);
					// Only exact Int32 values count; e.g. an Int64 or decimal of 5 adds 0.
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
		#endregion
	}
}
