using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// The application's check box, which can carry meta-data about the field it edits
    /// </summary>
    [ToolboxData("<{0}:CheckBoxEx runat=server></{0}:CheckBoxEx>")]
    public class CheckBoxEx : CheckBox
    {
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
    }

    /// <summary>
    /// A check box for a yes/no flag that is stored as "Y" or "N": checked is "Y", unchecked is
    /// "N".
    /// </summary>
    [ToolboxData("<{0}:CheckBoxYnEx runat=server></{0}:CheckBoxYnEx>")]
    public class CheckBoxYnEx : CheckBox
    {
        /// <summary>
        /// The flag as "Y" (checked) or "N" (unchecked). Setting "Y" (in any case) checks the
        /// box; any other value, null included, unchecks it.
        /// </summary>
        [Bindable(true), Category("Data"), DefaultValue("N")]
        public string Value
        {
            get
            {
                return Checked ? "Y" : "N";
            }
            set
            {
                Checked = (value != null && value.Trim().ToUpperInvariant() == "Y");
            }
        }
    }
}
