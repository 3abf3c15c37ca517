namespace RenriVel.Storage.Synchronization {

    /// <summary>
    /// Specifies the synchronization priority.
    /// </summary>
    public enum SynchronizationPriority {

        /// <summary>
        /// Used when the synchronization is expected in background.
        /// </summary>
        Background,

        /// <summary>
        /// Used in forced background synchronization.
        /// </summary>
        /// <remarks>
        /// When selected, the background timer will be force to start.
        /// </remarks>
        BackgroundForced,

        /// <summary>
        /// Used for foreground synchronization, depending on the client state.
        /// </summary>
        Foreground,

        /// <summary>
        /// Used in forced foreground synchronization.
        /// </summary>
        /// <remarks>
        /// Even if the client state is not set to any foreground synchronization, the client must ignore that and initiate the foreground synchronization.
        /// </remarks>
        ForegroundForced,
    }
}
