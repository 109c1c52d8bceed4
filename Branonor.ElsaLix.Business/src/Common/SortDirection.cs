namespace Branonor.ElsaLix.Common
{
    /// <summary>
    /// The direction of a sort
    /// </summary>
    public enum SortDirection
    {
        Ascending = 1,
        Descending = 2
    }
}
