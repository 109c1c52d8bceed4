using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Web.Services.Ajax;
using Branonor.ElsaLix.Web.Services.Ajax.Json;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// The container of a sortable, filterable list of artifacts that the page's script loads
    /// from the web services. It renders a DIV carrying the grid's settings as data- attributes:
    /// the project, the artifact URL (BaseUrl, in which {art} stands for an artifact's id), the
    /// artifact prefix, whether to load at once, the fixed filters and the client event handlers
    /// (all as JSON where they are lists).
    /// When it loads at once, the list is served on the server by its <see cref="WebServiceClass"/> and rendered
    /// in the DIV as a table: the captions, a row of filter boxes with the Filter button, then the items.
    /// </summary>
    [ToolboxData("<{0}:SortedGrid runat=server></{0}:SortedGrid>")]
    public class SortedGrid : WebControl, IPostBackDataHandler
    {
        /// <summary>
        /// The name of the Filter button (after the grid's UniqueID)
        /// </summary>
        private const string FILTER_BUTTON = "Filter";

        /// <summary>
        /// The list served for this request (the columns first, then the rows); null when not loaded
        /// </summary>
        protected List<SortedDataItem> items = null;

        /// <summary>
        /// The message of a filter that could not be applied, null if none
        /// </summary>
        protected string message = null;

        /// <summary>
        /// Map of client-side event names to handler names. It is a plain field outside view state,
        /// so it has to be supplied again on every request before rendering.
        /// </summary>
        protected Dictionary<string, string> handlers = null;

        /// <summary>
        /// The filters that scope the list (name to value). Like the handlers, it is supplied on
        /// every request.
        /// </summary>
        protected Dictionary<string, object> filters = null;

        /// <summary>
        /// The DIV tag is used.
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                return HtmlTextWriterTag.Div;
            }
        }

        /// <summary>
        /// The project whose artifacts are listed
        /// </summary>
        [Bindable(true), Category("Data"), DefaultValue(-1)]
        public int ProjectId
        {
            get
            {
                if (ViewState["ProjectId"] == null)
                {
                    return -1;
                }
                return (int)ViewState["ProjectId"];
            }
            set
            {
                ViewState["ProjectId"] = value;
            }
        }

        /// <summary>
        /// The URL of an artifact's page, in which {art} stands for the artifact's id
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
        /// The prefix shown before the artifacts' ids (e.g. "RQ")
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue("")]
        public string ArtifactPrefix
        {
            get
            {
                if (ViewState["ArtifactPrefix"] == null)
                {
                    return "";
                }
                return (string)ViewState["ArtifactPrefix"];
            }
            set
            {
                ViewState["ArtifactPrefix"] = value;
            }
        }

        /// <summary>
        /// Whether the list is loaded as soon as the page has loaded; false for a grid on a tab
        /// that is not shown yet
        /// </summary>
        [Bindable(true), Category("Behavior"), DefaultValue(true)]
        public bool AutoLoad
        {
            get
            {
                if (ViewState["AutoLoad"] == null)
                {
                    return true;
                }
                return (bool)ViewState["AutoLoad"];
            }
            set
            {
                ViewState["AutoLoad"] = value;
            }
        }

        /// <summary>
        /// The full name of the class that serves the list (an <see cref="ISortedListService"/>, e.g.
        /// Branonor.ElsaLix.Web.Services.Ajax.RequirementsService)
        /// </summary>
        [Bindable(true), Category("Data"), DefaultValue("")]
        public string WebServiceClass
        {
            get
            {
                if (ViewState["WebServiceClass"] == null)
                {
                    return "";
                }
                return (string)ViewState["WebServiceClass"];
            }
            set
            {
                ViewState["WebServiceClass"] = value;
            }
        }

        /// <summary>
        /// The filters the user entered in the filter row (field name to value), kept in view state so that they
        /// stay applied on later postbacks
        /// </summary>
        protected Hashtable UserFilters
        {
            get
            {
                if (ViewState["UserFilters"] == null)
                {
                    ViewState["UserFilters"] = new Hashtable();
                }
                return (Hashtable)ViewState["UserFilters"];
            }
        }

        /// <summary>
        /// Sets the filters that scope the list (e.g. the branch and the file of a revision list)
        /// </summary>
        /// <param name="filters">The filters, name to value</param>
        public void SetFilters(Dictionary<string, object> filters)
        {
            // Replaces any earlier filters rather than merging with them.
            this.filters = filters;
        }

        /// <summary>
        /// Sets the client-side event handlers (event name to the name of a function of the page)
        /// </summary>
        /// <param name="handlers">The handlers</param>
        public void SetClientEventHandlers(Dictionary<string, string> handlers)
        {
            // Replaces any earlier map rather than merging with it.
            this.handlers = handlers;
        }

        /// <summary>
        /// Reads back the filters posted from the filter row (an empty box removes its filter)
        /// </summary>
        /// <param name="postDataKey">The key of the control</param>
        /// <param name="postCollection">The posted values</param>
        /// <returns>False: the grid raises no change event</returns>
        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string prefix = UniqueID + IdSeparator;
            foreach (string key in postCollection.AllKeys)
            {
                if (key == null || !key.StartsWith(prefix) || key == prefix + FILTER_BUTTON)
                {
                    continue;
                }
                string fieldName = key.Substring(prefix.Length);
                string value = postCollection[key].Trim();
                if (value == "")
                {
                    UserFilters.Remove(fieldName);
                }
                else
                {
                    UserFilters[fieldName] = value;
                }
            }
            return false;
        }

        /// <summary>
        /// The grid raises no change event (the filters are applied when it loads)
        /// </summary>
        public void RaisePostDataChangedEvent()
        {
        }

        /// <summary>
        /// Asks for the posted filters on the next postback, and loads the list when the grid is shown and loads at
        /// once: the filters set by the page and those of the user. A filter value that the service cannot apply
        /// gives its message, and the list is then loaded without the user's filters.
        /// </summary>
        /// <param name="e">The event arguments</param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.RegisterRequiresPostBack(this);
            if (!Visible || !AutoLoad || String.IsNullOrEmpty(WebServiceClass))
            {
                return;
            }
            ISortedListService service = (ISortedListService)Activator.CreateInstance(System.Web.Compilation.BuildManager.GetType(WebServiceClass, true));
            JsonDictionaryOfStrings standardFilters = new JsonDictionaryOfStrings();
            foreach (DictionaryEntry userFilter in UserFilters)
            {
                standardFilters[(string)userFilter.Key] = (string)userFilter.Value;
            }
            AddFilters(standardFilters);
            try
            {
                this.items = service.SortedList_Retrieve(ProjectId, standardFilters);
            }
            catch (DataValidationException exception)
            {
                this.message = exception.Message;
                UserFilters.Clear();
                standardFilters = new JsonDictionaryOfStrings();
                AddFilters(standardFilters);
                this.items = service.SortedList_Retrieve(ProjectId, standardFilters);
            }
        }

        /// <summary>
        /// Adds the filters set by the page (as text) to the filters passed to the service
        /// </summary>
        /// <param name="standardFilters">The filters passed to the service</param>
        private void AddFilters(JsonDictionaryOfStrings standardFilters)
        {
            if (this.filters == null)
            {
                return;
            }
            foreach (KeyValuePair<string, object> filter in this.filters)
            {
                standardFilters[filter.Key] = (filter.Value == null) ? null : filter.Value.ToString();
            }
        }

        /// <summary>
        /// Renders the list loaded (if any) as a table: the captions, the filter row, the message of a filter that
        /// could not be applied, then one row per item (its id linking to its page, then its field values)
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            base.RenderContents(writer);
            if (this.items == null || this.items.Count == 0)
            {
                return;
            }
            SortedDataItem columns = this.items[0];
            writer.RenderBeginTag(HtmlTextWriterTag.Table);

            //The captions
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "Header");
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            writer.RenderBeginTag(HtmlTextWriterTag.Th);
            writer.WriteEncodedText(Resources.Fields.ID);
            writer.RenderEndTag();
            foreach (DataItemField column in columns.Fields.Values)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Th);
                writer.WriteEncodedText(column.caption ?? column.FieldName);
                writer.RenderEndTag();
            }
            writer.RenderEndTag();

            //The filter row, with the filters applied
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "Filters");
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "submit");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + IdSeparator + FILTER_BUTTON);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Resources.Buttons.Filter);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            writer.RenderEndTag();
            foreach (DataItemField column in columns.Fields.Values)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "TextBox");
                writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + IdSeparator + column.FieldName);
                writer.AddAttribute(HtmlTextWriterAttribute.Value, TextOf(column));
                writer.RenderBeginTag(HtmlTextWriterTag.Input);
                writer.RenderEndTag();
                writer.RenderEndTag();
            }
            writer.RenderEndTag();

            //The message of a filter that could not be applied
            if (this.message != null)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "ValidationMessage");
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                writer.AddAttribute(HtmlTextWriterAttribute.Colspan, (columns.Fields.Count + 1).ToString());
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                writer.WriteEncodedText(this.message);
                writer.RenderEndTag();
                writer.RenderEndTag();
            }

            //The items
            for (int i = 1; i < this.items.Count; i++)
            {
                SortedDataItem item = this.items[i];
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                writer.AddAttribute(HtmlTextWriterAttribute.Href, ResolveUrl(BaseUrl).Replace("{art}", item.PrimaryKey.ToString()));
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.WriteEncodedText(ArtifactPrefix + item.PrimaryKey);
                writer.RenderEndTag();
                writer.RenderEndTag();
                foreach (DataItemField column in columns.Fields.Values)
                {
                    DataItemField field;
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    if (item.Fields.TryGetValue(column.FieldName, out field))
                    {
                        writer.WriteEncodedText(TextOf(field));
                    }
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }

        /// <summary>
        /// The value of a field as text: its text, else its integer value
        /// </summary>
        private static string TextOf(DataItemField field)
        {
            if (field.TextValue != null)
            {
                return field.TextValue;
            }
            return field.IntValue.HasValue ? field.IntValue.Value.ToString() : "";
        }

        /// <summary>
        /// Renders the settings as data- attributes
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            writer.AddAttribute("data-project-id", ProjectId.ToString());
            if (!string.IsNullOrEmpty(BaseUrl))
            {
                writer.AddAttribute("data-base-url", ResolveUrl(BaseUrl));
            }
            writer.AddAttribute("data-artifact-prefix", ArtifactPrefix);
            writer.AddAttribute("data-auto-load", AutoLoad ? "true" : "false");
            if (this.filters != null)
            {
                writer.AddAttribute("data-filters", serializer.Serialize(this.filters));
            }
            if (this.handlers != null)
            {
                writer.AddAttribute("data-handlers", serializer.Serialize(this.handlers));
            }
        }
    }
}
