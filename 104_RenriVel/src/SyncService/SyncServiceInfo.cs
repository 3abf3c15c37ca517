namespace RenriVel.SyncService
{
    using System;

    /// <summary>
    /// Represents account sync service info stored in on-line server.
    /// </summary>
    public class SyncServiceInfo
    {
        #region Properties

        public int AllowedAccounts { get; set; }

        public int AvailableAccounts { get; set; }

        public DateTime Expiration { get; set; }

        /// <summary>
        /// May be null when unset; nothing here ties its length to either account count.
        /// </summary>
        public SyncServiceAccount[] ServiceAccounts { get; set; }

        #endregion
    }
}
