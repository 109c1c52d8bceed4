using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// A drop-down list of a hierarchy (e.g. releases and their iterations). Each bound item is
    /// indented by its depth, read from the IndentLevel property of its data item, which holds
    /// three characters per level (e.g. "AAA" is a top item and "AAAAAB" one of its children).
    /// </summary>
    [ToolboxData("<{0}:DropDownHierarchy runat=server></{0}:DropDownHierarchy>")]
    public class DropDownHierarchy : DropDownListEx
    {
        /// <summary>
        /// The name of the data item property that holds the indent level
        /// </summary>
        protected const string INDENT_LEVEL_FIELD = "IndentLevel";

        /// <summary>
        /// The number of indent level characters per level of the hierarchy
        /// </summary>
        protected const int INDENT_LEVEL_LENGTH = 3;

        /// <summary>
        /// The URL of an item's page, in which {art} stands for the item's value. It is rendered
        /// as the data-base-url attribute of the list.
        /// </summary>
        [Bindable(true), Category("Behavior"), DefaultValue("")]
        public string BaseUrl
        {
            get
            {
                if (ViewState["BaseUrl"] == null)
                {
                    return "";
                }
                return (string)ViewState["BaseUrl"];
            }
            set
            {
                ViewState["BaseUrl"] = value;
            }
        }

        /// <summary>
        /// Binds the items, indenting each one by the depth of its data item
        /// </summary>
        /// <param name="dataSource">The data</param>
        protected override void PerformDataBinding(IEnumerable dataSource)
        {
            base.PerformDataBinding(dataSource);
            if (dataSource == null)
            {
                return;
            }

            //The bound items are the last ones, after any items kept from before and the 'no
            //value' item
            int index = Items.Count - CountItems(dataSource);
            foreach (object dataItem in dataSource)
            {
                if (index < 0 || index >= Items.Count)
                {
                    break;
                }
                int depth = GetDepth(dataItem);
                if (depth > 0)
                {
                    ListItem item = Items[index];
                    item.Text = new String('\u00A0', depth * 2) + item.Text;
                }
                index++;
            }
        }

        /// <summary>
        /// The depth of a data item in the hierarchy, 0 for a top item or an item without an
        /// indent level
        /// </summary>
        /// <param name="dataItem">The data item</param>
        /// <returns>The depth</returns>
        protected static int GetDepth(object dataItem)
        {
            if (dataItem == null)
            {
                return 0;
            }
            PropertyDescriptor property = TypeDescriptor.GetProperties(dataItem).Find(INDENT_LEVEL_FIELD, true);
            if (property == null)
            {
                return 0;
            }
            string indentLevel = property.GetValue(dataItem) as string;
            if (string.IsNullOrEmpty(indentLevel))
            {
                return 0;
            }
            return Math.Max(0, (indentLevel.Length / INDENT_LEVEL_LENGTH) - 1);
        }

        /// <summary>
        /// The number of items in the data
        /// </summary>
        /// <param name="dataSource">The data</param>
        /// <returns>The count</returns>
        internal static int CountItems(IEnumerable dataSource)
        {
            ICollection collection = dataSource as ICollection;
            if (collection != null)
            {
                return collection.Count;
            }
            int count = 0;
            foreach (object dataItem in dataSource)
            {
                count++;
            }
            return count;
        }

        /// <summary>
        /// Renders the item page URL
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            if (!string.IsNullOrEmpty(BaseUrl))
            {
                writer.AddAttribute("data-base-url", ResolveUrl(BaseUrl));
            }
        }
    }

    /// <summary>
    /// A drop-down list of users, in which inactive users are marked with the Inactive css class
    /// </summary>
    [ToolboxData("<{0}:DropDownUserList runat=server></{0}:DropDownUserList>")]
    public class DropDownUserList : DropDownListEx
    {
        /// <summary>
        /// The name of the data item property that says whether the user is active (a boolean,
        /// or "Y"/"N"); when empty, every user counts as active
        /// </summary>
        [Bindable(true), Category("Data"), DefaultValue("")]
        public string ActiveItemField
        {
            get
            {
                if (ViewState["ActiveItemField"] == null)
                {
                    return "";
                }
                return (string)ViewState["ActiveItemField"];
            }
            set
            {
                ViewState["ActiveItemField"] = value;
            }
        }

        /// <summary>
        /// Binds the items, marking the inactive users
        /// </summary>
        /// <param name="dataSource">The data</param>
        protected override void PerformDataBinding(IEnumerable dataSource)
        {
            base.PerformDataBinding(dataSource);
            if (dataSource == null || string.IsNullOrEmpty(ActiveItemField))
            {
                return;
            }

            //The bound items are the last ones
            int index = Items.Count - DropDownHierarchy.CountItems(dataSource);
            foreach (object dataItem in dataSource)
            {
                if (index < 0 || index >= Items.Count)
                {
                    break;
                }
                if (!IsActive(dataItem))
                {
                    Items[index].Attributes["class"] = "Inactive";
                }
                index++;
            }
        }

        /// <summary>
        /// Whether the data item is an active user
        /// </summary>
        /// <param name="dataItem">The data item</param>
        /// <returns>False only when the active field says so</returns>
        protected bool IsActive(object dataItem)
        {
            if (dataItem == null)
            {
                return true;
            }
            PropertyDescriptor property = TypeDescriptor.GetProperties(dataItem).Find(ActiveItemField, true);
            if (property == null)
            {
                return true;
            }
            object value = property.GetValue(dataItem);
            if (value is bool)
            {
                return (bool)value;
            }
            if (value is string)
            {
                return ((string)value).ToUpperInvariant() != "N";
            }
            return true;
        }
    }
}
