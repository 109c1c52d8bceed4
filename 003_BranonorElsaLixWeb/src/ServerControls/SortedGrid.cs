using System.Collections.Generic;
using System.ComponentModel;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;

using Branonor.ElsaLix.Web.Services.Ajax.Json;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// The container of a sortable, filterable list of artifacts that the page's script loads
    /// from the web services. It renders a DIV carrying the grid's settings as data- attributes:
    /// the project, the artifact URL (BaseUrl, in which {art} stands for an artifact's id), the
    /// artifact prefix, whether to load at once, the fixed filters and the client event handlers
    /// (all as JSON where they are lists).
    /// </summary>
    [ToolboxData("<{0}:SortedGrid runat=server></{0}:SortedGrid>")]
    public class SortedGrid : WebControl
    {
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
