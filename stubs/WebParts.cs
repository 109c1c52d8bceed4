// Stand-in for the web parts framework of .NET's System.Web (System.Web.UI.WebControls.WebParts: WebPartManager,
// WebPartZone, GenericWebPart, CatalogZone, EditorZone, the display modes, the connection attributes ...), which
// Mono 6.8's System.Web lacks (it has only WebPart, Part, EditorPart, PersonalizableAttribute, IWebPart and a few
// event-argument types, which are used here as they are). Only what the project's pages and controls use:
// a WebPartManager that holds the zones and parts of the page, keeps its display mode across postbacks and raises
// the events the pages handle (DisplayModeChanged, AuthorizeWebPart, WebPartAdding, WebPartAdded); a WebPartZone
// that renders its parts (user controls wrapped in a GenericWebPart) one under the other with their titles.
// No personalization store (layouts are those of the markup), no drag and drop, no catalog or editor UI: the
// catalog and editor zones hold their templates and render nothing.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace System.Web.UI.WebControls.WebParts
{
    /// <summary>A mode of the web part page (browse, design, catalog, edit, connect).</summary>
    public class WebPartDisplayMode
    {
        private readonly string name;
        private readonly bool allowPageDesign;
        private readonly bool associatedWithToolZone;

        /// <summary>Creates a display mode.</summary>
        protected WebPartDisplayMode(string name)
            : this(name, false, false)
        {
        }

        internal WebPartDisplayMode(string name, bool allowPageDesign, bool associatedWithToolZone)
        {
            this.name = name;
            this.allowPageDesign = allowPageDesign;
            this.associatedWithToolZone = associatedWithToolZone;
        }

        /// <summary>The name of the mode.</summary>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>Whether the zones are laid out for design in this mode.</summary>
        public virtual bool AllowPageDesign
        {
            get { return this.allowPageDesign; }
        }

        /// <summary>Whether a tool zone (catalog, editor) is shown in this mode.</summary>
        public virtual bool AssociatedWithToolZone
        {
            get { return this.associatedWithToolZone; }
        }

        /// <summary>Whether the mode can be entered on the given manager's page.</summary>
        public virtual bool IsEnabled(WebPartManager webPartManager)
        {
            return true;
        }
    }

    /// <summary>The arguments of WebPartManager.DisplayModeChanged.</summary>
    public class WebPartDisplayModeEventArgs : EventArgs
    {
        /// <summary>Creates the arguments with the mode left.</summary>
        public WebPartDisplayModeEventArgs(WebPartDisplayMode oldDisplayMode)
        {
            OldDisplayMode = oldDisplayMode;
        }

        /// <summary>The display mode the page left.</summary>
        public WebPartDisplayMode OldDisplayMode { get; set; }
    }

    /// <summary>Handles WebPartManager.DisplayModeChanged.</summary>
    public delegate void WebPartDisplayModeEventHandler(object sender, WebPartDisplayModeEventArgs e);

    /// <summary>The arguments of WebPartManager.WebPartAdding: the part, the zone and place it goes to.</summary>
    public class WebPartAddingEventArgs : WebPartCancelEventArgs
    {
        /// <summary>Creates the arguments.</summary>
        public WebPartAddingEventArgs(WebPart webPart, WebPartZoneBase zone, int zoneIndex)
            : base(webPart)
        {
            Zone = zone;
            ZoneIndex = zoneIndex;
        }

        /// <summary>The zone the part is added to.</summary>
        public WebPartZoneBase Zone { get; set; }

        /// <summary>The place of the part in the zone.</summary>
        public int ZoneIndex { get; set; }
    }

    /// <summary>Handles WebPartManager.WebPartAdding.</summary>
    public delegate void WebPartAddingEventHandler(object sender, WebPartAddingEventArgs e);

    /// <summary>Marks the method of a web part that provides a connection point.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ConnectionProviderAttribute : Attribute
    {
        /// <summary>A provider point with its display name.</summary>
        public ConnectionProviderAttribute(string displayName)
            : this(displayName, null)
        {
        }

        /// <summary>A provider point with its display name and id.</summary>
        public ConnectionProviderAttribute(string displayName, string id)
        {
            DisplayName = displayName;
            ID = id;
        }

        /// <summary>The name shown for the connection point.</summary>
        public string DisplayName { get; private set; }

        /// <summary>The id of the connection point.</summary>
        public string ID { get; private set; }

        /// <summary>Whether more than one consumer may connect.</summary>
        public bool AllowsMultipleConnections { get; set; }
    }

    /// <summary>Marks the method of a web part that consumes a connection point.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ConnectionConsumerAttribute : Attribute
    {
        /// <summary>A consumer point with its display name.</summary>
        public ConnectionConsumerAttribute(string displayName)
            : this(displayName, null)
        {
        }

        /// <summary>A consumer point with its display name and id.</summary>
        public ConnectionConsumerAttribute(string displayName, string id)
        {
            DisplayName = displayName;
            ID = id;
        }

        /// <summary>The name shown for the connection point.</summary>
        public string DisplayName { get; private set; }

        /// <summary>The id of the connection point.</summary>
        public string ID { get; private set; }

        /// <summary>Whether more than one provider may connect.</summary>
        public bool AllowsMultipleConnections { get; set; }
    }

    /// <summary>A read-only list of web parts.</summary>
    public sealed class WebPartCollection : ReadOnlyCollectionBase
    {
        /// <summary>An empty list.</summary>
        public WebPartCollection()
        {
        }

        /// <summary>A list of the given parts.</summary>
        public WebPartCollection(ICollection webParts)
        {
            if (webParts != null)
            {
                InnerList.AddRange(webParts);
            }
        }

        /// <summary>The part at the index.</summary>
        public WebPart this[int index]
        {
            get { return (WebPart)InnerList[index]; }
        }

        /// <summary>The part with the id (null if none).</summary>
        public WebPart this[string id]
        {
            get
            {
                foreach (WebPart webPart in InnerList)
                {
                    if (string.Equals(webPart.ID, id, StringComparison.OrdinalIgnoreCase))
                    {
                        return webPart;
                    }
                }
                return null;
            }
        }

        /// <summary>Whether the part is in the list.</summary>
        public bool Contains(WebPart value)
        {
            return InnerList.Contains(value);
        }

        /// <summary>The place of the part in the list (-1 if none).</summary>
        public int IndexOf(WebPart value)
        {
            return InnerList.IndexOf(value);
        }
    }

    /// <summary>A read-only list of web part zones.</summary>
    public sealed class WebPartZoneCollection : ReadOnlyCollectionBase
    {
        internal WebPartZoneCollection(ICollection zones)
        {
            InnerList.AddRange(zones);
        }

        /// <summary>The zone at the index.</summary>
        public WebPartZoneBase this[int index]
        {
            get { return (WebPartZoneBase)InnerList[index]; }
        }

        /// <summary>The zone with the id (null if none).</summary>
        public WebPartZoneBase this[string id]
        {
            get
            {
                foreach (WebPartZoneBase zone in InnerList)
                {
                    if (string.Equals(zone.ID, id, StringComparison.OrdinalIgnoreCase))
                    {
                        return zone;
                    }
                }
                return null;
            }
        }
    }

    /// <summary>
    /// The web part that wraps a control that is not itself a WebPart (a user control placed in a zone); its
    /// title and the other IWebPart values come from the control when it is an IWebPart. The zone holds and
    /// renders the wrapped control (Mono's Part cannot hold child controls in the page's tree).
    /// </summary>
    public class GenericWebPart : WebPart
    {
        private readonly Control childControl;

        /// <summary>Wraps the control.</summary>
        protected internal GenericWebPart(Control control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            this.childControl = control;
            if (!string.IsNullOrEmpty(control.ID))
            {
                ID = "gwp" + control.ID;
            }
        }

        /// <summary>
        /// Binds the part: raises its DataBinding event (Mono's Part.DataBind is not implemented, and a page's
        /// DataBind reaches every part); the wrapped control is bound through the zone that holds it.
        /// </summary>
        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
        }

        /// <summary>The wrapped control.</summary>
        public Control ChildControl
        {
            get { return this.childControl; }
        }

        /// <summary>The title: the one set on the part, else the wrapped control's.</summary>
        public override string Title
        {
            get
            {
                string title = base.Title;
                if (string.IsNullOrEmpty(title) && this.childControl is IWebPart)
                {
                    title = ((IWebPart)this.childControl).Title;
                }
                return title ?? string.Empty;
            }
            set
            {
                base.Title = value;
            }
        }

        /// <summary>The description: the one set on the part, else the wrapped control's.</summary>
        public override string Description
        {
            get
            {
                string description = base.Description;
                if (string.IsNullOrEmpty(description) && this.childControl is IWebPart)
                {
                    description = ((IWebPart)this.childControl).Description;
                }
                return description ?? string.Empty;
            }
            set
            {
                base.Description = value;
            }
        }

        /// <summary>The address the title links to: the one set on the part, else the wrapped control's.</summary>
        public override string TitleUrl
        {
            get
            {
                string titleUrl = base.TitleUrl;
                if (string.IsNullOrEmpty(titleUrl) && this.childControl is IWebPart)
                {
                    titleUrl = ((IWebPart)this.childControl).TitleUrl;
                }
                return titleUrl ?? string.Empty;
            }
            set
            {
                base.TitleUrl = value;
            }
        }

        /// <summary>The subtitle of the wrapped control.</summary>
        public override string Subtitle
        {
            get
            {
                IWebPart webPart = this.childControl as IWebPart;
                return (webPart == null) ? string.Empty : (webPart.Subtitle ?? string.Empty);
            }
        }
    }

    /// <summary>
    /// Holds the zones and web parts of the page and its display mode (kept across postbacks) and raises the
    /// web part events. One per page.
    /// </summary>
    public class WebPartManager : Control, INamingContainer
    {
        /// <summary>The normal mode: parts are shown.</summary>
        public static readonly WebPartDisplayMode BrowseDisplayMode = new WebPartDisplayMode("Browse", false, false);
        /// <summary>The zones are laid out for moving parts.</summary>
        public static readonly WebPartDisplayMode DesignDisplayMode = new WebPartDisplayMode("Design", true, false);
        /// <summary>The catalog zone is shown.</summary>
        public static readonly WebPartDisplayMode CatalogDisplayMode = new WebPartDisplayMode("Catalog", true, true);
        /// <summary>The editor zone is shown.</summary>
        public static readonly WebPartDisplayMode EditDisplayMode = new WebPartDisplayMode("Edit", true, true);
        /// <summary>The connections zone is shown.</summary>
        public static readonly WebPartDisplayMode ConnectDisplayMode = new WebPartDisplayMode("Connect", true, true);

        private static readonly object ItemsKey = typeof(WebPartManager);
        private static readonly WebPartDisplayMode[] AllDisplayModes =
        {
            BrowseDisplayMode, DesignDisplayMode, CatalogDisplayMode, EditDisplayMode, ConnectDisplayMode
        };

        private readonly List<WebPartZoneBase> zones = new List<WebPartZoneBase>();
        private readonly List<WebPart> webParts = new List<WebPart>();
        private WebPartDisplayMode displayMode = BrowseDisplayMode;

        /// <summary>Raised after the display mode changed.</summary>
        public event WebPartDisplayModeEventHandler DisplayModeChanged;
        /// <summary>Raised for each part placed on the page; a part not authorized is not shown.</summary>
        public event WebPartAuthorizationEventHandler AuthorizeWebPart;
        /// <summary>Raised before a part is added to a zone; the handler may cancel it.</summary>
        public event WebPartAddingEventHandler WebPartAdding;
        /// <summary>Raised after a part was added to a zone.</summary>
        public event WebPartEventHandler WebPartAdded;

        /// <summary>The manager of the page (null if the page has none).</summary>
        public static WebPartManager GetCurrentWebPartManager(Page page)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }
            return page.Items[ItemsKey] as WebPartManager;
        }

        /// <summary>The current display mode; setting another one raises DisplayModeChanged.</summary>
        [Browsable(false)]
        public virtual WebPartDisplayMode DisplayMode
        {
            get
            {
                return this.displayMode;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                if (value == this.displayMode)
                {
                    return;
                }
                WebPartDisplayMode oldDisplayMode = this.displayMode;
                this.displayMode = value;
                OnDisplayModeChanged(new WebPartDisplayModeEventArgs(oldDisplayMode));
            }
        }

        /// <summary>The web parts of the page, zone by zone.</summary>
        [Browsable(false)]
        public WebPartCollection WebParts
        {
            get { return new WebPartCollection(this.webParts); }
        }

        /// <summary>The zones of the page.</summary>
        [Browsable(false)]
        public WebPartZoneCollection Zones
        {
            get { return new WebPartZoneCollection(this.zones); }
        }

        /// <summary>Wraps a control that is not a WebPart so it can be placed in a zone.</summary>
        public virtual GenericWebPart CreateWebPart(Control control)
        {
            return new GenericWebPart(control);
        }

        /// <summary>
        /// Adds a part to a zone at the given place: raises WebPartAdding (which may cancel it), then
        /// WebPartAdded. Returns the part added, null if cancelled.
        /// </summary>
        public WebPart AddWebPart(WebPart webPart, WebPartZoneBase zone, int zoneIndex)
        {
            if (webPart == null)
            {
                throw new ArgumentNullException("webPart");
            }
            if (zone == null)
            {
                throw new ArgumentNullException("zone");
            }
            WebPartAddingEventArgs addingArgs = new WebPartAddingEventArgs(webPart, zone, zoneIndex);
            OnWebPartAdding(addingArgs);
            if (addingArgs.Cancel)
            {
                return null;
            }
            zone.InsertWebPart(addingArgs.WebPart, addingArgs.ZoneIndex);
            OnWebPartAdded(new WebPartEventArgs(addingArgs.WebPart));
            return addingArgs.WebPart;
        }

        /// <summary>Whether the part may be shown: raises AuthorizeWebPart (authorized unless a handler says no).</summary>
        public virtual bool IsAuthorized(WebPart webPart)
        {
            Control control = webPart;
            GenericWebPart genericWebPart = webPart as GenericWebPart;
            if (genericWebPart != null)
            {
                control = genericWebPart.ChildControl;
            }
            string path = null;
            UserControl userControl = control as UserControl;
            if (userControl != null)
            {
                path = userControl.AppRelativeVirtualPath;
            }
            WebPartAuthorizationEventArgs e = new WebPartAuthorizationEventArgs(control.GetType(), path, webPart.AuthorizationFilter, true);
            // Authorized unless a handler says no (Mono's event arguments start at false)
            e.IsAuthorized = true;
            OnAuthorizeWebPart(e);
            return e.IsAuthorized;
        }

        /// <summary>Registers the manager with its page and keeps its display mode in the control state.</summary>
        protected override void OnInit(EventArgs e)
        {
            if (Page != null)
            {
                if (Page.Items[ItemsKey] != null && Page.Items[ItemsKey] != this)
                {
                    throw new InvalidOperationException("Only one WebPartManager may be placed on a page.");
                }
                Page.Items[ItemsKey] = this;
                Page.RegisterRequiresControlState(this);
            }
            base.OnInit(e);
        }

        /// <summary>Restores the display mode of the last request.</summary>
        protected override void LoadControlState(object savedState)
        {
            string name = savedState as string;
            if (name != null)
            {
                foreach (WebPartDisplayMode mode in AllDisplayModes)
                {
                    if (mode.Name == name)
                    {
                        this.displayMode = mode;
                    }
                }
            }
        }

        /// <summary>Keeps the display mode for the next request.</summary>
        protected override object SaveControlState()
        {
            return this.displayMode.Name;
        }

        /// <summary>Raises DisplayModeChanged.</summary>
        protected virtual void OnDisplayModeChanged(WebPartDisplayModeEventArgs e)
        {
            WebPartDisplayModeEventHandler handler = DisplayModeChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>Raises AuthorizeWebPart.</summary>
        protected virtual void OnAuthorizeWebPart(WebPartAuthorizationEventArgs e)
        {
            WebPartAuthorizationEventHandler handler = AuthorizeWebPart;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>Raises WebPartAdding.</summary>
        protected virtual void OnWebPartAdding(WebPartAddingEventArgs e)
        {
            WebPartAddingEventHandler handler = WebPartAdding;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>Raises WebPartAdded.</summary>
        protected virtual void OnWebPartAdded(WebPartEventArgs e)
        {
            WebPartEventHandler handler = WebPartAdded;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        internal void RegisterZone(WebPartZoneBase zone)
        {
            if (!this.zones.Contains(zone))
            {
                this.zones.Add(zone);
            }
        }

        internal void RegisterWebPart(WebPart webPart)
        {
            if (!this.webParts.Contains(webPart))
            {
                this.webParts.Add(webPart);
            }
        }

        /// <summary>Renders nothing: the manager has no markup of its own.</summary>
        protected override void Render(HtmlTextWriter writer)
        {
        }
    }

    /// <summary>
    /// A zone of web parts: it places its parts on the page, registers them with the manager and renders them
    /// one under the other, each with its title (only the title when minimized; closed or unauthorized parts
    /// not at all).
    /// </summary>
    public abstract class WebPartZoneBase : WebControl, INamingContainer
    {
        private readonly List<WebPart> webParts = new List<WebPart>();
        private readonly Dictionary<WebPart, bool> authorized = new Dictionary<WebPart, bool>();

        /// <summary>The zone renders a div.</summary>
        protected WebPartZoneBase()
            : base(HtmlTextWriterTag.Div)
        {
        }

        /// <summary>The title of the zone, rendered above its parts when set.</summary>
        public virtual string HeaderText
        {
            get { return (string)ViewState["HeaderText"] ?? string.Empty; }
            set { ViewState["HeaderText"] = value; }
        }

        /// <summary>The text shown in a zone without parts in a design mode.</summary>
        public virtual string EmptyZoneText
        {
            get { return (string)ViewState["EmptyZoneText"] ?? string.Empty; }
            set { ViewState["EmptyZoneText"] = value; }
        }

        /// <summary>The manager of the page.</summary>
        protected WebPartManager WebPartManager
        {
            get { return (Page == null) ? null : WebPartManager.GetCurrentWebPartManager(Page); }
        }

        /// <summary>The parts of the zone in their order.</summary>
        [Browsable(false)]
        public WebPartCollection WebParts
        {
            get { return new WebPartCollection(this.webParts); }
        }

        /// <summary>The controls that the zone's markup places in it.</summary>
        protected abstract IList<Control> GetInitialControls();

        /// <summary>Places the zone's parts and registers them and the zone with the manager.</summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            WebPartManager manager = WebPartManager;
            if (manager == null)
            {
                throw new InvalidOperationException("The zone '" + ID + "' needs a WebPartManager placed before it on the page.");
            }
            manager.RegisterZone(this);
            foreach (Control control in GetInitialControls())
            {
                WebPart webPart = control as WebPart ?? manager.CreateWebPart(control);
                InsertWebPart(webPart, this.webParts.Count);
            }
        }

        internal void InsertWebPart(WebPart webPart, int zoneIndex)
        {
            if (zoneIndex < 0 || zoneIndex > this.webParts.Count)
            {
                zoneIndex = this.webParts.Count;
            }
            this.webParts.Insert(zoneIndex, webPart);
            Controls.Add(webPart);
            // Mono's Part keeps its Controls outside the page's control tree, so the wrapped control is placed in
            // the zone itself (next to its part), where it gets its events and view state
            GenericWebPart genericWebPart = webPart as GenericWebPart;
            if (genericWebPart != null && genericWebPart.ChildControl.Parent != this)
            {
                Controls.Add(genericWebPart.ChildControl);
            }
            WebPartManager manager = WebPartManager;
            manager.RegisterWebPart(webPart);
            bool isAuthorized = manager.IsAuthorized(webPart);
            this.authorized[webPart] = isAuthorized;
            if (!isAuthorized)
            {
                webPart.Visible = false;
            }
        }

        /// <summary>Renders the header and the shown parts one under the other.</summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (!string.IsNullOrEmpty(HeaderText))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "WebPartZoneHeader");
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                writer.WriteEncodedText(HeaderText);
                writer.RenderEndTag();
            }
            int shown = 0;
            foreach (WebPart webPart in this.webParts)
            {
                if (webPart.IsClosed || !webPart.Visible || !this.authorized[webPart])
                {
                    continue;
                }
                GenericWebPart genericWebPart = webPart as GenericWebPart;
                if (genericWebPart != null && !genericWebPart.ChildControl.Visible)
                {
                    continue;
                }
                shown++;
                writer.AddAttribute(HtmlTextWriterAttribute.Id, webPart.ClientID);
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "WebPart");
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "WebPartTitle");
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                RenderTitle(writer, webPart);
                writer.RenderEndTag();
                if (webPart.ChromeState != PartChromeState.Minimized)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, "WebPartBody");
                    writer.RenderBeginTag(HtmlTextWriterTag.Div);
                    if (genericWebPart != null)
                    {
                        genericWebPart.ChildControl.RenderControl(writer);
                    }
                    else
                    {
                        webPart.RenderControl(writer);
                    }
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
            }
            if (shown == 0 && WebPartManager != null && WebPartManager.DisplayMode.AllowPageDesign && !string.IsNullOrEmpty(EmptyZoneText))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "WebPartZoneEmpty");
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                writer.WriteEncodedText(EmptyZoneText);
                writer.RenderEndTag();
            }
        }

        /// <summary>Renders the title of a part: a link to its TitleUrl when it has one, else the text.</summary>
        protected virtual void RenderTitle(HtmlTextWriter writer, WebPart webPart)
        {
            if (!string.IsNullOrEmpty(webPart.TitleUrl))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Href, ResolveClientUrl(webPart.TitleUrl));
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.WriteEncodedText(webPart.Title);
                writer.RenderEndTag();
            }
            else
            {
                writer.WriteEncodedText(webPart.Title);
            }
        }
    }

    /// <summary>The zone whose parts are given by its ZoneTemplate in the markup.</summary>
    public class WebPartZone : WebPartZoneBase
    {
        /// <summary>
        /// The parts of the zone; instantiated once, so the page's fields point at the controls in it.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateInstance(TemplateInstance.Single)]
        public virtual ITemplate ZoneTemplate { get; set; }

        /// <summary>The controls of the ZoneTemplate.</summary>
        protected override IList<Control> GetInitialControls()
        {
            List<Control> controls = new List<Control>();
            if (ZoneTemplate != null)
            {
                Control container = new Control();
                ZoneTemplate.InstantiateIn(container);
                while (container.Controls.Count > 0)
                {
                    Control control = container.Controls[0];
                    container.Controls.Remove(control);
                    if (control is LiteralControl)
                    {
                        continue;
                    }
                    controls.Add(control);
                }
            }
            return controls;
        }
    }

    /// <summary>A zone shown only in its display mode (catalog, editor); it holds its template, no UI.</summary>
    public abstract class ToolZone : WebControl, INamingContainer
    {
        private readonly WebPartDisplayMode associatedDisplayMode;

        /// <summary>A tool zone for the given mode.</summary>
        protected ToolZone(WebPartDisplayMode associatedDisplayMode)
            : base(HtmlTextWriterTag.Div)
        {
            this.associatedDisplayMode = associatedDisplayMode;
        }

        /// <summary>The parts of the zone as the markup gives them.</summary>
        [Browsable(false)]
        [DefaultValue(null)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateInstance(TemplateInstance.Single)]
        public virtual ITemplate ZoneTemplate { get; set; }

        /// <summary>The title of the zone.</summary>
        public virtual string HeaderText
        {
            get { return (string)ViewState["HeaderText"] ?? string.Empty; }
            set { ViewState["HeaderText"] = value; }
        }

        /// <summary>Whether the page is in the zone's display mode.</summary>
        public bool Display
        {
            get
            {
                WebPartManager manager = (Page == null) ? null : WebPartManager.GetCurrentWebPartManager(Page);
                return manager != null && manager.DisplayMode == this.associatedDisplayMode;
            }
        }

        /// <summary>Renders nothing: the stand-in has no catalog or editor UI.</summary>
        protected override void Render(HtmlTextWriter writer)
        {
        }
    }

    /// <summary>The zone of the catalog (shown in CatalogDisplayMode); no catalog UI in this stand-in.</summary>
    public class CatalogZone : ToolZone
    {
        /// <summary>A catalog zone.</summary>
        public CatalogZone()
            : base(WebPartManager.CatalogDisplayMode)
        {
        }
    }

    /// <summary>The zone of the part editors (shown in EditDisplayMode); no editor UI in this stand-in.</summary>
    public class EditorZone : ToolZone
    {
        /// <summary>An editor zone.</summary>
        public EditorZone()
            : base(WebPartManager.EditDisplayMode)
        {
        }
    }

    /// <summary>A part of a catalog zone (Mono's Part cannot be derived from outside System.Web).</summary>
    public abstract class CatalogPart : WebControl, INamingContainer
    {
        /// <summary>The title of the catalog.</summary>
        public virtual string Title
        {
            get { return (string)ViewState["Title"] ?? string.Empty; }
            set { ViewState["Title"] = value; }
        }
    }

    /// <summary>The catalog of the closed parts of the page.</summary>
    public sealed class PageCatalogPart : CatalogPart
    {
    }

    /// <summary>The catalog of the parts its WebPartsTemplate declares.</summary>
    public sealed class DeclarativeCatalogPart : CatalogPart
    {
        /// <summary>The parts the catalog offers.</summary>
        [Browsable(false)]
        [DefaultValue(null)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate WebPartsTemplate { get; set; }

        /// <summary>A user control file listing more parts.</summary>
        [DefaultValue("")]
        public string WebPartsListUserControlPath { get; set; }
    }

    /// <summary>The editor of a part's [WebBrowsable] properties.</summary>
    public sealed class PropertyGridEditorPart : EditorPart
    {
        /// <summary>Nothing to apply: the stand-in keeps no personalization.</summary>
        public override bool ApplyChanges()
        {
            return true;
        }

        /// <summary>Nothing to sync: the stand-in shows no editor.</summary>
        public override void SyncChanges()
        {
        }
    }
}
