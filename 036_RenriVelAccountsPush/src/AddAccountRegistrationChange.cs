using RenriVel.Accounts;
using RenriVel.Push.Api.Contracts;

namespace RenriVel.Accounts.Push;

/// <summary>
/// Represents a change that adds an account to a tag within the <see cref="IRegistry"/>.
/// </summary>
/// <param name="Account">
/// An <see cref="IAccount"/> instance representing the account that will be added to tag to.
/// </param>
/// <param name="Tag">
/// The tag that a notification has applied to it.
/// </param>
internal record AddAccountRegistrationChange(
        IAccount Account,
        string Tag)
    : RegistrationChange
{
}
