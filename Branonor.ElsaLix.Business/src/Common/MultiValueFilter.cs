using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Branonor.ElsaLix.Common
{
    /// <summary>
    /// A filter on a column that matches any of several values (usually ids of a lookup), or the rows
    /// where the column has no value (<see cref="IsNone"/>)
    /// </summary>
    [Serializable]
    public class MultiValueFilter
    {
        private List<int> values = new List<int>();

        /// <summary>The values to match</summary>
        public List<int> Values
        {
            get
            {
                return this.values;
            }
        }

        /// <summary>Match the rows where the column has no value (takes precedence over <see cref="Values"/>)</summary>
        public bool IsNone { get; set; }

        /// <summary>
        /// Returns the values as a comma-separated list (e.g. '1,4,5'), empty when there are none
        /// </summary>
        public override string ToString()
        {
            return String.Join(",", this.values.Distinct().Select(v => v.ToString(CultureInfo.InvariantCulture)).ToArray());
        }
    }
}
