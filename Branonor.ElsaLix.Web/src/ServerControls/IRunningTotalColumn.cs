namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// Implemented by grid columns that keep a running total which can be restarted
    /// </summary>
    public interface IRunningTotalColumn
    {
        /// <summary>
        /// Resets the column's accumulated total so it can be rebuilt on the next data bind.
        /// </summary>
        void RestartCount();
    }
}
