namespace Branonor.ElsaLix.Web.UserControls.DataItems
{
    /// <summary>
    /// The user controls that display single data items. The administration pages import this
    /// namespace (Administration/TestingSettings), so it is declared here.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
