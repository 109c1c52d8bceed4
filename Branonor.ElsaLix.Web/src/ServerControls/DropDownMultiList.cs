using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// A list from which several values can be picked (e.g. a multi-valued custom property). It
    /// can put a 'no value' item (value "") at the top of the bound items, and carry meta-data
    /// about the field it edits.
    /// </summary>
    [ToolboxData("<{0}:DropDownMultiList runat=server></{0}:DropDownMultiList>")]
    public class DropDownMultiList : ListBox
    {
        /// <summary>
        /// Creates the list, which allows several values by default
        /// </summary>
        public DropDownMultiList()
        {
            SelectionMode = ListSelectionMode.Multiple;
        }

        /// <summary>
        /// Lets you store a set of meta-data for the control
        /// </summary>
        [Bindable(true), Category("Misc"),
        Description("Contains meta-data about the field that can be used in dynamic controls"),
        PersistenceMode(PersistenceMode.Attribute),
        DefaultValue("")]
        public string MetaData
        {
            get
            {
                if (ViewState["MetaData"] == null)
                {
                    return "";
                }
                else
                {
                    return (string)ViewState["MetaData"];
                }
            }
            set
            {
                ViewState["MetaData"] = value;
            }
        }

        /// <summary>
        /// Whether data binding puts an item with the value "" and the text NoValueItemText at the
        /// top of the list
        /// </summary>
        [Bindable(true), Category("Behavior"), DefaultValue(false)]
        public bool NoValueItem
        {
            get
            {
                if (ViewState["NoValueItem"] == null)
                {
                    return false;
                }
                return (bool)ViewState["NoValueItem"];
            }
            set
            {
                ViewState["NoValueItem"] = value;
            }
        }

        /// <summary>
        /// The text of the 'no value' item
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
        public string NoValueItemText
        {
            get
            {
                if (ViewState["NoValueItemText"] == null)
                {
                    return "";
                }
                return (string)ViewState["NoValueItemText"];
            }
            set
            {
                ViewState["NoValueItemText"] = value;
            }
        }

        /// <summary>
        /// The width of the list of values, rendered as the control's minimum width
        /// </summary>
        [Bindable(true), Category("Layout"), DefaultValue(typeof(Unit), "")]
        public Unit ListWidth
        {
            get
            {
                if (ViewState["ListWidth"] == null)
                {
                    return Unit.Empty;
                }
                return (Unit)ViewState["ListWidth"];
            }
            set
            {
                ViewState["ListWidth"] = value;
            }
        }

        /// <summary>
        /// Binds the items, then puts the 'no value' item at the top when NoValueItem is set
        /// </summary>
        /// <param name="dataSource">The data</param>
        protected override void PerformDataBinding(IEnumerable dataSource)
        {
            base.PerformDataBinding(dataSource);
            if (NoValueItem && (Items.Count == 0 || Items[0].Value != ""))
            {
                Items.Insert(0, new ListItem(NoValueItemText, ""));
            }
        }

        /// <summary>
        /// Renders the list width
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            if (!ListWidth.IsEmpty)
            {
                writer.AddStyleAttribute("min-width", ListWidth.ToString());
            }
        }
    }
}
