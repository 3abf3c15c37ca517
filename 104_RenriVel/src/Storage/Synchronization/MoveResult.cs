namespace RenriVel.Storage.Synchronization {

    /// <summary>
    /// Specifies the result of MailFolder MoveTo method.
    /// </summary>
    public enum MoveResult {

        /// <summary>
        /// The item or items where already moved to the target folder.
        /// </summary>
        Moved,

        /// <summary>
        /// The item or items where successfully copied to the target folder and deleted from the source folder.
        /// </summary>
        DeleteAndCopy
    }
}
