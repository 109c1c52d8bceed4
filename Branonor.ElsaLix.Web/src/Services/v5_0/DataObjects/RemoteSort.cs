using System.Runtime.Serialization;
using System.Web;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    //This class is used for passing in sort order parameters to the web service
    [DataContract]
    public class RemoteSort
    {
        /// <summary>
        /// If the caller omits these members, they default to an empty property name and ascending
        /// order.
        /// </summary>
        [DataMember] public string PropertyName = "";
        [DataMember] public bool SortAscending = true;
    }
}
