/*
 * Callbacks a passphrase source uses to ask the user for a key password or for biometric approval.
 */
using System.Threading.Tasks;

namespace RenriVel.Security;

public interface IPassphraseSourceUIInteraction
{
    Task<string /*Password*/> AskForPasswordAsync(bool interactive, string userId, long keyId, string caption = null);

    Task<bool /*Biometrics supported*/> GetBiometricsSupportAsync();
    Task<bool /*Approved*/> AskForBiometricsAuthAsync();
}
