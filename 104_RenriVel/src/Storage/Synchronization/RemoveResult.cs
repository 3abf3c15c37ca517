namespace RenriVel.Storage.Synchronization {

    /// <summary>
    /// Specifies the result of MailFolder RemoveItems method.
    /// </summary>
    public enum RemoveResult {

        /// <summary>
        /// The item or items where successfully removed from the folder on remote storage.
        /// </summary>
        Removed,

        /// <summary>
        /// The waiting for the successfull replication of removal to the remote storage.
        /// </summary>
        RemovePending
    }
}
