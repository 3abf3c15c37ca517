namespace RenriVel.UI {

    /// <summary>
    /// Specifies the direction of a pan gesture.
    /// </summary>
    public enum PanDirection {

        /// <summary>
        /// Horizontal panning.
        /// </summary>
        Horizontal = 0,

        /// <summary>
        /// Vertical panning.
        /// </summary>
        Vertical = 1,
    }
}
