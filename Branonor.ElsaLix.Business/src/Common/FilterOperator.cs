namespace Branonor.ElsaLix.Common
{
    /// <summary>
    /// How a filter compares a column with its value(s)
    /// </summary>
    public enum FilterOperator
    {
        /// <summary>The column equals the value</summary>
        Equal = 1,
        /// <summary>The column is one of the values (<see cref="MultiValueFilter"/>)</summary>
        In = 2,
        /// <summary>The column has no value</summary>
        IsNull = 3,
        /// <summary>The column lies in a range (<see cref="DateRange"/>)</summary>
        Between = 4
    }
}
