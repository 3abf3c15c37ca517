namespace RenriVel.Imap.Base
{
    /// <summary>
    ///     Represents folder read-only state change notification containing info about selected inbox state changes
    /// </summary>
    public interface IStatusNotification
    {
        /// <summary>
        ///     Count of unread messages
        /// </summary>
        uint? Unseen { get; }

        /// <summary>
        ///     Count of total messages in mailbox (inbox)
        /// </summary>
        uint? Messages { get; }

        /// <summary>
        ///     Biggest current modification sequence number
        /// </summary>
        long? HighestModSeq { get; }

        /// <summary>
        ///     Folder UID validity value
        /// </summary>
        uint? UidValidity { get; }

        /// <summary>
        ///     Next message UID
        /// </summary>
        uint? UidNext { get; }

        /// <summary>
        ///     Append size limit in bytes
        /// </summary>
        uint? AppendLimit { get; }

        /// <summary>
        ///     Path of the changed resource
        /// </summary>
        string Path { get; }
    }
}
