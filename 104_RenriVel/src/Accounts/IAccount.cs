namespace RenriVel.Accounts
{
    using System;
    using RenriVel.Settings;
    using RenriVel.Accounts.Test;
    using RenriVel.Commands;

    /// <summary>
    ///     All accounts should implement this interface. It defines account's behavior,
    ///     that is common to all accounts.
    /// </summary>
    public interface IAccount
    {
        /// <summary>
        /// Settings that back this account.
        /// </summary>
        IAccountConfiguration Configuration { get; }
        
        void Load();

        void Unload();

        /// <summary>
        /// Raised when IsOnline changes.
        /// </summary>
        event EventHandler<OnlineStatusEventArgs> OnlineChanged;

        bool IsOnline { get; }

        /// <summary>
        /// Reports the online state, and through offlineReason why the account is offline.
        /// </summary>
        bool GetOnlineState(out OfflineReason offlineReason);

        void GoOnline();

        /// <summary>
        /// The reason is passed in so that listeners can tell a user request from a shutdown or a
        /// network loss.
        /// </summary>
        void GoOffline(OfflineReason reason);

        String ProtocolName { get; }

        AccountType AccountType { get; }

        RenriVel.Settings.OptionsControl CreateOptionsControl();

        bool Enabled { get; }

        /// <summary>
        /// Mirrors the Priority of the configuration.
        /// </summary>
        Int32 Priority { get; set; }

    }
}
