using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.ServerControls.Authorization;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// The application's text box, which can carry meta-data about the field it edits
    /// </summary>
    [ToolboxData("<{0}:TextBoxEx runat=server></{0}:TextBoxEx>")]
    public class TextBoxEx : TextBox, IAuthorizedControl
    {
        /// <summary>
        /// Together with Authorized_Permission, the permission a user needs for the control to
        /// show (IAuthorizedControl); None when the control needs none
        /// </summary>
        [Bindable(true), Category("Security"), DefaultValue(Artifact.ArtifactTypeEnum.None)]
        public Artifact.ArtifactTypeEnum Authorized_ArtifactType
        {
            get
            {
                if (ViewState["Authorized_ArtifactType"] == null)
                {
                    return Artifact.ArtifactTypeEnum.None;
                }
                return (Artifact.ArtifactTypeEnum)ViewState["Authorized_ArtifactType"];
            }
            set
            {
                ViewState["Authorized_ArtifactType"] = value;
            }
        }

        /// <summary>
        /// The permission on Authorized_ArtifactType a user needs for the control to show
        /// (IAuthorizedControl)
        /// </summary>
        [Bindable(true), Category("Security"), DefaultValue(Project.PermissionEnum.None)]
        public Project.PermissionEnum Authorized_Permission
        {
            get
            {
                if (ViewState["Authorized_Permission"] == null)
                {
                    return Project.PermissionEnum.None;
                }
                return (Project.PermissionEnum)ViewState["Authorized_Permission"];
            }
            set
            {
                ViewState["Authorized_Permission"] = value;
            }
        }

        /// <summary>
        /// Lets you store a set of meta-data for the control
        /// </summary>
        /// <remarks>
        ///     Used by filter boxes (the name of the filter) and custom property fields ("key=value;" options)
        /// </remarks>
        [Bindable(true), Category("Misc"),
        Description("Contains meta-data about the field that can be used in dynamic controls"),
        PersistenceMode(PersistenceMode.Attribute),
        DefaultValue("")]
        public string MetaData
        {
            get
            {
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

        /// <summary>
        /// Whether the box edits rich text (HTML). A rich text box is a multi-line box with the
        /// RichText css class added.
        /// </summary>
        [Bindable(true), Category("Behavior"), DefaultValue(false)]
        public bool RichText
        {
            get
            {
                if (ViewState["RichText"] == null)
                {
                    return false;
                }
                return (bool)ViewState["RichText"];
            }
            set
            {
                ViewState["RichText"] = value;
            }
        }

        /// <summary>
        /// Makes a rich text box multi-line
        /// </summary>
        /// <param name="e">The arguments</param>
        protected override void OnPreRender(System.EventArgs e)
        {
            if (RichText)
            {
                TextMode = TextBoxMode.MultiLine;
            }
            base.OnPreRender(e);
        }

        /// <summary>
        /// Marks a rich text box with the RichText css class
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (RichText)
            {
                string cssClass = CssClass;
                CssClass = string.IsNullOrEmpty(cssClass) ? "RichText" : cssClass + " RichText";
                base.AddAttributesToRender(writer);
                CssClass = cssClass;
            }
            else
            {
                base.AddAttributesToRender(writer);
            }
        }
    }
}
