using System;
using System.Runtime.Serialization;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// This class is used for passing in sort order parameters to the web service
    /// </summary>
    [DataContract()]
    public class RemoteSort
    {
        /// <summary>
        /// The name of the property to sort on
        /// </summary>
        [DataMember()]
        public string PropertyName = "";

        /// <summary>
        /// Should the sort be ascending (true) or descending (false)
        /// </summary>
        [DataMember()]
        public bool SortAscending = true;
    }
}
