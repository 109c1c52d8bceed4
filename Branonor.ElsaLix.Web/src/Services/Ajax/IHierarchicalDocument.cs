using Branonor.ElsaLix.Web.Services.Ajax.DataObjects;
using System.ServiceModel;

namespace Branonor.ElsaLix.Web.Services.Ajax
{
    /// <summary>
    /// Retrieves the data for a hierarchical document view
    /// </summary>
    [ServiceContract(Name = "IHierarchicalDocument", Namespace = "Branonor.ElsaLix.Web.Services.Ajax")]
    internal interface IHierarchicalDocument
    {
        /// <summary>
        /// startRow and numberRows page the results, so a caller fetches the document in slices of
        /// numberRows.
        /// </summary>
        [OperationContract]
        HierarchicalData HierarchicalDocument_Retrieve(int projectId, int startRow, int numberRows);
    }
}
