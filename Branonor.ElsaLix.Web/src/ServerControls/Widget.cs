/*
 * Renders a collapsible panel as an HTML table with three rows: a header row, a settings row and a
 * content row. The header holds a minimize/maximize image button, the title (optionally followed
 * by a link button) and optional settings and close image buttons. The settings and content rows
 * host instances of the settings and body templates. CreateChildControls builds the whole tree
 * once, and Body, Settings, OnLoad, Reload and OnDataBinding reach it through EnsureChildControls.
 * Minimized and ShowSettings live in ViewState, and after raising Minimize or ChangeSettings the
 * widget reads them again, so handlers that set them decide what the rows show.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// Represents a third-party widget
    /// </summary>
    [
        ToolboxData("<{0}:Widget runat=server></{0}:Widget>")
    ]
    public class Widget : WebControl, INamingContainer {
        /// <summary>
        /// Appended to the widget's ID to form the template container IDs; a widget with ID wgtNews
        /// gets containers wgtNewsBody and wgtNewsSettings.
        /// </summary>
        private const string BodyTemplateContainerSuffix = "Body";
        private const string SettingsTemplateContainerSuffix = "Settings";
        /// <summary>
        /// Keys under which Minimized and ShowSettings keep their values in ViewState, so both
        /// survive a postback, while the plain fields below are not kept in ViewState.
        /// </summary>
        protected const string ViewStateKey_Minimized = "Minimized";
        protected const string ViewStateKey_ShowSettings = "ShowSettings";
        /// <summary>
        /// Defaults match the DefaultValue attributes on the matching properties; these values are
        /// read only in CreateChildControls, so changing them after the child tree exists does not
        /// alter the header.
        /// </summary>
        protected string           title = "";
        protected bool             showCloseButton = true;
        protected bool showSettingsButton = false;
        protected bool showTitleButton = false;

        protected string bodyCssClass = "";
        protected string settingsCssClass = "";
        protected string titleButtonCaption = "";

        /// <summary>
        /// Set by the page parser from inner template tags or by code; each is null when no
        /// template is given, in which case its container below stays null and its row is left
        /// empty.
        /// </summary>
        protected ITemplate        bodyTemplate;
        protected ITemplate        settingsTemplate;
        /// <summary>
        /// Created in CreateChildControls, placed in the body and settings cells, and exposed
        /// through Body and Settings.
        /// </summary>
        protected WidgetTemplateContainer bodyTemplateContainer;
        protected WidgetTemplateContainer settingsTemplateContainer;       

        /// <summary>
        /// Raised from the header buttons' click handlers through the protected On* methods, whose
        /// null checks skip an event with no subscribers.
        /// </summary>
        public event EventHandler Close;
        public event EventHandler ChangeSettings;
        public event EventHandler Minimize;
        public event EventHandler TitleClick;

        public Widget()
        {
        }

        /// <summary>
        /// Gets or sets the title of the widget
        /// </summary>
        [
            PersistenceMode(PersistenceMode.Attribute),
            DefaultValue(""),
            Bindable(true),
            Category("Appearance"),
            Description("Gets and sets the title of the widget")
        ]
        public string Title {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// Gets or sets whether to display the close button or not
        /// </summary>
        [
            PersistenceMode(PersistenceMode.Attribute),
            DefaultValue(true),
            Bindable(true),
            Category("Appearance"),
            Description("Gets and sets whether to display a close button or not")
        ]
        public bool ShowCloseButton
        {
            get { return showCloseButton; }
            set { showCloseButton = value; }
        }

        /// <summary>
        /// Gets or sets whether to display the settings button or not
        /// </summary>
        [
            PersistenceMode(PersistenceMode.Attribute),
            DefaultValue(false),
            Bindable(true),
            Category("Appearance"),
            Description("Gets and sets whether to display a settings button or not")
        ]
        public bool ShowSettingsButton 
        {
            get { return showSettingsButton; }
            set { showSettingsButton = value; }
        }

        /// <summary>
        /// Sets or gets the CSS class to be used by the body cell
        /// </summary>
        [
            PersistenceMode(PersistenceMode.Attribute),
            DefaultValue(""),
            Bindable(true),
            Category("Appearance"),
            Description("Gets and sets the Css Class of the body cell in the widget")
        ]
        public string BodyCssClass {
            get { return bodyCssClass; }
            set { bodyCssClass = value; }
        }

        /// <summary>
        /// Sets or gets the CSS class to be used by the settings cell
        /// </summary>
        [
            PersistenceMode(PersistenceMode.Attribute),
            DefaultValue(""),
            Bindable(true),
            Category("Appearance"),
            Description("Gets and sets the Css Class of the settings cell in the widget")
        ]
        public string SettingsCssClass {
            get { return settingsCssClass; }
            set { settingsCssClass = value; }
        }

        /// <summary>
        /// Sets or gets whether this widget is minimized or not
        /// </summary>
        [
            PersistenceMode(PersistenceMode.Attribute),
            DefaultValue(false),
            Bindable(true),
            Category("Appearance"),
            Description("Gets and sets whether this widget is minimized or not")
        ]
        public bool Minimized {
            get {
                // A missing ViewState entry means the value was never set, which reads as false to
                // match DefaultValue(false); a stored value must be a bool or the cast throws.
                if (ViewState[ViewStateKey_Minimized] == null)
                {
                    return false;
                }
                return (bool)ViewState[ViewStateKey_Minimized];
            }
            set {
                ViewState[ViewStateKey_Minimized] = value;
            }
        }

        /// <summary>
        /// Shows whether we are showing the settings or not
        /// </summary>
        [
            PersistenceMode(PersistenceMode.Attribute),
            DefaultValue(false),
            Bindable(true),
            Category("Appearance"),
            Description("Gets and sets whether this widget is displaying its settings rather than its content")
        ]
        public bool ShowSettings
        {
            get
            {
                // Same null-as-false rule as Minimized; RefreshSettings copies this value onto the
                // settings row's visibility.
                if (ViewState[ViewStateKey_ShowSettings] == null)
                {
                    return false;
                }
                return (bool)ViewState[ViewStateKey_ShowSettings];
            }
            set
            {
                ViewState[ViewStateKey_ShowSettings] = value;
            }
        }

        /// <summary>
        /// Gets or sets whether this widget displays a linkbutton in its title bar
        /// </summary>
        [
            PersistenceMode(PersistenceMode.Attribute),
            DefaultValue(false),
            Bindable(true),
            Category("Appearance"),
            Description("Gets and sets whether this widget displays a linkbutton in its title bar")
        ]
        public bool ShowTitleButton
        {
            get { return showTitleButton; }
            set { showTitleButton = value; }
        }

        /// <summary>
        /// Gets the caption to be displayed in the title bar button
        /// </summary>
        [
            PersistenceMode(PersistenceMode.Attribute),
            DefaultValue(""),
            Bindable(true),
            Category("Appearance"),
            Description("Gets and sets the caption to be displayed in the title bar link-button")
        ]
        public string TitleButtonCaption
        {
            get { return titleButtonCaption; }
            // Used only when ShowTitleButton is true, as the text of the link button that follows
            // the title.
            set { titleButtonCaption = value; }
        }
    
        /// <summary>
        /// This is the main body region.  Developers can put controls into this
        /// container at design-time within a <template> tag in the ASPX html
        /// or they can insert new templates at run-time using reflection.
        /// </summary>
        [
            Browsable(false),
            PersistenceMode(PersistenceMode.InnerProperty),
            TemplateContainer(typeof(WidgetTemplateContainer))
        ]
        public ITemplate BodyTemplate {
            get {
                return bodyTemplate;
            }
            set {
                bodyTemplate = value; 
            }
        }

        /// <summary>
        /// This is the settings region.  Developers can put controls into this
        /// container at design-time within a <template> tag in the ASPX html
        /// or they can insert new templates at run-time using reflection.
        /// </summary>
        [
            Browsable(false),
            PersistenceMode(PersistenceMode.InnerProperty),
            TemplateContainer(typeof(WidgetTemplateContainer))
        ]
        public ITemplate SettingsTemplate
        {
            get
            {
                return settingsTemplate;
            }
            set
            {
                settingsTemplate = value;
            }
        }

        public WidgetTemplateContainer Body {
            get {
                // Forces CreateChildControls to run if it has not yet, so the container exists
                // before callers add controls to it; it is still null when BodyTemplate was null
                // at that moment, and a template assigned later is not instantiated because the
                // tree is not rebuilt.
                EnsureChildControls();
                return bodyTemplateContainer;
            }
        }
        public WidgetTemplateContainer Settings
        {
            get
            {
                // Same once-only creation as Body; returns null when no settings template had been
                // set.
                EnsureChildControls();
                return settingsTemplateContainer;
            }
        }        

        //-----------------------------
        // UI Layout
        //-----------------------------

        protected override HtmlTextWriterTag TagKey {
            // Makes the widget's own tag a table, so the rows added in CreateChildControls render
            // directly inside it.
            get {  return HtmlTextWriterTag.Table; }
        }
                
        protected override void OnLoad(EventArgs e) {
            // Load handlers attached to the widget itself run only when it is visible and
            // expanded, and the child tree is built here in that case; otherwise it is built later
            // on first demand, for example through Body or during rendering.
            if (Visible && !Minimized)
            {
                base.OnLoad(e);
                EnsureChildControls();
            }
        }

        /// <summary>
        /// Allows the developer to reload the control
        /// </summary>
        public void Reload()
        {
            if (Visible && !Minimized)
            {
                // Raises the widget's Load handlers a second time so subscribers can refill
                // content; EnsureChildControls does nothing once the tree exists, so the table is
                // not rebuilt.
                base.OnLoad(new EventArgs());
                EnsureChildControls();
            }
        }

        protected override void CreateChildControls() {
            // Templates are instantiated before the table so their containers can be placed into
            // the settings and body cells further down.
            if (settingsTemplate != null)
            {
                settingsTemplateContainer = new WidgetTemplateContainer(this);
                // Container IDs come from the widget's ID plus a suffix; both containers sit
                // inside this naming container, so their client IDs are also prefixed with the
                // widget's.
                settingsTemplateContainer.ID = this.ID + SettingsTemplateContainerSuffix;
                settingsTemplate.InstantiateIn(settingsTemplateContainer);
            }
            if (bodyTemplate != null)
            {
                bodyTemplateContainer = new WidgetTemplateContainer(this);
                bodyTemplateContainer.ID = this.ID + BodyTemplateContainerSuffix;
                bodyTemplate.InstantiateIn(bodyTemplateContainer);
            }

            // The first row holds two header cells: the left one for the minimize button and
            // title, the right one for the settings and close buttons.
            TableRow headerView = new TableRow();
            //Add the header cells and assign styles
            TableHeaderCell leftCell = new TableHeaderCell();
            TableHeaderCell rightCell = new TableHeaderCell();

            headerView.Cells.Add(leftCell);
            headerView.Cells.Add(rightCell);
            this.Controls.Add(headerView);

            // The left cell drops its right border and the right cell its left border, so the two
            // cells join into one header bar.
            leftCell.Wrap = false;
            leftCell.HorizontalAlign = HorizontalAlign.Left;
            leftCell.Style.Add("border-right", "none");

            //Add the minimize and maximize button
            ImageButtonEx minimizeButton = new ImageButtonEx();
            // No image is set here; minimizeButton_Load picks the minimize or maximize images and
            // tooltip from Minimized when the button loads, and the click handler swaps the images
            // after a toggle.
            minimizeButton.CausesValidation = false;
            minimizeButton.Click += new ImageClickEventHandler(this.minimizeButton_Click);
            minimizeButton.Load += new EventHandler(this.minimizeButton_Load);
            minimizeButton.Style.Add("margin-right", "5px");
            headerView.Cells[0].Controls.Add(minimizeButton);
            
            //Check if the title is a linkbutton or not
            if (showTitleButton)
            {
                // With a title button the header shows the title, a " | " separator and then the
                // link button, e.g. "Tasks | Edit".
                headerView.Cells[0].Controls.Add(new LiteralControl(title + " | "));
                LinkButton titleButton = new LinkButton();
                titleButton.CausesValidation = false;
                titleButton.Text = titleButtonCaption;
                titleButton.Click += new EventHandler(this.titleButton_Click);
                headerView.Cells[0].Controls.Add(titleButton);
            }
            else
            {
                headerView.Cells[0].Controls.Add(new LiteralControl(title));
            }            

            //Add the close button
            rightCell.Wrap = false;
            rightCell.Style.Add("border-left", "none");
            rightCell.HorizontalAlign = HorizontalAlign.Right;
            // Settings and close buttons go in the right cell in that order, and the non-breaking
            // space between them is added only when both are shown.
            if (showSettingsButton)
            {
                ImageButtonEx settingsButton = new ImageButtonEx();
                settingsButton.ImageUrl = "Images/WidgetSettings.gif";
                settingsButton.HoverImageUrl = "Images/WidgetSettingsSelected.gif";
                settingsButton.ToolTip = "Change Settings";
                settingsButton.CausesValidation = false;
                settingsButton.Click += new ImageClickEventHandler(this.settingsButton_Click);
                headerView.Cells[1].Controls.Add(settingsButton);
                if (showCloseButton)
                {
                    //Insert a space between them
                    headerView.Cells[1].Controls.Add(new LiteralControl("&nbsp;"));
                }
            }
            if (showCloseButton)
            {
                ImageButtonEx closeButton = new ImageButtonEx();
                closeButton.ImageUrl = "Images/WidgetClose.gif";
                closeButton.HoverImageUrl = "Images/WidgetCloseSelected.gif";
                closeButton.ToolTip = "Close";
                closeButton.CausesValidation = false;
                closeButton.Click += new ImageClickEventHandler(this.closeButton_Click);
                headerView.Cells[1].Controls.Add(closeButton);
            }

            //Add the settings row/cell
            TableRow settingsView = new TableRow();
            // Rows get fixed IDs so RefreshSettings and the minimize handlers can find them with
            // FindControl; the settings row starts hidden and stays so until RefreshSettings sees
            // ShowSettings true.
            settingsView.ID = "trWidgetSettings";
            settingsView.Visible = false;
            TableCell settingsCell = new TableCell();
            settingsCell.ColumnSpan = 2;
            settingsCell.CssClass = settingsCssClass;
            settingsView.Cells.Add(settingsCell);
            this.Controls.Add(settingsView);
            if (settingsTemplateContainer != null)
            {
                settingsCell.Controls.Add(settingsTemplateContainer);
            }

            //Add the body row/cell
            TableRow contentView = new TableRow();
            contentView.ID = "trWidgetContent";
            // The content row's starting visibility follows the ViewState-backed Minimized value,
            // so a widget minimized on an earlier request is built with its body hidden.
            contentView.Visible = !Minimized;
            TableCell bodyCell = new TableCell();
            bodyCell.ColumnSpan = 2;
            bodyCell.CssClass = bodyCssClass;
            contentView.Cells.Add(bodyCell);
            this.Controls.Add(contentView);
            if (bodyTemplateContainer != null)
            {
                bodyCell.Controls.Add(bodyTemplateContainer);
            }
        }
        
        protected override void OnDataBinding(EventArgs e) {
            // Builds the children first so the controls instantiated from the templates exist when
            // the base call binds them.
            EnsureChildControls();
            base.OnDataBinding(e);
        }

        // Events

        protected virtual void OnClose(EventArgs e) {
            if (Close != null)
            {
                Close(this, e);
            }
        }

        /// <summary>
        /// Raises Minimize and then fires the widget's Load handlers again whatever the new state
        /// is, so content is reloaded when the widget is expanded; EnsureChildControls builds the
        /// tree only if it does not exist yet.
        /// </summary>
        protected virtual void OnMinimize(EventArgs e)
        {
            if (Minimize != null)
            {
                Minimize(this, e);
            }
            //Need to reload the widget if we are maximizing it
            base.OnLoad(e);
            EnsureChildControls();
        }

        protected virtual void OnChangeSettings(EventArgs e)
        {
            if (ChangeSettings != null)
            {
                ChangeSettings(this, e);
            }
        }

        /// <summary>
        /// Event handler that is raised when the title has been clicked
        /// </summary>
        protected virtual void OnTitleClick(EventArgs e)
        {
            if (TitleClick != null)
            {
                TitleClick(this, e);
            }
        }
        
        #region Command Buttons
        private void minimizeButton_Click(Object sender, ImageClickEventArgs e)
        {
            // The event is raised first so a Minimize handler can flip Minimized; the button
            // images and the content row then follow whatever value Minimized has afterwards.
            OnMinimize(new EventArgs());
            ImageButtonEx minimizeButton = (ImageButtonEx)sender;
            if (Minimized)
            {
                minimizeButton.ImageUrl = "Images/WidgetMaximize.gif";
                minimizeButton.HoverImageUrl = "Images/WidgetMaximizeSelected.gif";
                // FindControl searches this naming container for the content row built in
                // CreateChildControls.
                this.FindControl("trWidgetContent").Visible = false;
            }
            else
            {
                minimizeButton.ImageUrl = "Images/WidgetMinimize.gif";
                minimizeButton.HoverImageUrl = "Images/WidgetMinimizeSelected.gif";
                this.FindControl("trWidgetContent").Visible = true;
            }
        }
        private void closeButton_Click(Object sender, ImageClickEventArgs e)
        {
            OnClose(new EventArgs());
        }

        public void RefreshSettings()
        {
            // Looks up the settings row by its fixed ID and shows it exactly when ShowSettings is
            // true; if the row is not found nothing changes.
            TableRow settingsView = (TableRow)this.FindControl("trWidgetSettings");
            if (settingsView != null)
            {
                settingsView.Visible = ShowSettings;
            }
        }
        
        private void settingsButton_Click(Object sender, ImageClickEventArgs e)
        {
            // ChangeSettings is raised before the refresh so a handler can set ShowSettings and
            // have the settings row follow it in the same postback.
            OnChangeSettings(new EventArgs());
            RefreshSettings();
        }

        private void titleButton_Click(Object sender, EventArgs e)
        {
            OnTitleClick(new EventArgs());
        }

        private void minimizeButton_Load(Object sender, EventArgs e)
        {
            // Runs when the button loads, setting images, tooltip and content-row visibility from
            // the current Minimized value.
            ImageButtonEx minimizeButton = (ImageButtonEx)sender;
            if (minimizeButton != null)
            {
                //See if we need to maximize or minimize the widget
                if (Minimized)
                {
                    minimizeButton.ToolTip = "Maximize";
                    minimizeButton.ImageUrl = "Images/WidgetMaximize.gif";
                    minimizeButton.HoverImageUrl = "Images/WidgetMaximizeSelected.gif";
                    Control widgetContent = this.FindControl("trWidgetContent");
                    if (widgetContent != null)
                    {
                        widgetContent.Visible = false;
                    }
                }
                else
                {
                    minimizeButton.ToolTip = "Minimize";
                    minimizeButton.ImageUrl = "Images/WidgetMinimize.gif";
                    minimizeButton.HoverImageUrl = "Images/WidgetMinimizeSelected.gif";
                    Control widgetContent = this.FindControl("trWidgetContent");
                    if (widgetContent != null)
                    {
                        widgetContent.Visible = true;
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Simple container control for template instances
    /// </summary>
    public class WidgetTemplateContainer : WebControl, INamingContainer {
		/// <summary>
		/// Back-reference to the owning widget, exposed as Widget so code inside a template can
		/// reach it through its container.
		/// </summary>
		private Widget parent;
		
		public WidgetTemplateContainer(Widget parent)
        {
			this.parent = parent;
		}

		public Widget Widget
        {
			get { return parent; }
		}
	}
}
