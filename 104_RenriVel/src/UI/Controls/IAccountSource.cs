#region Usings

using RenriVel.Accounts;

using System;

#endregion


namespace RenriVel.UI.Controls {

    /// <summary>
    /// Provides properties and events that are required to plug-in account data providers into the account configuration page.
    /// </summary>
    public interface IAccountSource {

        /// <summary>
        /// Gets the configured account.
        /// </summary>
        /// <remarks>
        /// Implementor should return <b>null</b> if the configuration of the account is not done.
        /// </remarks>
        IAccount Account {
            // A null value means the configuration is incomplete. Callers must check for null
            // before using the account rather than treat null as a fault.
            get;
        }

        /// <summary>
        /// Occurs when the <see cref="Account"/> property value changes.
        /// </summary>
        /// <remarks>
        /// Implementor should this event setup when validity of the account configuration is changed.
        /// </remarks>
        event EventHandler<EventArgs> AccountChanged;

        /// <summary>
        /// Saves configuration changes from the control to the specified account.
        /// </summary>
        /// <param name="account">The account where the configuration changes should be saved.</param>
        void ApplyChanges(IAccount account);
    }
}
