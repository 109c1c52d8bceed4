namespace Branonor.ElsaLix.Web.ServerControls
{
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.ComponentModel;

    /// <summary>
    /// Defines an edit command column that can have a separate style defined for the sub-header
    /// Can also display a sub-header row
    /// </summary>
    [ToolboxData("<{0}:EditCommandColumn runat=server></{0}:EditCommandColumn>")]
    public class EditCommandColumn : System.Web.UI.WebControls.EditCommandColumn
    {
        protected ITemplate subHeaderTemplate;
        protected TableItemStyle subHeaderStyle;

        public EditCommandColumn() : base()
        {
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
        /// Defines the sub-header template
        /// </summary>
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

        /// <summary>
        /// Customizes the specified cell with specialized initialization behavior.
        /// </summary>
        public override void InitializeCell(System.Web.UI.WebControls.TableCell cell, int columnIndex, System.Web.UI.WebControls.ListItemType itemType)
        {
            // The sub-header cell is matched by its ID and never gets the base edit links.
            if ( cell.ID == "SubHeaderColumn" + columnIndex.ToString() )
            {
                // With no template, the sub-header cell stays empty and SubHeaderStyle is not
                // applied.
                if (this.subHeaderTemplate != null)
                {
                    this.subHeaderTemplate.InstantiateIn(cell);
                    // The style is copied after the template is instantiated; the getter is
                    // bypassed, so an unset style is passed in as null.
                    cell.ControlStyle.CopyFrom (this.subHeaderStyle);
                }
            }
            else
            {
                base.InitializeCell (cell, columnIndex, itemType);
            }
        }
    }
}
