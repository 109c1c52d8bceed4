using System.Runtime.Serialization;

namespace Branonor.ElsaLix.Web.Services.Ajax.DataObjects
{
    /// <summary>
    /// The status of a background process, as the background process service reports it
    /// </summary>
    [DataContract(Namespace = "Branonor.ElsaLix.Web.Services.Ajax.DataObjects")]
    public class ProcessStatus
    {
    }
}
