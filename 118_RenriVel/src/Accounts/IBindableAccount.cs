/*
 * An account that exposes the account it is bound to.
 */
namespace RenriVel.Accounts;

public interface IBindableAccount : IAccount
{
	IBindingAccount BindingAccount { get; }
}
