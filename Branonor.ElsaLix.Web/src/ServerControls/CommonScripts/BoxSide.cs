namespace Branonor.ElsaLix.Web.ServerControls.CommonScripts
{
    /// <summary>
    /// The sides of a box
    /// </summary>
    public enum BoxSide
    {
        /// <summary>
        /// The sides are numbered clockwise from Top, starting at 0.
        /// </summary>
        Top = 0,
        Right = 1,
        Bottom = 2,
        Left = 3
    }
}
