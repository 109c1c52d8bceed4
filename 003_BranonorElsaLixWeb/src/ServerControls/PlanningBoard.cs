using System.Collections.Generic;
using System.ComponentModel;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// The planning board of a release (or of the product backlog), which the page's script
    /// loads from the web services. It renders a DIV carrying the board's settings as data-
    /// attributes, and offers the ways the board can group its items.
    /// </summary>
    [ToolboxData("<{0}:PlanningBoard runat=server></{0}:PlanningBoard>")]
    public class PlanningBoard : WebControl
    {
        /// <summary>
        /// The ways the board groups its items. The numbers are stored in the user's settings.
        /// </summary>
        public enum PlanningGroupByOptions
        {
            ByPriority = 1,
            ByStatus = 2,
            ByComponent = 3,
            ByPackage = 4,
            ByRelease = 5,
            ByIteration = 6,
            ByPerson = 7
        }

        /// <summary>
        /// A way of grouping the board: its number, its name, and whether it applies to the
        /// release being shown
        /// </summary>
        public class GroupByOption
        {
            /// <summary>
            /// The number of the option (a PlanningGroupByOptions value)
            /// </summary>
            public int Id
            {
                get;
                set;
            }

            /// <summary>
            /// The name shown for the option
            /// </summary>
            public string Name
            {
                get;
                set;
            }

            /// <summary>
            /// Whether the option applies to the release being shown
            /// </summary>
            public bool IsActive
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Map of client-side event names to handler names. It is a plain field outside view state,
        /// so it has to be supplied again on every request before rendering.
        /// </summary>
        protected Dictionary<string, string> handlers = null;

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
        /// The ways the board can group its items, and which of them apply to what is shown:
        /// priority, status, component and package always; release only for all the releases;
        /// iteration only for a release that is not an iteration; person only for a release or
        /// an iteration.
        /// </summary>
        /// <param name="isProductBacklog">Whether the product backlog (no release) is shown</param>
        /// <param name="isAllReleases">Whether all the releases are shown</param>
        /// <param name="isIteration">Whether the release shown is an iteration</param>
        /// <returns>The options, in the order of their numbers</returns>
        public List<GroupByOption> GetGroupByOptions(bool isProductBacklog, bool isAllReleases, bool isIteration)
        {
            bool isRelease = !isProductBacklog && !isAllReleases;
            List<GroupByOption> options = new List<GroupByOption>();
            options.Add(CreateOption(PlanningGroupByOptions.ByPriority, global::Resources.ServerControls.PlanningBoard_ByPriority, true));
            options.Add(CreateOption(PlanningGroupByOptions.ByStatus, global::Resources.ServerControls.PlanningBoard_ByStatus, true));
            options.Add(CreateOption(PlanningGroupByOptions.ByComponent, global::Resources.ServerControls.PlanningBoard_ByComponent, true));
            options.Add(CreateOption(PlanningGroupByOptions.ByPackage, global::Resources.ServerControls.PlanningBoard_ByPackage, true));
            options.Add(CreateOption(PlanningGroupByOptions.ByRelease, global::Resources.ServerControls.PlanningBoard_ByRelease, isAllReleases));
            options.Add(CreateOption(PlanningGroupByOptions.ByIteration, global::Resources.ServerControls.PlanningBoard_ByIteration, isRelease && !isIteration));
            options.Add(CreateOption(PlanningGroupByOptions.ByPerson, global::Resources.ServerControls.PlanningBoard_ByPerson, isRelease));
            return options;
        }

        /// <summary>
        /// Creates one group-by option
        /// </summary>
        private static GroupByOption CreateOption(PlanningGroupByOptions option, string name, bool isActive)
        {
            GroupByOption groupByOption = new GroupByOption();
            groupByOption.Id = (int)option;
            groupByOption.Name = name;
            groupByOption.IsActive = isActive;
            return groupByOption;
        }

        #region Properties

        /// <summary>
        /// The project of the board
        /// </summary>
        [Bindable(true), Category("Data"), DefaultValue(-1)]
        public int ProjectId
        {
            get
            {
                return GetInt("ProjectId", -1);
            }
            set
            {
                ViewState["ProjectId"] = value;
            }
        }

        /// <summary>
        /// The release shown: -1 for the product backlog, -2 for all the releases
        /// </summary>
        [Bindable(true), Category("Data"), DefaultValue(-1)]
        public int ReleaseId
        {
            get
            {
                return GetInt("ReleaseId", -1);
            }
            set
            {
                ViewState["ReleaseId"] = value;
            }
        }

        /// <summary>
        /// How the items are grouped
        /// </summary>
        [Bindable(true), Category("Behavior"), DefaultValue(PlanningGroupByOptions.ByPriority)]
        public PlanningGroupByOptions GroupBy
        {
            get
            {
                if (ViewState["GroupBy"] == null)
                {
                    return PlanningGroupByOptions.ByPriority;
                }
                return (PlanningGroupByOptions)ViewState["GroupBy"];
            }
            set
            {
                ViewState["GroupBy"] = value;
            }
        }

        /// <summary>
        /// Whether the release shown is an iteration
        /// </summary>
        [Bindable(true), Category("Data"), DefaultValue(false)]
        public bool IsIteration
        {
            get
            {
                return GetBool("IsIteration");
            }
            set
            {
                ViewState["IsIteration"] = value;
            }
        }

        /// <summary>
        /// Whether the tasks are shown
        /// </summary>
        [Bindable(true), Category("Behavior"), DefaultValue(false)]
        public bool IncludeTasks
        {
            get
            {
                return GetBool("IncludeTasks");
            }
            set
            {
                ViewState["IncludeTasks"] = value;
            }
        }

        /// <summary>
        /// Whether the incidents are shown
        /// </summary>
        [Bindable(true), Category("Behavior"), DefaultValue(false)]
        public bool IncludeIncidents
        {
            get
            {
                return GetBool("IncludeIncidents");
            }
            set
            {
                ViewState["IncludeIncidents"] = value;
            }
        }

        /// <summary>
        /// Whether the test cases are shown
        /// </summary>
        [Bindable(true), Category("Behavior"), DefaultValue(false)]
        public bool IncludeTestCases
        {
            get
            {
                return GetBool("IncludeTestCases");
            }
            set
            {
                ViewState["IncludeTestCases"] = value;
            }
        }

        /// <summary>
        /// Whether the items' details are shown
        /// </summary>
        [Bindable(true), Category("Behavior"), DefaultValue(false)]
        public bool IncludeDetails
        {
            get
            {
                return GetBool("IncludeDetails");
            }
            set
            {
                ViewState["IncludeDetails"] = value;
            }
        }

        #endregion

        /// <summary>
        /// A boolean kept in view state, false when not set
        /// </summary>
        private bool GetBool(string key)
        {
            if (ViewState[key] == null)
            {
                return false;
            }
            return (bool)ViewState[key];
        }

        /// <summary>
        /// An integer kept in view state
        /// </summary>
        private int GetInt(string key, int defaultValue)
        {
            if (ViewState[key] == null)
            {
                return defaultValue;
            }
            return (int)ViewState[key];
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
            string cssClass = CssClass;
            CssClass = string.IsNullOrEmpty(cssClass) ? "PlanningBoard" : "PlanningBoard " + cssClass;
            base.AddAttributesToRender(writer);
            CssClass = cssClass;
            writer.AddAttribute("data-project-id", ProjectId.ToString());
            writer.AddAttribute("data-release-id", ReleaseId.ToString());
            writer.AddAttribute("data-is-iteration", IsIteration ? "true" : "false");
            writer.AddAttribute("data-group-by", ((int)GroupBy).ToString());
            writer.AddAttribute("data-include-tasks", IncludeTasks ? "true" : "false");
            writer.AddAttribute("data-include-incidents", IncludeIncidents ? "true" : "false");
            writer.AddAttribute("data-include-test-cases", IncludeTestCases ? "true" : "false");
            writer.AddAttribute("data-include-details", IncludeDetails ? "true" : "false");
            if (this.handlers != null)
            {
                writer.AddAttribute("data-handlers", new JavaScriptSerializer().Serialize(this.handlers));
            }
        }
    }
}
