namespace Branonor.ElsaLix.Web
{
    /// <summary>
    /// A user control that shows data of one artifact (its links, custom properties, coverage, ...) on the artifact's page
    /// </summary>
    public interface IArtifactUserControl
    {
        /// <summary>
        /// Loads the artifact's data shown by the control
        /// </summary>
        /// <param name="dataBind">Whether to bind the data to the control's controls too</param>
        void LoadAndBindData(bool dataBind);
    }
}
