using System.ServiceModel;

namespace Branonor.ElsaLix.Web.Services.Ajax.Json
{
    /// <summary>
    /// The contract of an Ajax service that serves the rows of a list (the services that implement it add their operations)
    /// </summary>
    [ServiceContract(Name = "IListService", Namespace = "Branonor.ElsaLix.Web.Services.Ajax")]
    public interface IListService
    {
    }
}
