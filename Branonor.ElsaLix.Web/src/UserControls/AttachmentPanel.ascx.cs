using System;
using System.Web.UI;

using Branonor.ElsaLix.Web.ServerControls;

namespace Branonor.ElsaLix.Web.UserControls
{
    /// <summary>
    /// The panel of the attachments of an artifact on a page
    /// </summary>
    public partial class AttachmentPanel : UserControl
    {
        /// <summary>
        /// The page's message box, in which the panel shows its messages
        /// </summary>
        public MessageBox MessageLabelHandle
        {
            get;
            set;
        }
    }
}
