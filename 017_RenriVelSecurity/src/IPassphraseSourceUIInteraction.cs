using System.Threading.Tasks;

namespace RenriVel.Security;

public interface IPassphraseSourceUIInteraction
{
    Task<string /*Password*/> AskForPasswordAsync(bool interactive, string userId, long keyId, string caption = null);

    /// <summary>
    /// Defaults report no biometrics and no approval, so implementers only need to supply the
    /// password prompt.
    /// </summary>
    Task<bool /*Biometrics supported*/> GetBiometricsSupportAsync() => Task.FromResult(false);
    Task<bool /*Approved*/> AskForBiometricsAuthAsync() => Task.FromResult(false);
}
