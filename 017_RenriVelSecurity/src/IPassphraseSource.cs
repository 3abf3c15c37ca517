/*
 * Contract for getting, saving, removing and clearing passphrases keyed by a numeric key id plus a
 * user id, exposing the storage policy and whether biometrics guard access.
 */
using System.Threading.Tasks;

namespace RenriVel.Security
{
    public interface IPassphraseSource
    {
        PassphraseStoragePolicy StoragePolicy { get; }
        bool BiometricsRequiredForPasswordsAccess { get; }

        /// <summary>
        /// Settable, so callers can record when biometrics last granted access.
        /// </summary>
        System.DateTime? LastBiometricsAccess { get; set; }

        Task<string> GetPassphraseAsync(long keyId, string userId, IPassphraseSourceUIInteraction interaction, bool interactive = true, string caption = null);
        /// <summary>
        /// Overload that works through the event args instead of returning a string.
        /// </summary>
        Task GetPassphraseAsync(PassphraseEventArgs e, IPassphraseSourceUIInteraction interaction, bool interactive = true, string caption = null);
        void ProcessPassphraseValidated(PassphraseEventArgs e);
        void RemovePassphrase(long keyId, string userId);
        void SavePassphrase(long keyId, string userId, string passphrase);
        void ClearStoredPasswords();
    }
}
