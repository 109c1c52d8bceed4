using Branonor.ElsaLix.Web.Services.Ajax.Json;
using System.ServiceModel;

namespace Branonor.ElsaLix.Web.Services.Ajax
{
    /// <summary>
    /// Services used by the build list and details pages
    /// </summary>
    [ServiceContract(Name = "BuildService", Namespace = "Branonor.ElsaLix.Web.Services.Ajax")]
    internal interface IBuildService : ISortedListService, IFilteredListService, IListService, INavigationService, IFormService
    {
        /// <summary>
        /// The interface also carries every operation of the inherited list, navigation and form
        /// contracts. This adds only the builds-per-release lookup.
        /// </summary>
        [OperationContract]
        JsonDictionaryOfStrings GetBuildsForRelease(int projectId, int releaseId);
    }
}
