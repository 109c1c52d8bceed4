/*
 * Carries one saved-filter parameter as a data contract with an integer, string, multi-value or
 * date-range slot. MultiValueFilter wraps a Common.MultiValueFilter so its value list and none
 * flag can be serialized as plain members, and hands the wrapped object back through Internal.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a single filter parameter
    /// </summary>
    /// <remarks>
    /// Used when retrieve saved filters
    /// </remarks>
    [DataContract]
    public class RemoteFilter
    {
        [DataMember]
        public string PropertyName;
        [DataMember]
        public int? IntValue;
        [DataMember]
        public string StringValue;
        [DataMember]
        public MultiValueFilter MultiValue;
        [DataMember]
        public DateRange DateRangeValue;
    }

    /// <summary>
    /// This class used to support serialization of nulls in SOAP calls
    /// </summary>
    [DataContract]
    public class MultiValueFilter
    {
        private Common.MultiValueFilter internalMultiValueFilter;

        public MultiValueFilter()
        {
            this.internalMultiValueFilter = new Common.MultiValueFilter();
        }

        /// <summary>
        /// Stores the given object itself, so later Values or IsNone writes change the caller's
        /// instance.
        /// </summary>
        public MultiValueFilter(Common.MultiValueFilter multiValueFilter)
        {
            this.internalMultiValueFilter = multiValueFilter;
        }

        /// <summary>
        /// Data contract deserialization skips constructors, so without this the Values and IsNone
        /// setters would run against a null inner object.
        /// </summary>
        [OnDeserializing]
        void EnsureInternalObjectCreated(StreamingContext sc)
        {
            this.internalMultiValueFilter = new Common.MultiValueFilter();
        }

        internal Common.MultiValueFilter Internal
        {
            get
            {
                return this.internalMultiValueFilter;
            }
        }

        [DataMember]
        public int[] Values
        {
            get
            {
                return this.internalMultiValueFilter.Values.ToArray();
            }
            set
            {
                // Setting replaces the whole list; a null value leaves it empty instead of
                // failing.
                this.internalMultiValueFilter.Values.Clear();
                if (value != null)
                    this.internalMultiValueFilter.Values.AddRange(value);
            }
        }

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
