/*
 * Exposes a nullable Firebase token with Register and Unregister operations.
 */
namespace RenriVel.Accounts.Push;

public interface IFirebaseTokenManager
{
    string? Token { get; }

    void Unregister();

    void Register();
}
