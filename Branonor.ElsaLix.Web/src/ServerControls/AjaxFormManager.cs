using System.Collections.Generic;
using System.ComponentModel;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// Describes the form of one artifact that the page's script loads and saves through the web
    /// services: the project, the artifact's primary key, and which control shows which data
    /// field (ControlReferences). It renders a DIV carrying these as data- attributes (JSON for
    /// the lists).
    /// </summary>
    [ToolboxData("<{0}:AjaxFormManager runat=server></{0}:AjaxFormManager>")]
    public class AjaxFormManager : WebControl
    {
        /// <summary>
        /// Map of client-side event names to handler names. It is a plain field outside view state,
        /// so it has to be supplied again on every request before rendering.
        /// </summary>
        protected Dictionary<string, string> handlers = null;

        /// <summary>
        /// The controls of the form, kept in view state
        /// </summary>
        protected List<AjaxFormControl> controlReferences = null;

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
        /// The project of the artifact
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
        /// The primary key of the artifact; null for a new artifact
        /// </summary>
        [Bindable(true), Category("Data"), DefaultValue(null)]
        public int? PrimaryKey
        {
            get
            {
                return (int?)ViewState["PrimaryKey"];
            }
            set
            {
                ViewState["PrimaryKey"] = value;
            }
        }

        /// <summary>
        /// The controls of the form and the data fields they show
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<AjaxFormControl> ControlReferences
        {
            get
            {
                if (this.controlReferences == null)
                {
                    this.controlReferences = new List<AjaxFormControl>();
                }
                return this.controlReferences;
            }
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
        /// Saves the control references with the view state
        /// </summary>
        /// <returns>The state</returns>
        protected override object SaveViewState()
        {
            object baseState = base.SaveViewState();
            if (this.controlReferences == null || this.controlReferences.Count == 0)
            {
                return baseState;
            }
            List<string[]> references = new List<string[]>();
            foreach (AjaxFormControl control in this.controlReferences)
            {
                references.Add(new string[] { control.ControlId, control.DataField, control.PropertyName, ((int)control.Direction).ToString() });
            }
            return new Pair(baseState, references);
        }

        /// <summary>
        /// Loads the control references from the view state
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
            List<string[]> references = pair.Second as List<string[]>;
            if (references != null)
            {
                ControlReferences.Clear();
                foreach (string[] reference in references)
                {
                    AjaxFormControl control = new AjaxFormControl();
                    control.ControlId = reference[0];
                    control.DataField = reference[1];
                    control.PropertyName = reference[2];
                    control.Direction = (AjaxFormControl.FormControlDirection)int.Parse(reference[3]);
                    ControlReferences.Add(control);
                }
            }
        }

        /// <summary>
        /// Renders the form description as data- attributes. Each control is given by its client
        /// id, found from its id in the naming container of the form manager.
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            writer.AddAttribute("data-project-id", ProjectId.ToString());
            if (PrimaryKey.HasValue)
            {
                writer.AddAttribute("data-primary-key", PrimaryKey.Value.ToString());
            }
            List<Dictionary<string, string>> references = new List<Dictionary<string, string>>();
            foreach (AjaxFormControl control in ControlReferences)
            {
                Dictionary<string, string> reference = new Dictionary<string, string>();
                string clientId = control.ControlId;
                if (!string.IsNullOrEmpty(control.ControlId) && NamingContainer != null)
                {
                    Control found = NamingContainer.FindControl(control.ControlId);
                    if (found != null)
                    {
                        clientId = found.ClientID;
                    }
                }
                reference.Add("controlId", clientId);
                reference.Add("dataField", control.DataField);
                reference.Add("propertyName", control.PropertyName);
                reference.Add("direction", control.Direction.ToString());
                references.Add(reference);
            }
            writer.AddAttribute("data-controls", serializer.Serialize(references));
            if (this.handlers != null)
            {
                writer.AddAttribute("data-handlers", serializer.Serialize(this.handlers));
            }
        }
    }

    /// <summary>
    /// One control of an Ajax form: the control, the data field it shows, the property of the
    /// field's value it uses (e.g. "textValue" or "intValue") and whether the value is read into
    /// the control, written back from it, or both
    /// </summary>
    public class AjaxFormControl
    {
        /// <summary>
        /// Which way a value goes between the data and the control
        /// </summary>
        public enum FormControlDirection
        {
            /// <summary>
            /// InOut is 0 and so is the default: the value is shown and saved.
            /// </summary>
            InOut = 0,
            In = 1,
            Out = 2
        }

        /// <summary>
        /// The id of the control
        /// </summary>
        public string ControlId
        {
            get;
            set;
        }

        /// <summary>
        /// The data field the control shows
        /// </summary>
        public string DataField
        {
            get;
            set;
        }

        /// <summary>
        /// The property of the field's value that the control uses (e.g. "textValue")
        /// </summary>
        public string PropertyName
        {
            get;
            set;
        }

        /// <summary>
        /// Which way the value goes
        /// </summary>
        public FormControlDirection Direction
        {
            get;
            set;
        }
    }
}
