using System.ServiceModel;

namespace Branonor.ElsaLix.Web.Services.Ajax.Json
{
    /// <summary>
    /// The contract of an Ajax service that serves the filters of a list (the services that implement it add their operations)
    /// </summary>
    [ServiceContract(Name = "IFilteredListService", Namespace = "Branonor.ElsaLix.Web.Services.Ajax")]
    public interface IFilteredListService
    {
    }
}
