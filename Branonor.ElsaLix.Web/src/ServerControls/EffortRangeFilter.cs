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
    /// Represents a server control that allows for the selection of an effort range, used in searches
    /// </summary>
    [DefaultProperty("Value"), ValidationProperty("Value"),
    ToolboxData("<{0}:EffortRangeFilter runat=server></{0}:EffortRangeFilter>")]
    public class EffortRangeFilter : WebControl, IScriptControl, IPostBackDataHandler
    {
        /// <summary>
        /// Map of client-side event names to handler names. It is a plain field outside view state,
        /// so it has to be supplied again on every request before rendering. When it is null, no
        /// client events are added.
        /// </summary>
        protected Dictionary<string, string> handlers = null;
        /// <summary>
        /// Cleared only when posted text fails to parse. As a plain field it starts true on each
        /// request and does not carry over between postbacks.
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
        public EffortRange Value
        {
            get
            {
                // Null until a range is set, or after the box was posted empty. The range is kept
                // in view state so it survives postbacks.
                return (EffortRange) ViewState["Value"];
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
                // This check comes before the Enabled test, so a disabled control still needs a
                // ScriptManager on the page.
                throw new System.InvalidOperationException("ScriptManager required on the page.");
            }

            if (Enabled)
            {
                // ScriptManager rejects descriptors for a control that was not registered during
                // PreRender. This Enabled test and the one in Render must therefore stay in step.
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
            // Added after the base attributes, so the div floats left in addition to any style
            // already set on the control.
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
                // A disabled control gets no client script, so the range is written out as plain
                // text instead.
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
            // The client type and script are the shared number range ones, so the effort range
            // reaches the client only as its ToString text.
            const string CONTROL_NAME = "Branonor.ElsaLix.Web.ServerControls.NumberRangeFilter";
            // The client control is given UniqueID as its name, which is the key LoadPostData
            // reads the posted text back from.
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
                    // Each key is a client event name, and its value is the handler wired to it.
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
            // With no current value the old text is empty, so an empty post counts as no change.
            string oldValue = "";
            if (Value != null)
            {
                oldValue = Value.ToString();
            }

            //First make sure we have a value to look up
            if (postColl != null && !string.IsNullOrEmpty(postDataKey) && postColl[postDataKey] != null)
            {
                string newValue = postColl[postDataKey];
                // The comparison is on text, so ToString must match the format the client posts,
                // or every postback is treated as a change.
                if (oldValue != newValue)
                {
                    if (newValue == "")
                    {
                        // A range was set and the box came back empty, so Value becomes null and
                        // the change event fires.
                        Value = null;
                        return true;
                    }
                    else
                    {
                        try
                        {
                            EffortRange range;
                            if (EffortRange.TryParse(newValue, out range))
                            {
                                Value = range;
                                // Returning true makes the page call RaisePostDataChangedEvent
                                // later in the same request.
                                return true;
                            }
                            else
                            {
                                // Unparseable text leaves the previous Value in place and returns
                                // false, so no change event is raised. Callers must check IsValid
                                // to notice the failure.
                                isValid = false;
                            }
                        }
                        catch(InvalidOperationException)
                        {
                            // An InvalidOperationException from parsing is handled exactly like a
                            // failed parse.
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
            // Called by the page only when LoadPostData returned true in this request.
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
            // Replaces any earlier map rather than merging with it.
            this.handlers = handlers;
        }
    }
}
