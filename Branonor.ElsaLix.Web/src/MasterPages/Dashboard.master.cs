using System.Web.UI;

namespace Branonor.ElsaLix.Web.MasterPages
{
    /// <summary>
    /// The master page of the dashboards (e.g. the project home): nested in the main master page, whose header
    /// and title it keeps, it holds the dashboard's content
    /// </summary>
    public class Dashboard : MasterPage
    {
    }
}
