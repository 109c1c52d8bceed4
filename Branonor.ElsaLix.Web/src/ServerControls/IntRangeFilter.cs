using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// Represents a server control that allows for the selection of an integer range, used in searches
    /// </summary>
    [DefaultProperty("Value"), ValidationProperty("Value"),
    ToolboxData("<{0}:IntRangeFilter runat=server></{0}:IntRangeFilter>")]
    public class IntRangeFilter : WebControl, IScriptControl, IPostBackDataHandler
    {
        /// <summary>
        /// Map of client event names to handler names, kept outside view state. It must be set on
        /// each request before Render, and null means no events are attached.
        /// </summary>
        protected Dictionary<string, string> handlers = null;
        /// <summary>
        /// Starts true for every request and becomes false only when posted text cannot be parsed
        /// as a range.
        /// </summary>
        protected bool isValid = true;

        #region Properties

        /// <summary>
        /// Lets you store a JSON serialized set of meta-data for the control
        /// </summary>
        /// <remarks>
        ///     This property is usually used for custom field drop-downs to decorate and initialize the control
        /// </remarks>
        [Bindable(true), Category("Misc"),
        Description("Contains meta-data about the field that can be used in dynamic controls"),
        PersistenceMode(PersistenceMode.Attribute),
        DefaultValue("")]
        public string MetaData
        {
            get
            {
                // When no meta-data has been set, this returns an empty string rather than null.
                if (ViewState["MetaData"] == null)
                {
                    return "";
                }
                else
                {
                    return (string)ViewState["MetaData"];
                }
            }
            set
            {
                ViewState["MetaData"] = value;
            }
        }

        #endregion

        /// <summary>
        /// Lets you get/set the value of the range
        /// </summary>
        [Bindable(true), Category("Data"),
        DefaultValue((string)null),
        Localizable(true)]
        public IntRange Value
        {
            get
            {
                // Null when no range is set or the box was posted empty. The range is stored in
                // view state so it persists across postbacks.
                return (IntRange) ViewState["Value"];
            }
            set
            {
                ViewState["Value"] = value;
            }
        }

        /// <summary>
        /// Returns false if the user entered invalid values
        /// </summary>
        [Category("Data"), DefaultValue(true)]
        public bool IsValid
        {
            get
            {
                return isValid;
            }
        }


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
        /// Ensures javascript is registered
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreRender(EventArgs e)
        {
            ScriptManager manager = ScriptManager.GetCurrent(Page);

            if (manager == null)
            {
                // This check runs even for a disabled control, because it precedes the Enabled
                // test.
                throw new System.InvalidOperationException("ScriptManager required on the page.");
            }

            if (Enabled)
            {
                // Descriptors are registered in Render under the same Enabled condition.
                // ScriptManager refuses descriptors for a control that was not registered here, so
                // the two tests must match.
                manager.RegisterScriptControl(this);
            }

            base.OnPreRender(e);
        }

        /// <summary>
        /// Renders any attributes that need to go on the control
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            // Applied after the base attributes, so the div floats left on top of any existing
            // style.
            writer.AddStyleAttribute("float", "left");
        }

        /// <summary>
        /// Renders the script descriptors
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            if (Enabled)
            {
                ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
            }
        }

        /// <summary>
        /// Renders any contents between the tags.  This is only used when the control has been disabled.
        /// </summary>
        /// <param name="output">The output stream</param>
        protected override void RenderContents(HtmlTextWriter output)
        {
            //This is if the range is disabled on the client
            if (!Enabled && Value != null)
            {
                // Without client script the control cannot show an editor, so a disabled control
                // displays the range as text.
                output.Write(Value.ToString());
            }
        }

        #region IPostBackDataHandler Members

        /// <summary>
        /// Raised whenever the client-control is updated
        /// </summary>
        public event EventHandler RangeChanged;

        /// <summary>
        /// Raises the range changed event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnRangeChanged(EventArgs e)
        {
            if (RangeChanged != null)
            {
                RangeChanged(this, e);
            }
        }

        #endregion


        #region IScriptControl Members

        /// <summary>
        /// Returns descriptor information about the client control
        /// </summary>
        /// <returns>Returns the client-control type and the property values</returns>
        public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            // This uses the same client type and script as the effort range filter. The integer
            // range is handed to the client as its ToString text.
            const string CONTROL_NAME = "Branonor.ElsaLix.Web.ServerControls.NumberRangeFilter";
            // The client control receives UniqueID as its name, and that is the key under which
            // LoadPostData finds the posted text.
            ScriptControlDescriptor descriptor = new ScriptControlDescriptor(CONTROL_NAME, ClientID);

            //Now add the properties

            //The value
            if (Value != null)
            {
                descriptor.AddProperty("value", Value.ToString());
            }
            //The unique name
            descriptor.AddProperty("name", UniqueID);

            //Add handlers
            if (handlers != null)
            {
                foreach (string key in handlers.Keys)
                {
                    // Each entry attaches the named client handler to the client event given by
                    // its key.
                    descriptor.AddEvent(key, handlers[key]);
                }
            }

            yield return descriptor;
        }

        /// <summary>
        /// Specifies the script files that this control has dependent upon
        /// </summary>
        /// <returns>List of script references</returns>
        public IEnumerable<ScriptReference> GetScriptReferences()
        {
            //Point to the client script

            yield return new ScriptReference(Page.ClientScript.GetWebResourceUrl(typeof(ServerControlCommon), "Branonor.ElsaLix.Web.ServerControls.ClientScripts.NumberRangeFilter.js"));
        }

        #endregion

        #region IPostBackDataHandler Members

        /// <summary>
        /// Retrieves the data posted from the client
        /// </summary>
        /// <param name="postDataKey"></param>
        /// <param name="postColl"></param>
        /// <returns></returns>
        public bool LoadPostData(string postDataKey, NameValueCollection postColl)
        {
            // With no current range, posting an empty string equals the old text and is not
            // treated as a change.
            string oldValue = "";
            if (Value != null)
            {
                oldValue = Value.ToString();
            }

            //First make sure we have a value to look up
            if (postColl != null && !string.IsNullOrEmpty(postDataKey) && postColl[postDataKey] != null)
            {
                string newValue = postColl[postDataKey];
                // The values are compared as text, so IntRange.ToString must produce exactly what
                // the client posts back, or every postback registers as a change.
                if (oldValue != newValue)
                {
                    if (newValue == "")
                    {
                        // A range was set and the field was cleared, so Value becomes null and
                        // RangeChanged is raised.
                        Value = null;
                        return true;
                    }
                    else
                    {
                        try
                        {
                            IntRange range;
                            if (IntRange.TryParse(newValue, out range))
                            {
                                Value = range;
                                // Returning true makes the page call RaisePostDataChangedEvent
                                // later in the request.
                                return true;
                            }
                            else
                            {
                                // Bad input keeps the previous Value and returns false, so no
                                // event fires and only IsValid reports the failure.
                                isValid = false;
                            }
                        }
                        catch(InvalidOperationException)
                        {
                            // An InvalidOperationException thrown during parsing counts as invalid
                            // input.
                            isValid = false;
                        }
                    }
                }
            }

            //By default return false, meaning a change did not occur
            return false;
        }


        /// <summary>
        /// Raises the event indicating that the value of the range has changed
        /// </summary>
        public void RaisePostDataChangedEvent()
        {
            // Reached only when LoadPostData returned true for this control.
            OnRangeChanged(EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// Sets additional client-side event handlers from the handlers attribute
        /// </summary>
        /// <param name="handlers"></param>
        /// <remarks>
        /// We use this weird custom process, because if we just attempt to set the client-side
        /// events from the EnableViewState property (declared in the ASPX), ASP.NET tries to 
        /// parse it into a strongly-typed EventHandler, which fails because it's a string.
        /// </remarks>
        public void SetClientEventHandlers(Dictionary<string, string> handlers)
        {
            // Overwrites any previously set map instead of adding to it.
            this.handlers = handlers;
        }
    }
}
