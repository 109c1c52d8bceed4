using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.ServerControls.Authorization;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// The application's image button: it shows HoverImageUrl while the mouse is over it, and
    /// SelectedImageUrl instead of ImageUrl while it is Selected (e.g. the active sort arrow)
    /// </summary>
    [ToolboxData("<{0}:ImageButtonEx runat=server></{0}:ImageButtonEx>")]
    public class ImageButtonEx : ImageButton, IAuthorizedControl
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
        /// The image shown while the mouse is over the button; none when empty
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(""), UrlProperty]
        public string HoverImageUrl
        {
            get
            {
                if (ViewState["HoverImageUrl"] == null)
                {
                    return "";
                }
                return (string)ViewState["HoverImageUrl"];
            }
            set
            {
                ViewState["HoverImageUrl"] = value;
            }
        }

        /// <summary>
        /// The image shown while the button is selected; ImageUrl is shown when empty
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(""), UrlProperty]
        public string SelectedImageUrl
        {
            get
            {
                if (ViewState["SelectedImageUrl"] == null)
                {
                    return "";
                }
                return (string)ViewState["SelectedImageUrl"];
            }
            set
            {
                ViewState["SelectedImageUrl"] = value;
            }
        }

        /// <summary>
        /// Whether the button is selected
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(false)]
        public bool Selected
        {
            get
            {
                if (ViewState["Selected"] == null)
                {
                    return false;
                }
                return (bool)ViewState["Selected"];
            }
            set
            {
                ViewState["Selected"] = value;
            }
        }

        /// <summary>
        /// The image the button shows when the mouse is not over it
        /// </summary>
        protected string DisplayedImageUrl
        {
            get
            {
                if (Selected && !string.IsNullOrEmpty(SelectedImageUrl))
                {
                    return SelectedImageUrl;
                }
                return ImageUrl;
            }
        }

        /// <summary>
        /// Adds the mouse-over image swap
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            if (!string.IsNullOrEmpty(HoverImageUrl) && Enabled)
            {
                writer.AddAttribute("onmouseover", "this.src='" + ResolveClientUrl(HoverImageUrl) + "'");
                writer.AddAttribute("onmouseout", "this.src='" + ResolveClientUrl(DisplayedImageUrl) + "'");
            }
        }

        /// <summary>
        /// Renders the button with the selected image while it is selected
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void Render(HtmlTextWriter writer)
        {
            string imageUrl = ImageUrl;
            string displayedImageUrl = DisplayedImageUrl;
            if (displayedImageUrl != imageUrl)
            {
                //View state has been saved before rendering, so the swap is not kept
                ImageUrl = displayedImageUrl;
                base.Render(writer);
                ImageUrl = imageUrl;
            }
            else
            {
                base.Render(writer);
            }
        }
    }
}
