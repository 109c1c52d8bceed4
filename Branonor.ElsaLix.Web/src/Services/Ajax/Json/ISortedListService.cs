using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Branonor.ElsaLix.Web.Services.Ajax.Json
{
    /// <summary>
    /// The contract of an Ajax service that serves the rows of a sorted list
    /// </summary>
    [ServiceContract(Name = "ISortedListService", Namespace = "Branonor.ElsaLix.Web.Services.Ajax")]
    public interface ISortedListService
    {
        /// <summary>
        /// Returns the list: the first item holds the columns (the field captions and, as their text, the filters
        /// applied) with the visible and total counts, the others are the rows (primary key and field values)
        /// </summary>
        /// <param name="projectId">The project whose items are listed</param>
        /// <param name="standardFilters">The filters (field name to value) that scope the list</param>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        List<SortedDataItem> SortedList_Retrieve(int projectId, JsonDictionaryOfStrings standardFilters);
    }
}
