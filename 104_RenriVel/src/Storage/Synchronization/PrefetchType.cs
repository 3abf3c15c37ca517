namespace RenriVel.Storage.Synchronization {

    /// <summary>
    /// Specifies the level of message prefetch.
    /// </summary>
    public enum PrefetchType {

        /// <summary>
        /// Prefetch only body.
        /// </summary>
        Body,

        /// <summary>
        /// Prefetch body and all attachments.
        /// </summary>
        BodyAndAttachments
    }
}
