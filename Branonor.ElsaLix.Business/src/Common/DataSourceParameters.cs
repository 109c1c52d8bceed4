using System.Collections;

namespace Branonor.ElsaLix.Common
{
    /// <summary>
    /// The parameters of a paged, sorted and filtered list: what the managers' Retrieve methods take
    /// </summary>
    public class DataSourceParameters
    {
        /// <summary>The property to sort on</summary>
        public string SortProperty { get; set; }

        /// <summary>The direction of the sort</summary>
        public SortDirection SortDirection { get; set; } = SortDirection.Ascending;

        /// <summary>The first row to return (1-based)</summary>
        public int StartRow { get; set; } = 1;

        /// <summary>How many rows to return</summary>
        public int NumberOfRows { get; set; }

        /// <summary>The filters (property name to value, <see cref="DateRange"/> or <see cref="MultiValueFilter"/>)</summary>
        public Hashtable Filters { get; set; } = new Hashtable();
    }
}
