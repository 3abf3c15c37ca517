namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// JA: Vertikální zarovnání<br />
    /// EN: Vertical alignment
    /// </summary>
    public enum VerticalAlignment
    {
        /// <summary>
        /// JA: Horní okraj<br />
        /// EN: Top border
        /// </summary>
        Top,

        /// <summary>
        /// JA: Spodní okraj<br />
        /// EN: Bottom border
        /// </summary>
        Bottom,

        /// <summary>
        /// JA: Vertikální střed<br />
        /// EN: Vertical center
        /// </summary>
        Center
    }
}
