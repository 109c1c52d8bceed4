namespace Branonor.ElsaLix.Web
{
    /// <summary>
    /// The base of the source code pages of a project (file and revision details)
    /// </summary>
    public class SourceCodePage : PageLayout
    {
    }
}
