using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// A row of tabs (its TabPage children), each showing one panel of the page. The selected
    /// tab's panel is shown and the other tabs' panels are hidden; clicking a tab posts back and
    /// selects it. SelectedTab, the client id of the selected panel, is kept in view state.
    /// </summary>
    [ToolboxData("<{0}:TabControl runat=server></{0}:TabControl>"), ParseChildren(false), PersistChildren(true)]
    public class TabControl : WebControl, IPostBackEventHandler
    {
        /// <summary>
        /// The UL tag is used.
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                return HtmlTextWriterTag.Ul;
            }
        }

        /// <summary>
        /// The client id of the selected tab's panel; the first tab is selected when empty
        /// </summary>
        [Bindable(true), Category("Behavior"), DefaultValue("")]
        public string SelectedTab
        {
            get
            {
                if (ViewState["SelectedTab"] == null)
                {
                    return "";
                }
                return (string)ViewState["SelectedTab"];
            }
            set
            {
                ViewState["SelectedTab"] = value;
            }
        }

        /// <summary>
        /// Finds a tab of this control by its id
        /// </summary>
        /// <param name="id">The id of the tab</param>
        /// <returns>The tab, or null when it has no tab of that id</returns>
        public TabPage GetTabById(string id)
        {
            foreach (Control control in Controls)
            {
                TabPage tabPage = control as TabPage;
                if (tabPage != null && tabPage.ID == id)
                {
                    return tabPage;
                }
            }
            return null;
        }

        /// <summary>
        /// The panel a tab shows, found in the naming container of the tab control
        /// </summary>
        /// <param name="tabPage">The tab</param>
        /// <returns>The panel, or null</returns>
        protected Control FindTabPanel(TabPage tabPage)
        {
            if (string.IsNullOrEmpty(tabPage.TabPageControlId) || NamingContainer == null)
            {
                return null;
            }
            return NamingContainer.FindControl(tabPage.TabPageControlId);
        }

        /// <summary>
        /// The client id of the panel that is shown: the selected one, or the first tab's
        /// </summary>
        protected string DisplayedTab
        {
            get
            {
                string firstTab = "";
                foreach (Control control in Controls)
                {
                    TabPage tabPage = control as TabPage;
                    if (tabPage != null && tabPage.Visible)
                    {
                        Control panel = FindTabPanel(tabPage);
                        if (panel != null)
                        {
                            if (panel.ClientID == SelectedTab)
                            {
                                return SelectedTab;
                            }
                            if (firstTab == "")
                            {
                                firstTab = panel.ClientID;
                            }
                        }
                    }
                }
                return firstTab;
            }
        }

        /// <summary>
        /// Selects the clicked tab
        /// </summary>
        /// <param name="eventArgument">The client id of the tab's panel</param>
        public void RaisePostBackEvent(string eventArgument)
        {
            if (!string.IsNullOrEmpty(eventArgument))
            {
                SelectedTab = eventArgument;
            }
        }

        /// <summary>
        /// Shows the displayed tab's panel and hides the others
        /// </summary>
        /// <param name="e">The arguments</param>
        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            string displayedTab = DisplayedTab;
            foreach (Control control in Controls)
            {
                TabPage tabPage = control as TabPage;
                if (tabPage != null)
                {
                    WebControl panel = FindTabPanel(tabPage) as WebControl;
                    if (panel != null)
                    {
                        if (panel.ClientID == displayedTab)
                        {
                            panel.Style.Remove(HtmlTextWriterStyle.Display);
                        }
                        else
                        {
                            panel.Style[HtmlTextWriterStyle.Display] = "none";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the TabControl css class
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            string cssClass = CssClass;
            CssClass = string.IsNullOrEmpty(cssClass) ? "TabControl" : "TabControl " + cssClass;
            base.AddAttributesToRender(writer);
            CssClass = cssClass;
        }

        /// <summary>
        /// Renders a list item with a link for each visible tab
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            string displayedTab = DisplayedTab;
            foreach (Control control in Controls)
            {
                TabPage tabPage = control as TabPage;
                if (tabPage == null || !tabPage.Visible)
                {
                    continue;
                }
                Control panel = FindTabPanel(tabPage);
                string panelClientId = (panel != null) ? panel.ClientID : "";
                string cssClass = "TabPage";
                if (panelClientId != "" && panelClientId == displayedTab)
                {
                    cssClass += " Selected";
                }
                if (tabPage.HasData)
                {
                    cssClass += " HasData";
                }
                writer.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);
                if (!string.IsNullOrEmpty(tabPage.ID))
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Id, tabPage.ClientID);
                }
                writer.RenderBeginTag(HtmlTextWriterTag.Li);
                if (panelClientId != "" && Page != null)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Href, Page.ClientScript.GetPostBackClientHyperlink(this, panelClientId, true));
                }
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.WriteEncodedText(tabPage.Caption);
                writer.RenderEndTag();
                writer.RenderEndTag();
            }
        }
    }

    /// <summary>
    /// One tab of a TabControl: its caption and the id of the panel it shows. A tab whose panel
    /// holds data (HasData) is marked with the HasData css class. The tab control renders it.
    /// </summary>
    [ToolboxData("<{0}:TabPage runat=server></{0}:TabPage>")]
    public class TabPage : WebControl
    {
        /// <summary>
        /// The caption of the tab
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
        public string Caption
        {
            get
            {
                if (ViewState["Caption"] == null)
                {
                    return "";
                }
                return (string)ViewState["Caption"];
            }
            set
            {
                ViewState["Caption"] = value;
            }
        }

        /// <summary>
        /// The id of the panel the tab shows (in the naming container of the tab control)
        /// </summary>
        [Bindable(true), Category("Behavior"), DefaultValue(""), IDReferenceProperty]
        public string TabPageControlId
        {
            get
            {
                if (ViewState["TabPageControlId"] == null)
                {
                    return "";
                }
                return (string)ViewState["TabPageControlId"];
            }
            set
            {
                ViewState["TabPageControlId"] = value;
            }
        }

        /// <summary>
        /// Whether the tab's panel holds data
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(false)]
        public bool HasData
        {
            get
            {
                if (ViewState["HasData"] == null)
                {
                    return false;
                }
                return (bool)ViewState["HasData"];
            }
            set
            {
                ViewState["HasData"] = value;
            }
        }

        /// <summary>
        /// The tab control renders the tab
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void Render(HtmlTextWriter writer)
        {
        }
    }
}
