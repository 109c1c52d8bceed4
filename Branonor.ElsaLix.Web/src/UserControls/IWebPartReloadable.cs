namespace Branonor.ElsaLix.Web.UserControls
{
    /// <summary>
    /// A web part whose data can be loaded again (e.g. after its settings or the page's filter changed)
    /// </summary>
    public interface IWebPartReloadable
    {
        /// <summary>
        /// Loads the data of the web part and binds it to its controls
        /// </summary>
        void LoadAndBindData();
    }
}
