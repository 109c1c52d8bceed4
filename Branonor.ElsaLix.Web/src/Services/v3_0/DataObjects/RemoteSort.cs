using Branonor.ElsaLix.DataModel;
using System.Runtime.Serialization;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents the sorting options for a list of artifacts
    /// </summary>
	[
		DataContract
	]
	public class RemoteSort
	{
		/// <summary>
		/// DataContractSerializer skips initializers, so omitted members deserialize as null and
		/// false, not these defaults.
		/// </summary>
		[DataMember]
		public string PropertyName = "";

		[DataMember]
		public bool SortAscending = true;
	}
}
