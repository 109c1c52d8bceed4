using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Classes;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// The planning board of a release (or of the product backlog, or of all the releases): a column
    /// per group of the grouping chosen, holding a card per requirement (and task and incident when
    /// included) of that scope. A card dropped on another column is posted back as a move
    /// ("TK:12:5": item type, id, group of the column), which sets the item's field of the grouping.
    /// </summary>
    [ToolboxData("<{0}:PlanningBoard runat=server></{0}:PlanningBoard>")]
    public class PlanningBoard : WebControl, IPostBackEventHandler
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.ServerControls.PlanningBoard::";

        private const string PREFIX_REQUIREMENT = "RQ";
        private const string PREFIX_TASK = "TK";
        private const string PREFIX_INCIDENT = "IN";

        /// <summary>The letters of a level of the requirements' INDENT_LEVEL</summary>
        private const int INDENT_SEGMENT_LENGTH = 3;

        /// <summary>The types of the items a move names, by prefix</summary>
        private static readonly Dictionary<string, Artifact.ArtifactTypeEnum> ARTIFACT_TYPES = new Dictionary<string, Artifact.ArtifactTypeEnum>
        {
            { PREFIX_REQUIREMENT, Artifact.ArtifactTypeEnum.Requirement },
            { PREFIX_TASK, Artifact.ArtifactTypeEnum.Task },
            { PREFIX_INCIDENT, Artifact.ArtifactTypeEnum.Incident }
        };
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

        #region The board

        /// <summary>
        /// A group of the grouping: the key a column and a move name it by, the value the item's field
        /// gets (null for none), the caption of its column
        /// </summary>
        private class Group
        {
            public string Key;
            public int? Value;
            public string Caption;
        }

        /// <summary>
        /// The message of a move that could not be made, shown in the board
        /// </summary>
        protected string message = null;

        private List<RequirementView> requirements = null;
        private List<ReleaseView> releases = null;
        private List<ReleaseView> releaseAndIterations = null;
        private List<Group> sharedGroups = null;

        /// <summary>
        /// The page of the board, with the user, the role and the template of the project
        /// </summary>
        private PageLayout PageLayout
        {
            get
            {
                return (PageLayout)Page;
            }
        }

        /// <summary>
        /// The requirements of the project, in hierarchy order
        /// </summary>
        private List<RequirementView> Requirements
        {
            get
            {
                if (this.requirements == null)
                {
                    this.requirements = new RequirementManager().Retrieve(PageLayout.UserId, ProjectId, 1, Int32.MaxValue, null);
                }
                return this.requirements;
            }
        }

        /// <summary>
        /// The active releases and iterations of the project
        /// </summary>
        private List<ReleaseView> Releases
        {
            get
            {
                if (this.releases == null)
                {
                    this.releases = new ReleaseManager().RetrieveByProjectId(ProjectId, true, true, false);
                }
                return this.releases;
            }
        }

        /// <summary>
        /// The release shown and, when it is not an iteration, its iterations
        /// </summary>
        private List<ReleaseView> ReleaseAndIterations()
        {
            if (this.releaseAndIterations == null)
            {
                ReleaseView release = Releases.FirstOrDefault(r => r.ReleaseId == ReleaseId);
                this.releaseAndIterations = Releases.Where(r => r.ReleaseId == ReleaseId || (!IsIteration && release != null && r.IsIteration && r.IndentLevel.StartsWith(release.IndentLevel))).ToList();
            }
            return this.releaseAndIterations;
        }

        /// <summary>
        /// Is an item of this release on the board: no release for the product backlog, any release for
        /// all the releases, else the release shown or one of its iterations
        /// </summary>
        private bool InScope(int? releaseId)
        {
            if (ReleaseId == -1)
            {
                return !releaseId.HasValue;
            }
            if (ReleaseId == -2)
            {
                return releaseId.HasValue;
            }
            return releaseId.HasValue && ReleaseAndIterations().Any(r => r.ReleaseId == releaseId.Value);
        }

        /// <summary>
        /// The field of an item type that the grouping sets, null when the type has none
        /// (ByPackage: the requirement's place in the hierarchy)
        /// </summary>
        private string GroupField(string prefix)
        {
            switch (GroupBy)
            {
                case PlanningGroupByOptions.ByPriority:
                    return (prefix == PREFIX_REQUIREMENT) ? "ImportanceId" : (prefix == PREFIX_TASK) ? "TaskPriorityId" : "PriorityId";
                case PlanningGroupByOptions.ByStatus:
                    return (prefix == PREFIX_REQUIREMENT) ? "RequirementStatusId" : (prefix == PREFIX_TASK) ? "TaskStatusId" : "IncidentStatusId";
                case PlanningGroupByOptions.ByComponent:
                    return (prefix == PREFIX_REQUIREMENT) ? "ComponentId" : null;
                case PlanningGroupByOptions.ByPackage:
                    return (prefix == PREFIX_REQUIREMENT) ? "IndentLevel" : null;
                case PlanningGroupByOptions.ByPerson:
                    return "OwnerId";
                default:
                    return (prefix == PREFIX_INCIDENT) ? "ResolvedReleaseId" : "ReleaseId";
            }
        }

        /// <summary>
        /// The groups of an item type (null when the grouping has no field for it). Priorities and
        /// statuses are lookups of each type, so their groups are named by the lookup's name (a column
        /// holds the items of every type whose priority or status has that name); the other groups are
        /// shared by the types and named by their id.
        /// </summary>
        private List<Group> Groups(string prefix)
        {
            if (GroupField(prefix) == null)
            {
                return null;
            }
            int projectTemplateId = PageLayout.ProjectTemplateId;
            List<Group> groups;
            switch (GroupBy)
            {
                case PlanningGroupByOptions.ByPriority:
                    if (prefix == PREFIX_REQUIREMENT)
                    {
                        groups = new RequirementManager().RequirementImportance_Retrieve(projectTemplateId, true).Select(i => NamedGroup(i.ImportanceId, i.Name)).ToList();
                    }
                    else if (prefix == PREFIX_TASK)
                    {
                        groups = new TaskManager().TaskPriority_Retrieve(projectTemplateId, true).Select(p => NamedGroup(p.TaskPriorityId, p.Name)).ToList();
                    }
                    else
                    {
                        groups = new IncidentManager().RetrieveIncidentPriorities(projectTemplateId, true).Select(p => NamedGroup(p.PriorityId, p.Name)).ToList();
                    }
                    groups.Add(NoneGroup());
                    return groups;
                case PlanningGroupByOptions.ByStatus:
                    if (prefix == PREFIX_REQUIREMENT)
                    {
                        return new RequirementManager().RetrieveStatuses().Select(s => NamedGroup(s.RequirementStatusId, s.Name)).ToList();
                    }
                    if (prefix == PREFIX_TASK)
                    {
                        return new TaskManager().RetrieveStatuses().Select(s => NamedGroup(s.TaskStatusId, s.Name)).ToList();
                    }
                    return new IncidentManager().IncidentStatus_Retrieve(projectTemplateId).Select(s => NamedGroup(s.IncidentStatusId, s.Name)).ToList();
            }
            if (this.sharedGroups == null)
            {
                switch (GroupBy)
                {
                    case PlanningGroupByOptions.ByComponent:
                        groups = new ComponentManager().Component_Retrieve(ProjectId).Select(c => IdGroup(c.ComponentId, c.Name)).ToList();
                        groups.Add(NoneGroup());
                        break;
                    case PlanningGroupByOptions.ByPackage:
                        groups = Requirements.Where(r => r.IsSummary).Select(r => IdGroup(r.RequirementId, r.ArtifactToken + " " + r.Name)).ToList();
                        groups.Add(NoneGroup());
                        break;
                    case PlanningGroupByOptions.ByPerson:
                        groups = new UserManager().RetrieveActiveByProjectId(ProjectId).Select(u => IdGroup(u.UserId, u.FullName)).ToList();
                        groups.Add(NoneGroup());
                        break;
                    case PlanningGroupByOptions.ByIteration:
                        groups = ReleaseAndIterations().Select(r => IdGroup(r.ReleaseId, r.FullName)).ToList();
                        break;
                    default:
                        groups = Releases.Select(r => IdGroup(r.ReleaseId, r.FullName)).ToList();
                        break;
                }
                this.sharedGroups = groups;
            }
            return this.sharedGroups;
        }

        private static Group NamedGroup(int value, string name)
        {
            return new Group { Key = name, Value = value, Caption = name };
        }

        private static Group IdGroup(int value, string caption)
        {
            return new Group { Key = value.ToString(CultureInfo.InvariantCulture), Value = value, Caption = caption };
        }

        private static Group NoneGroup()
        {
            return new Group { Key = "", Value = null, Caption = global::Resources.ClientScript.PlanningBoard_UnassignedItems };
        }

        /// <summary>
        /// The value of an item's field of the grouping (ByPackage: its parent requirement, null at the top)
        /// </summary>
        private int? GroupValue(string prefix, Artifact item)
        {
            object value = item.GetType().GetProperty(GroupField(prefix)).GetValue(item, null);
            if (GroupBy == PlanningGroupByOptions.ByPackage)
            {
                string indentLevel = (string)value;
                string parentLevel = indentLevel.Substring(0, Math.Max(0, indentLevel.Length - INDENT_SEGMENT_LENGTH));
                RequirementView parent = Requirements.FirstOrDefault(r => r.IndentLevel == parentLevel);
                return (parent == null) ? (int?)null : parent.RequirementId;
            }
            return (int?)value;
        }

        #endregion

        #region Moves

        /// <summary>
        /// Moves an item to another group: "RQ:12:5" (item type, id, key of the group). A move that
        /// cannot be made changes nothing and leaves a message in the board.
        /// </summary>
        /// <param name="eventArgument">The move</param>
        public void RaisePostBackEvent(string eventArgument)
        {
            const string METHOD_NAME = "RaisePostBackEvent";
            Logger.LogEnteringEvent(CLASS_NAME + METHOD_NAME);

            string[] move = (eventArgument ?? "").Split(new char[] { ':' }, 3);
            int itemId;
            if (move.Length != 3 || !ARTIFACT_TYPES.ContainsKey(move[0]) || !Int32.TryParse(move[1], out itemId))
            {
                this.message = global::Resources.Messages.Services_ArtifactNotFound;
                return;
            }
            string prefix = move[0];

            //The user must be allowed to modify that type of item (a system administrator member of the project acts as its administrator)
            int projectRoleId = PageLayout.ProjectRoleId;
            if (PageLayout.UserIsAdmin && projectRoleId > 0)
            {
                projectRoleId = (int)Project.ProjectRoleEnum.Administrator;
            }
            if (new ProjectManager().IsAuthorized(projectRoleId, ARTIFACT_TYPES[prefix], Project.PermissionEnum.Modify) != Project.AuthorizationState.Authorized)
            {
                this.message = global::Resources.Messages.Services_NotAuthorizedModifyArtifact;
                return;
            }

            //The grouping must have a field for that type, and the column a value of it
            List<Group> groups = Groups(prefix);
            Group group = (groups == null) ? null : groups.FirstOrDefault(g => g.Key == move[2]);
            if (group == null)
            {
                this.message = global::Resources.ClientScript.Global_ItemDraggedNotValid;
                return;
            }

            try
            {
                int userId = PageLayout.UserId;
                if (prefix == PREFIX_REQUIREMENT && GroupBy == PlanningGroupByOptions.ByPackage)
                {
                    //A requirement joins a package before its first child, and goes to the top level at the end of the list
                    RequirementView requirement = new RequirementManager().RetrieveById2(ProjectId, itemId);
                    RequirementView package = Requirements.FirstOrDefault(r => r.RequirementId == group.Value);
                    RequirementView firstChild = (package == null) ? null : Requirements.FirstOrDefault(r => r.IndentLevel.Length == package.IndentLevel.Length + INDENT_SEGMENT_LENGTH && r.IndentLevel.StartsWith(package.IndentLevel));
                    if (package != null && package.IndentLevel.StartsWith(requirement.IndentLevel))
                    {
                        //A package cannot go into itself
                        this.message = global::Resources.ClientScript.Global_ItemDraggedNotValid;
                    }
                    else if (GroupValue(prefix, requirement) != group.Value)
                    {
                        new RequirementManager().Move(userId, ProjectId, itemId, (firstChild == null) ? (int?)null : firstChild.RequirementId);
                    }
                }
                else if (prefix == PREFIX_REQUIREMENT)
                {
                    RequirementManager requirementManager = new RequirementManager();
                    Requirement requirement = requirementManager.RetrieveById3(ProjectId, itemId);
                    SetGroupValue(prefix, requirement, group.Value);
                    requirementManager.Update(userId, ProjectId, new List<Requirement> { requirement });
                }
                else if (prefix == PREFIX_TASK)
                {
                    TaskManager taskManager = new TaskManager();
                    Task task = taskManager.RetrieveById(itemId);
                    CheckProject(task.ProjectId, task);
                    task.StartTracking();
                    SetGroupValue(prefix, task, group.Value);
                    taskManager.Update(task, userId);
                }
                else
                {
                    IncidentManager incidentManager = new IncidentManager();
                    Incident incident = incidentManager.RetrieveById(itemId);
                    CheckProject(incident.ProjectId, incident);
                    incident.StartTracking();
                    SetGroupValue(prefix, incident, group.Value);
                    incidentManager.Update(incident, userId);
                }
            }
            catch (ArtifactNotExistsException exception)
            {
                Logger.LogWarningEvent(CLASS_NAME + METHOD_NAME, exception.Message);
                this.message = global::Resources.Messages.Services_ArtifactNotFound;
            }
            catch (OptimisticConcurrencyException exception)
            {
                Logger.LogWarningEvent(CLASS_NAME + METHOD_NAME, exception.Message);
                this.message = exception.Message;
            }

            //The board shows the data as the move left it
            this.requirements = null;
            this.sharedGroups = null;
            Logger.LogExitingEvent(CLASS_NAME + METHOD_NAME);
        }

        /// <summary>
        /// An item of another project is not found in this one
        /// </summary>
        private void CheckProject(int projectId, Artifact item)
        {
            if (projectId != ProjectId)
            {
                throw new ArtifactNotExistsException(item.ArtifactToken + " is not in project " + ProjectId);
            }
        }

        /// <summary>
        /// Sets an item's field of the grouping
        /// </summary>
        private void SetGroupValue(string prefix, Artifact item, int? value)
        {
            item.GetType().GetProperty(GroupField(prefix)).SetValue(item, value, null);
        }

        #endregion

        #region Rendering

        /// <summary>
        /// Registers the script that posts a card dropped on a column back as a move
        /// </summary>
        /// <param name="e">The event arguments</param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            string postBack = Page.ClientScript.GetPostBackEventReference(this, "@@").Replace("'@@'", "item + ':' + column.getAttribute('data-value')");
            Page.ClientScript.RegisterClientScriptBlock(typeof(PlanningBoard), ClientID,
                "function " + ClientID + "_drop(e, column) {\n" +
                "    e.preventDefault();\n" +
                "    var item = e.dataTransfer.getData('text');\n" +
                "    if (item) { " + postBack + "; }\n" +
                "}\n", true);
        }

        /// <summary>
        /// Renders the message of a refused move, then the columns of the groups with their cards
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (!String.IsNullOrEmpty(this.message))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, MessageBox.GetCssClass(MessageBox.MessageType.Error));
                writer.AddAttribute("role", "alert");
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                writer.WriteEncodedText(this.message);
                writer.RenderEndTag();
            }

            //The groups of the types shown, and the items of the scope whose type has a field for the grouping
            Dictionary<string, List<Group>> groupsByType = new Dictionary<string, List<Group>>();
            groupsByType[PREFIX_REQUIREMENT] = Groups(PREFIX_REQUIREMENT);
            List<Artifact> items = new List<Artifact>(Requirements.Where(r => !r.IsSummary && InScope(r.ReleaseId)));
            if (IncludeTasks && (groupsByType[PREFIX_TASK] = Groups(PREFIX_TASK)) != null)
            {
                items.AddRange(new TaskManager().Retrieve(ProjectId, null, true, 1, Int32.MaxValue, null).Where(t => InScope(t.ReleaseId)));
            }
            if (IncludeIncidents && (groupsByType[PREFIX_INCIDENT] = Groups(PREFIX_INCIDENT)) != null)
            {
                items.AddRange(new IncidentManager().Retrieve(ProjectId, null, true, 1, Int32.MaxValue).Where(i => InScope(i.ResolvedReleaseId)));
            }

            //A column per group key, in the order of the types; a card in the column of its group
            List<Group> columns = new List<Group>();
            foreach (List<Group> groups in groupsByType.Values.Where(g => g != null))
            {
                columns.AddRange(groups.Where(g => !columns.Any(c => c.Key == g.Key)));
            }
            List<KeyValuePair<string, Artifact>> cards = new List<KeyValuePair<string, Artifact>>();
            foreach (Artifact item in items)
            {
                string prefix = Prefix(item);
                int? value = GroupValue(prefix, item);
                Group group = groupsByType[prefix].FirstOrDefault(g => g.Value == value);
                if (group != null)
                {
                    cards.Add(new KeyValuePair<string, Artifact>(group.Key, item));
                }
            }
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "PlanningBoardColumns");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            foreach (Group column in columns)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "PlanningBoardColumn");
                writer.AddAttribute("data-value", column.Key);
                writer.AddAttribute("ondragover", "event.preventDefault()");
                writer.AddAttribute("ondrop", ClientID + "_drop(event, this)");
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "PlanningBoardHeader");
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                writer.WriteEncodedText(column.Caption);
                writer.RenderEndTag();
                foreach (KeyValuePair<string, Artifact> card in cards.Where(c => c.Key == column.Key))
                {
                    RenderCard(writer, card.Value);
                }
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
            writer.RenderEndTag();
        }

        /// <summary>
        /// The prefix of an item's type (RQ, TK, IN)
        /// </summary>
        private static string Prefix(Artifact item)
        {
            return item.ArtifactToken.Substring(0, 2);
        }

        /// <summary>
        /// Renders the card of an item: its token and name; with the details, its owner and estimate;
        /// with the test cases, those that cover a requirement
        /// </summary>
        private void RenderCard(HtmlTextWriter writer, Artifact item)
        {
            string name = (string)item.GetType().GetProperty("Name").GetValue(item, null);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "PlanningBoardCard");
            writer.AddAttribute("draggable", "true");
            writer.AddAttribute("data-item", Prefix(item) + ":" + item.ArtifactId.ToString(CultureInfo.InvariantCulture));
            writer.AddAttribute("ondragstart", "event.dataTransfer.setData('text', this.getAttribute('data-item'))");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.RenderBeginTag(HtmlTextWriterTag.B);
            writer.WriteEncodedText(item.ArtifactToken);
            writer.RenderEndTag();
            writer.Write(" ");
            writer.WriteEncodedText(name);
            if (IncludeDetails)
            {
                string owner = (string)item.GetType().GetProperty("OwnerName").GetValue(item, null);
                string estimate;
                RequirementView requirement = item as RequirementView;
                if (requirement != null)
                {
                    estimate = requirement.EstimatePoints.HasValue ? requirement.EstimatePoints.Value.ToString("0.#", CultureInfo.CurrentCulture) + " " + global::Resources.Main.Global_Points : "";
                }
                else
                {
                    int? effort = (int?)item.GetType().GetProperty("EstimatedEffort").GetValue(item, null);
                    estimate = effort.HasValue ? (effort.Value / 60.0M).ToString("0.#", CultureInfo.CurrentCulture) + " " + global::Resources.Fields.Hours : "";
                }
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "PlanningBoardDetails");
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                writer.WriteEncodedText(global::Resources.Fields.Owner + ": " + (owner ?? "-") + ", " + global::Resources.Fields.Estimate + ": " + (estimate == "" ? "-" : estimate));
                writer.RenderEndTag();
            }
            if (IncludeTestCases && item is RequirementView)
            {
                List<TestCase> testCases = new TestCaseManager().RetrieveCoveredByRequirementId(ProjectId, item.ArtifactId);
                if (testCases.Count > 0)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, "PlanningBoardTestCases");
                    writer.RenderBeginTag(HtmlTextWriterTag.Ul);
                    foreach (TestCase testCase in testCases)
                    {
                        writer.RenderBeginTag(HtmlTextWriterTag.Li);
                        writer.WriteEncodedText(testCase.ArtifactToken + " " + testCase.Name);
                        writer.RenderEndTag();
                    }
                    writer.RenderEndTag();
                }
            }
            writer.RenderEndTag();
        }

        #endregion
    }
}
