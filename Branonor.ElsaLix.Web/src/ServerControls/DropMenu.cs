using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// A button with an optional menu of entries (Items). Clicking the button or an entry posts
    /// the page back and raises Click, whose SelectedName is the entry's value (an empty string
    /// for the button itself). Being a button control, it can be the form's default button.
    /// </summary>
    [DefaultEvent("Click"), ParseChildren(true, "Items"), PersistChildren(false),
    ToolboxData("<{0}:DropMenu runat=server></{0}:DropMenu>")]
    public class DropMenu : WebControl, IButtonControl, IPostBackEventHandler
    {
        private ListItemCollection items;

        /// <summary>
        /// Raised when the button or one of its entries is clicked
        /// </summary>
        public event DropMenuEventHandler Click;

        /// <summary>
        /// Raised after Click, with the CommandName and CommandArgument
        /// </summary>
        public event CommandEventHandler Command;

        /// <summary>
        /// Handlers attached through IButtonControl
        /// </summary>
        private EventHandler buttonClick;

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

        #region Properties

        /// <summary>
        /// The caption of the button
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
        public string Text
        {
            get
            {
                if (ViewState["Text"] == null)
                {
                    return "";
                }
                return (string)ViewState["Text"];
            }
            set
            {
                ViewState["Text"] = value;
            }
        }

        /// <summary>
        /// The entries of the menu: the text is shown and the value is the SelectedName of the
        /// Click event. Kept in view state.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerDefaultProperty), MergableProperty(false)]
        public ListItemCollection Items
        {
            get
            {
                if (this.items == null)
                {
                    this.items = new ListItemCollection();
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)this.items).TrackViewState();
                    }
                }
                return this.items;
            }
        }

        /// <summary>
        /// Whether a click validates the page first
        /// </summary>
        [Category("Behavior"), DefaultValue(true)]
        public bool CausesValidation
        {
            get
            {
                if (ViewState["CausesValidation"] == null)
                {
                    return true;
                }
                return (bool)ViewState["CausesValidation"];
            }
            set
            {
                ViewState["CausesValidation"] = value;
            }
        }

        /// <summary>
        /// The validation group validated by a click
        /// </summary>
        [Category("Behavior"), DefaultValue("")]
        public string ValidationGroup
        {
            get
            {
                if (ViewState["ValidationGroup"] == null)
                {
                    return "";
                }
                return (string)ViewState["ValidationGroup"];
            }
            set
            {
                ViewState["ValidationGroup"] = value;
            }
        }

        /// <summary>
        /// The command name passed to the Command event
        /// </summary>
        [Category("Behavior"), DefaultValue("")]
        public string CommandName
        {
            get
            {
                if (ViewState["CommandName"] == null)
                {
                    return "";
                }
                return (string)ViewState["CommandName"];
            }
            set
            {
                ViewState["CommandName"] = value;
            }
        }

        /// <summary>
        /// The command argument passed to the Command event
        /// </summary>
        [Category("Behavior"), DefaultValue("")]
        public string CommandArgument
        {
            get
            {
                if (ViewState["CommandArgument"] == null)
                {
                    return "";
                }
                return (string)ViewState["CommandArgument"];
            }
            set
            {
                ViewState["CommandArgument"] = value;
            }
        }

        /// <summary>
        /// The page the click posts to; the current page when empty
        /// </summary>
        [Category("Behavior"), DefaultValue(""), UrlProperty]
        public string PostBackUrl
        {
            get
            {
                if (ViewState["PostBackUrl"] == null)
                {
                    return "";
                }
                return (string)ViewState["PostBackUrl"];
            }
            set
            {
                ViewState["PostBackUrl"] = value;
            }
        }

        #endregion

        #region IButtonControl Members

        /// <summary>
        /// Click handlers that take plain event arguments
        /// </summary>
        event EventHandler IButtonControl.Click
        {
            add
            {
                this.buttonClick += value;
            }
            remove
            {
                this.buttonClick -= value;
            }
        }

        #endregion

        #region View State

        /// <summary>
        /// Tracks the entries' view state
        /// </summary>
        protected override void TrackViewState()
        {
            base.TrackViewState();
            if (this.items != null)
            {
                ((IStateManager)this.items).TrackViewState();
            }
        }

        /// <summary>
        /// Saves the control's and the entries' view state
        /// </summary>
        /// <returns>The state</returns>
        protected override object SaveViewState()
        {
            object baseState = base.SaveViewState();
            object itemsState = (this.items != null) ? ((IStateManager)this.items).SaveViewState() : null;
            if (baseState == null && itemsState == null)
            {
                return null;
            }
            return new Pair(baseState, itemsState);
        }

        /// <summary>
        /// Loads the control's and the entries' view state
        /// </summary>
        /// <param name="savedState">The state</param>
        protected override void LoadViewState(object savedState)
        {
            Pair pair = savedState as Pair;
            if (pair == null)
            {
                base.LoadViewState(savedState);
                return;
            }
            base.LoadViewState(pair.First);
            if (pair.Second != null)
            {
                ((IStateManager)Items).LoadViewState(pair.Second);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raises the Click event
        /// </summary>
        /// <param name="e">The arguments</param>
        protected virtual void OnClick(DropMenuEventArgs e)
        {
            if (Click != null)
            {
                Click(this, e);
            }
            if (this.buttonClick != null)
            {
                this.buttonClick(this, e);
            }
        }

        /// <summary>
        /// Raises the Command event and bubbles it to the parent controls
        /// </summary>
        /// <param name="e">The arguments</param>
        protected virtual void OnCommand(CommandEventArgs e)
        {
            if (Command != null)
            {
                Command(this, e);
            }
            RaiseBubbleEvent(this, e);
        }

        /// <summary>
        /// Handles the postback of a click; the argument (or, for a form submit, the posted value
        /// of the button) is the name of the clicked entry
        /// </summary>
        /// <param name="eventArgument">The postback argument</param>
        public void RaisePostBackEvent(string eventArgument)
        {
            string selectedName = eventArgument;
            if (selectedName == null && Page != null)
            {
                selectedName = Page.Request.Form[UniqueID];
            }
            if (selectedName == null)
            {
                selectedName = "";
            }
            if (CausesValidation && Page != null)
            {
                Page.Validate(ValidationGroup);
            }
            OnClick(new DropMenuEventArgs(selectedName));
            OnCommand(new CommandEventArgs(CommandName, CommandArgument));
        }

        #endregion

        #region Rendering

        /// <summary>
        /// Renders the attributes of the surrounding DIV with the DropMenu css class. The client id
        /// goes to the button itself, which the form's default button script clicks.
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_Menu");
            string cssClass = CssClass;
            CssClass = string.IsNullOrEmpty(cssClass) ? "DropMenu" : "DropMenu " + cssClass;
            ControlStyle.AddAttributesToRender(writer, this);
            CssClass = cssClass;
            if (!string.IsNullOrEmpty(ToolTip))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Title, ToolTip);
            }
            Attributes.AddAttributes(writer);
        }

        /// <summary>
        /// Renders the button and the menu entries as submit buttons named after the control
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            RenderButton(writer, "", Text, "DropMenu-Button");
            if (Items.Count > 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "DropMenu-Items");
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                foreach (ListItem item in Items)
                {
                    RenderButton(writer, item.Value, item.Text, "DropMenu-Item");
                }
                writer.RenderEndTag();
            }
        }

        /// <summary>
        /// Renders one submit button
        /// </summary>
        /// <param name="writer">The output writer</param>
        /// <param name="value">The name of the entry</param>
        /// <param name="text">The caption</param>
        /// <param name="cssClass">The css class</param>
        protected void RenderButton(HtmlTextWriter writer, string value, string text, string cssClass)
        {
            if (Page != null)
            {
                Page.ClientScript.RegisterForEventValidation(UniqueID, value);
            }
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "submit");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, value);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);
            if (!IsEnabled)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
            }
            if (!string.IsNullOrEmpty(PostBackUrl))
            {
                writer.AddAttribute("formaction", ResolveClientUrl(PostBackUrl));
            }
            if (!CausesValidation)
            {
                writer.AddAttribute("formnovalidate", "formnovalidate");
            }
            writer.RenderBeginTag(HtmlTextWriterTag.Button);
            writer.WriteEncodedText(text);
            writer.RenderEndTag();
        }

        #endregion
    }
}
