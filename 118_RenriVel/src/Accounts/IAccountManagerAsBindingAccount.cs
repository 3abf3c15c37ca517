namespace RenriVel.Accounts;

/// <summary>
/// The account manager seen as the binding account of the top-level accounts. Code that walks up
/// the binding chain stops at it, since it is no account of its own.
/// </summary>
public interface IAccountManagerAsBindingAccount : IBindingAccount
{
}
