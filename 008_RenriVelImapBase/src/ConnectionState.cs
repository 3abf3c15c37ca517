namespace RenriVel.Imap.Base
{
    /// <summary>
    ///     Describes IMAP connection state
    /// </summary>
    public enum ConnectionState
    {
        /// <summary>
        ///     Connection is in uninitialized state
        /// </summary>
        Uninitialized,

        /// <summary>
        ///     Connection is being established
        /// </summary>
        Connecting,

        /// <summary>
        ///     Connection has been established and is usable
        /// </summary>
        ConnectionEstablished,

        /// <summary>
        ///     Connection has been disposed
        /// </summary>
        Disposed
    }
}
