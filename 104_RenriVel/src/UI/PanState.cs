namespace RenriVel.UI {

    /// <summary>
    /// Specifies the state of a pan gesture.
    /// </summary>
    public enum PanState {

        /// <summary>
        /// The pan gesture has begun.
        /// </summary>
        Begin = 0,

        /// <summary>
        /// The pan gesture is in progress.
        /// </summary>
        Active = 1,

        /// <summary>
        /// The pan gesture continues by inertia.
        /// </summary>
        Inertia = 2,

        /// <summary>
        /// The pan gesture has ended.
        /// </summary>
        End = 3,
    }
}
