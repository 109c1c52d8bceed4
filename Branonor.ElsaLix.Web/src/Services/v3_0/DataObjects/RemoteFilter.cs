using Branonor.ElsaLix.DataModel;
using System.Runtime.Serialization;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
	/// <summary>
	/// Represents an individual filter applied to a list of artifacts
	/// </summary>
	[
		DataContract
	]
	public class RemoteFilter
	{
		/// <summary>
		/// The name of the field in an artifact we want to filter on
		/// </summary>
		[DataMember]
		public string PropertyName;

		/// <summary>
		/// The integer value we are filtering on
		/// </summary>
		[DataMember]
		public int? IntValue;

		/// <summary>
		/// The string value we are filtering on
		/// </summary>
		[DataMember]
		public string StringValue;

		/// <summary>
		/// The multi-valued filter
		/// </summary>
		[DataMember]
		public MultiValueFilter MultiValue;

		/// <summary>
		/// The date-range filter
		/// </summary>
		[DataMember]
		public DateRange DateRangeValue;
	}

	/// <summary>
	/// Represents the multi-value filters
	/// </summary>
	[
		DataContract
	]
	public class MultiValueFilter
	{
		private Branonor.ElsaLix.Common.MultiValueFilter internalMultiValueFilter;

		/// <summary>
		/// Creates a new multi-value filter object
		/// </summary>
		public MultiValueFilter()
		{
			// Creating the inner filter here means Values and IsNone never touch a null reference.
			this.internalMultiValueFilter = new Branonor.ElsaLix.Common.MultiValueFilter();
		}

		/// <summary>
		/// Creates a new multi-value filter object when it is being deserialized
		/// </summary>
		/// <param name="sc"></param>
		[OnDeserializing]
		private void EnsureInternalObjectCreated(StreamingContext sc)
		{
			// DataContractSerializer runs no constructor when deserializing, so without this the
			// Values and IsNone setters would hit a null inner filter.
			this.internalMultiValueFilter = new Branonor.ElsaLix.Common.MultiValueFilter();
		}

		/// <summary>
		/// Returns the internal multi-value filter object
		/// </summary>
		internal Branonor.ElsaLix.Common.MultiValueFilter Internal
		{
			get
			{
				// Returns the live inner object, so changes made through it show in Values and
				// IsNone.
				return this.internalMultiValueFilter;
			}
		}

		/// <summary>
		/// Allows you to get/set the multi values to filter on
		/// </summary>
		[DataMember]
		public int[] Values
		{
			get
			{
				// ToArray returns a new array, so editing the returned array leaves the filter
				// unchanged.
				return this.internalMultiValueFilter.Values.ToArray();
			}
			set
			{
				// Clearing first makes assignment replace the values rather than append to them.
				this.internalMultiValueFilter.Values.Clear();
				this.internalMultiValueFilter.Values.AddRange(value);
			}
		}


		/// <summary>
		/// Allows you to get/set the indicator that the filter is looking for 'all-none' of the specifed values
		/// instead of searching for matches
		/// </summary>
		[DataMember]
		public bool IsNone
		{
			get
			{
				return this.internalMultiValueFilter.IsNone;
			}
			set
			{
				this.internalMultiValueFilter.IsNone = value;
			}
		}
	}
}
