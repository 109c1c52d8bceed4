using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.ServerControls.Authorization;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// The application's label. A label of a required field is marked as such.
    /// </summary>
    [ToolboxData("<{0}:LabelEx runat=server></{0}:LabelEx>")]
    public class LabelEx : Label, IAuthorizedControl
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
        /// Whether the field this label names must be filled in. A required label gets the
        /// Required css class and a trailing asterisk.
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(false)]
        public bool Required
        {
            get
            {
                if (ViewState["Required"] == null)
                {
                    return false;
                }
                return (bool)ViewState["Required"];
            }
            set
            {
                ViewState["Required"] = value;
            }
        }

        /// <summary>
        /// Adds the Required css class to a required label
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            if (Required)
            {
                string cssClass = CssClass;
                CssClass = string.IsNullOrEmpty(cssClass) ? "Required" : cssClass + " Required";
                base.AddAttributesToRender(writer);
                CssClass = cssClass;
            }
            else
            {
                base.AddAttributesToRender(writer);
            }
        }

        /// <summary>
        /// Renders the text, followed by an asterisk for a required field
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            base.RenderContents(writer);
            if (Required)
            {
                writer.Write("<span class=\"RequiredMark\">*</span>");
            }
        }
    }
}
