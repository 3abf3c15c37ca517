namespace RenriVel.Accounts
{
    using System;

    using RenriVel.Collections;
    using RenriVel.Data;

    /// <summary>
    ///     Account that can bind other accounts into its context
    /// </summary>
    public interface IBindingAccount : IAccount
    {
        /// <summary>
        ///     Bind child account into the current account context
        /// </summary>
        IBindableList<IBindableAccount> Accounts { get; }

        /// <summary>
        /// Raised before the online state changes, so bound child accounts can react first.
        /// </summary>
        event EventHandler<StateChangeEventArgs> OnlineChanging;
    }
}
