using System.Runtime.Serialization;

namespace Branonor.ElsaLix.Web.Services.Ajax.DataObjects
{
    /// <summary>
    /// A slice of the data of a hierarchical document view
    /// </summary>
    [DataContract(Namespace = "Branonor.ElsaLix.Web.Services.Ajax.DataObjects")]
    public class HierarchicalData
    {
    }
}
