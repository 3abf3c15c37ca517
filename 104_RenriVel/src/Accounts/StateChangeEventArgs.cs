using System;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Accounts
{
    /// <summary>
    /// Provides data for the <see cref="IAccount.StateChange" /> event.
    /// </summary>
    public class StateChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StateChangeEventArgs"/> class.
        /// </summary>
        /// <param name="account">The account that requested the state change.</param>
        /// <param name="toOnline">A boolean value indicating whether the account requested to switch to an online state.</param>
        public StateChangeEventArgs(IAccount account, bool toOnline)
        {
            this.Account = account;
            this.ToOnline = toOnline;
            // Starts as true, so the switch is reported as allowed unless a handler sets this to
            // false.
            this.AllowChange = true;
        }

        /// <summary>
        /// Gets the account that requested the state change.
        /// </summary>
        public IAccount Account { get; private set; }
        /// <summary>
        /// Gets a boolean value indicating whether the account requested to switch to an online state.
        /// </summary>
        public bool ToOnline { get; private set; }
        /// <summary>
        /// Gets or sets a boolean value indicating whether the account should allow the state switch.
        /// </summary>
        public bool AllowChange { get; set; }
    }
}
