namespace Branonor.ElsaLix.Web
{
    public partial class _Default
    {
        /// <summary>
        /// Form1 control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
    }
}
