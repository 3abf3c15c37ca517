namespace RenriVel.Accounts
{
    /// <summary>
    /// Account that can be bound with another account
    /// </summary>
    public interface IBindableAccount : IAccount
    {
        /// <summary>
        /// Parent account whose context this account is bound into.
        /// </summary>
        RenriVel.Accounts.IBindingAccount BindingAccount { get; set; }
    }
}
