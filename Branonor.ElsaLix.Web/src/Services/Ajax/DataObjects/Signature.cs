using System.Runtime.Serialization;

namespace Branonor.ElsaLix.Web.Services.Ajax.DataObjects
{
    /// <summary>
    /// The electronic signature that a user gives when a workflow transition asks for one
    /// </summary>
    [DataContract(Namespace = "Branonor.ElsaLix.Web.Services.Ajax.DataObjects")]
    public class Signature
    {
    }
}
