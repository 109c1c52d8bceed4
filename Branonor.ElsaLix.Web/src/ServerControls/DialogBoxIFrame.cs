using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
	/// Represents a custom dialog box control that loads an IFRAME rather than an external user control,
	/// this way we avoid session state issues
	/// </summary>
	[ToolboxData("<{0}:DialogBoxIFrame runat=server></{0}:DialogBoxIFrame>")]
    public class DialogBoxIFrame : WebControl, IScriptControl
    {
        /// <summary>
        /// Create the control and assign the tag type
        /// </summary>
        public DialogBoxIFrame()
        {
        }

        /// <summary>
        /// Gets or sets the URL of the Iframe displayed inside the dialog box
        /// </summary>
        [Category("Data"),
        DefaultValue(""),
        Description("Contains the URL of the Iframe that will be displayed inside the dialog box")]
        public string IFrameUrl
        {
            get
            {
                // A value never assigned is not stored in view state and reads back as an empty
                // string, never null.
                object o = this.ViewState["iFrameUrl"];
                if (o != null)
                {
                    return (string)o;
                }
                return String.Empty;
            }
            set
            {
                this.ViewState["iFrameUrl"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the title of the dialog
        /// </summary>
        [
        Browsable(true),
        Description("The title of the dialog box"),
        PersistenceMode(PersistenceMode.Attribute),
        DefaultValue("")
        ]
        public string Title
        {
            get
            {
                object o = this.ViewState["Title"];
                if (o != null)
                {
                    return (string)o;
                }
                return String.Empty;
            }
            set
            {
                this.ViewState["Title"] = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the dialog will display modally
        /// </summary>
        [
        Browsable(true),
        Description("Whether the dialog will display modally"),
        PersistenceMode(PersistenceMode.Attribute),
        DefaultValue(false)
        ]
        public bool Modal
        {
            get
            {
                object o = this.ViewState["Modal"];
                // Unset view state means non-modal, matching the declared default of false.
                return (o != null && (bool)o);
            }
            set
            {
                this.ViewState["Modal"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the server control that we want to use to display
        /// error messages (div, span, etc.)
        /// </summary>
        [Category("Behavior"),
        DefaultValue(""),
        Description("The ID of the server control that we want to use to display error messages (div, span, etc.)")]
        public string ErrorMessageControlId
        {
            get
            {
                object o = this.ViewState["errorMessageControlId"];
                if (o != null)
                {
                    return (string)o;
                }
                return String.Empty;
            }
            set
            {
                this.ViewState["errorMessageControlId"] = value;
            }
        }

        #region IScriptControl Members

        /// <summary>
        /// gets the associated client-side script descriptors
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            // The type name must match the client class registered in DialogBoxIFrame.js, or the
            // script manager cannot create the client component for this ClientID.
            ScriptControlDescriptor descriptor = new ScriptControlDescriptor("Branonor.ElsaLix.Web.ServerControls.DialogBoxIFrame", this.ClientID);
            // The iframe URL, title and error control are sent only when set, so the client sees
            // these properties as absent rather than empty.
            if (!String.IsNullOrEmpty(this.IFrameUrl))
            {
                //Resolve the URL to work with any Iframe location
                string resolvedUrl = this.Page.ResolveClientUrl(this.IFrameUrl);
                descriptor.AddProperty("iFrameUrl", resolvedUrl);
            }
            // Theming is skipped when disabled or when the theme is null or empty, so no
            // "themeFolder" property reaches the client and the script must fall back to its own
            // default.
            if (this.Page.EnableTheming == true && !String.IsNullOrEmpty(this.Page.Theme))
            {
                System.Web.HttpContext context = System.Web.HttpContext.Current;
                // At the site root ApplicationPath is "/", and appending "/App_Themes/" to it
                // would give "//App_Themes/"; this branch keeps a single slash. For a virtual
                // directory such as "/Spira" with theme "Blue" the result is
                // "/Spira/App_Themes/Blue/".
                if (context.Request.ApplicationPath == "/")
                {
                    descriptor.AddProperty("themeFolder", "/App_Themes/" + this.Page.Theme + "/");
                }
                else
                {
                    descriptor.AddProperty("themeFolder", context.Request.ApplicationPath + "/App_Themes/" + this.Page.Theme + "/");
                }
            }
            if (!String.IsNullOrEmpty(this.ErrorMessageControlId))
            {
                //Look up the control on the parent control container
                Control errorMessageControl = this.Parent.FindControl(this.ErrorMessageControlId);
                // An ID that matches nothing in the parent naming container is dropped silently
                // instead of passing an unknown element ID to the script.
                if (errorMessageControl != null)
                {
                    string errorMessageControlId = errorMessageControl.ClientID;
                    descriptor.AddProperty("errorMessageControlId", errorMessageControlId);
                }
            }
            //Other properties
            descriptor.AddProperty("modal", this.Modal);
            if (!String.IsNullOrEmpty(this.Title))
            {
                descriptor.AddProperty("title", this.Title);
            }

            // The descriptor is built lazily, on first enumeration of this iterator, so it reads
            // the property values current at that time.
            yield return descriptor;
        }


        /// <summary>
        /// Gets the script references
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ScriptReference> GetScriptReferences()
        {
            // The resource name must match the embedded resource name of the dialog script
            // exactly, or the generated URL serves nothing.
            yield return new ScriptReference(this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Branonor.ElsaLix.Web.ServerControls.ClientScripts.DialogBoxIFrame.js"));
            // The drag-and-drop script is an embedded resource of the assembly holding
            // ServerControlCommon, so its URL is resolved against that type instead of this one.
            yield return new ScriptReference(this.Page.ClientScript.GetWebResourceUrl(typeof(ServerControlCommon), "Branonor.ElsaLix.Web.ServerControls.ClientScripts.DragDrop.js"));
        }
        #endregion

        /// <summary>
        /// Handles the pre-render stage
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreRender(EventArgs e)
        {
            //Now let the base class handle itself
            base.OnPreRender(e);

            //Register the script
            ScriptManager.GetCurrent(this.Page).RegisterScriptControl(this);
        }

        /// <summary>
        /// Adds extra styles to ensure that the component initially displays as hidden, to avoid
        /// reveals of the unformatted HTML
        /// </summary>
        /// <param name="writer"></param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            //Call the base first
            base.AddAttributesToRender(writer);
            //Add an extra style to set its display to none initially
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
        }

        /// <summary>
        /// Performs the initial rendering
        /// </summary>
        /// <param name="writer"></param>
        protected override void Render(HtmlTextWriter writer)
        {
            //Now let the base class handle itself
            base.Render(writer);

            //Write out the script initialization block
            ScriptManager.GetCurrent(this.Page).RegisterScriptDescriptors(this);
        }

        /// <summary>
        /// Assign the default tag type for a div
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                // The control renders as a div, which the client script shows and hides as the
                // dialog container.
                return HtmlTextWriterTag.Div;
            }
        }
    }
}
