using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.Storage;
using RenriVel.Utils.Text;

namespace RenriVel.UI.Security
{
    /// <summary>
    /// Represents a source for PGP passphrases that manages how they are saved and requested.
    /// </summary>
    public class PassphraseSource : IDisposable, IPassphraseSource
    {
        /// <summary>
        /// Represents an entry containing a passphrase and the save time.
        /// </summary>
        class PassphraseEntry
        {
            /// <summary>
            /// Gets or sets the save time of the passphrase entry.
            /// </summary>
            public DateTime EntryTime { get; set; }

            /// <summary>
            /// Gets or sets the passphrase.
            /// </summary>
            public string Passphrase { get; set; }
        }

        /// <summary>
        /// Timer used for cleaning the stored passphrases after a given amount of time, used when remember policy is time limited.
        /// </summary>
        private System.Threading.Timer cleaningTimer = null;
        
        private readonly Lock instanceLock = new();
        
        private readonly Dictionary<string, PassphraseEntry> savedPassphrases = new Dictionary<string, PassphraseEntry>();

        private PassphraseStoragePolicy storagePolicy;

        private readonly ISecuritySettingsReader securitySettings;

        /// <summary>
        /// Gets the current effective passphrase storage policy.
        /// </summary>
        public PassphraseStoragePolicy StoragePolicy
        {
            get
            {
                using Lock.Scope sc = instanceLock.EnterScope();
                return storagePolicy;
            }
            private set
            {
                using Lock.Scope sc = instanceLock.EnterScope();

                // A null security manager makes policy changes a no-op, so the passphrase
                // dictionary and the timer stay as they were.
                if (storagePolicy == value || securityManager == null)
                    return;

                storagePolicy = value;

                // Leaving the persistent policy blanks every certificate's passphrase in the OS
                // store, so nothing persisted outlives the switch.
                if (storagePolicy != PassphraseStoragePolicy.Forever)
                {
                    foreach (Certificate cert in securityManager.AllCertificates)
                    {
                        passwordManager.SetPassword(cert, string.Empty);
                    }
                }

                // Timer, biometrics flag and dictionary changes happen while the instance lock is
                // held, so readers never see a half-applied policy.
                switch (storagePolicy)
                {
                    case PassphraseStoragePolicy.FiveMinutes:
                        StartCleaningTimer();
                        // Only the persistent policy keeps the biometrics flag; every other policy
                        // forces it off, which is why the constructor sets the policy before the
                        // biometrics flag.
                        BiometricsRequiredForPasswordsAccess = false;
                        break;
                    case PassphraseStoragePolicy.Never:
                        StopCleaningTimer();
                        BiometricsRequiredForPasswordsAccess = false;
                        // Only the never-remember policy drops in-memory passphrases at once;
                        // time-limited and session policies keep what is already saved.
                        savedPassphrases.Clear();
                        break;
                    case PassphraseStoragePolicy.SingleRun:
                        StopCleaningTimer();
                        BiometricsRequiredForPasswordsAccess = false;
                        break;
                    case PassphraseStoragePolicy.Forever:
                        StopCleaningTimer();

                        // Save existing passphrases.
                        foreach (var kv in savedPassphrases)
                        {
                            // Saved keys have the form "<hex key id>|<user id>", so the part
                            // before the first '|' parses back to the key id; e.g. key id 255
                            // gives "FF|alice", which parses back to 255.
                            long keyId = long.Parse(kv.Key.Split('|')[0], NumberStyles.HexNumber);
                            Certificate certificate = securityManager.FindPgpCertificateByKeyId(keyId, PgpCertificateFindOptions.WithSecretKeyList);
                            if (certificate != null)
                            {
                                passwordManager.SetPassword(certificate, kv.Value.Passphrase ?? string.Empty);
                            }
                        }
                        break;
                }
            }
        }
        
        private readonly SecurityManager securityManager;

        private readonly ICertificatePasswordManager passwordManager;

        /// <summary>
        /// Gets or sets a value indicating whether a biometric authentication prompt will appear when the program tries to use a passphrase from memory.
        /// </summary>
        public bool BiometricsRequiredForPasswordsAccess
        {
            get
            {
                using Lock.Scope sc = instanceLock.EnterScope();
                return biometricsRequiredForPasswordsAccess;
            }
            private set
            {
                using Lock.Scope sc = instanceLock.EnterScope();

                if (biometricsRequiredForPasswordsAccess == value || securityManager == null)
                    return;

                biometricsRequiredForPasswordsAccess = value;

                // Turning biometrics off while persistent wipes both the dictionary and the OS
                // store, so stored passphrases never become usable without a biometric check.
                if (!biometricsRequiredForPasswordsAccess && storagePolicy == PassphraseStoragePolicy.Forever)
                {
                    ClearStoredPasswords();
                }
            }
        }

        /// <summary>
        /// Gets or sets the last biometrics access. UTC time.
        /// </summary>
        public DateTime? LastBiometricsAccess { get; set; } = null;

        private bool biometricsRequiredForPasswordsAccess;

        private bool lastBiometricsAccessSuccessful;

        /// <summary>
        /// Initializes a new instance of the <see cref="PassphraseSource"/> class.
        /// </summary>
        /// <param name="securitySettings">The security settings reader providing remembering and biometric settings.</param>
        /// <param name="securityManager">The certificate store.</param>
        /// <param name="passwordManager">An instance of a password manager for accessing OS password storage.</param>
        public PassphraseSource(ISecuritySettingsReader securitySettings, SecurityManager securityManager, ICertificatePasswordManager passwordManager)
        {
            this.securitySettings = securitySettings;
            this.securityManager = securityManager;
            this.passwordManager = passwordManager;

            // The policy is set before the biometrics flag because the policy setter may reset
            // that flag; the reverse order would let the policy overwrite the user's biometric
            // setting.
            StoragePolicy = securitySettings.PGPPassphraseRemember;
            BiometricsRequiredForPasswordsAccess = securitySettings.BiometricsRequiredForPasswordsAccess;

            // Only the remember-policy handler is detached in Dispose; the biometrics handler
            // stays attached.
            securitySettings.PGPPassphraseRememberChanged += OnPGPPassphraseRememberChanged;
            securitySettings.BiometricsRequiredForPasswordsAccessChanged += SecuritySettings_BiometricsRequiredForPasswordsAccessChanged;
        }

        private void OnPGPPassphraseRememberChanged(object sender, EventArgs e)
        {
            StoragePolicy = securitySettings.PGPPassphraseRemember;
        }
        
        private void SecuritySettings_BiometricsRequiredForPasswordsAccessChanged(object sender, EventArgs e)
        {
            BiometricsRequiredForPasswordsAccess = securitySettings.BiometricsRequiredForPasswordsAccess;
        }

        /// <summary>
        /// Gets the passphrase for a given key asynchronously, retrieving it from memory or asking the user and saving it if needed.
        /// </summary>
        /// <param name="keyId">The key ID.</param>
        /// <param name="userId">The user ID.</param>
        /// <param name="interactive">Whether the authentication can use the interface or have to happen in the background.</param>
        /// <returns>The passphrase.</returns>
        public async Task<string> GetPassphraseAsync(long keyId, string userId, IPassphraseSourceUIInteraction interaction, bool interactive = true, string caption = null)
        {
            string passphrase = null;
            string savedKey = ToSavedKey(keyId, userId);

            using (Lock.Scope sc = instanceLock.EnterScope())
            {
                if (savedPassphrases.TryGetValue(savedKey, out var entry))
                {
                    // Expiry is checked on read as well as by the timer, because the timer runs
                    // only every five minutes and an entry could otherwise live up to ten minutes.
                    if (StoragePolicy == PassphraseStoragePolicy.FiveMinutes && (DateTime.UtcNow - entry.EntryTime).TotalMinutes > 5)
                    {
                        savedPassphrases.Remove(savedKey);
                    }
                    else
                    {
                        passphrase = entry.Passphrase;
                    }
                }
                else if (StoragePolicy == PassphraseStoragePolicy.Forever)
                {
                    // A persistent lookup that finds a passphrase reads it from the OS store but
                    // does not copy it into the dictionary.
                    Certificate certificate = securityManager.FindPgpCertificateByKeyId(keyId, PgpCertificateFindOptions.WithSecretKeyList);
                    if (certificate != null)
                    {
                        passphrase = passwordManager.GetPassword(certificate);
                    }
                }
            }

            // The biometric gate runs outside the lock so the lock is not held across awaited UI
            // calls.
            if (passphrase != null && BiometricsRequiredForPasswordsAccess)
            {
                if (interactive)
                {
                    // A biometric result less than one minute old is reused, either allowing or
                    // refusing, so several decryptions in a row prompt only once.
                    if (LastBiometricsAccess != null && (DateTime.UtcNow - LastBiometricsAccess.Value).TotalMinutes < 1)
                    {
                        if (!lastBiometricsAccessSuccessful)
                            passphrase = null;
                    }
                    else if (interaction == null || !(await interaction.GetBiometricsSupportAsync()))
                    {
                        passphrase = null;
                        LastBiometricsAccess = null;
                    }
                    else if (!await interaction.AskForBiometricsAuthAsync())
                    {
                        passphrase = null;
                        LastBiometricsAccess = DateTime.UtcNow;
                        lastBiometricsAccessSuccessful = false;
                    }
                    else
                    {
                        LastBiometricsAccess = DateTime.UtcNow;
                        lastBiometricsAccessSuccessful = true;
                    }
                }
                else if (LastBiometricsAccess == null || !lastBiometricsAccessSuccessful)
                {
                    passphrase = null;
                }
            }

            // The user is asked only when no passphrase is available and interaction is allowed;
            // otherwise null is returned.
            if (passphrase == null && interactive && interaction != null)
            {
                passphrase = await interaction.AskForPasswordAsync(interactive, userId, keyId, caption);
            }

            return passphrase;
        }

        /// <summary>
        /// Gets the passphrase for the key in the given event arguments, cancelling them when none is available.
        /// </summary>
        /// <param name="e">The operation event arguments.</param>
        public async Task GetPassphraseAsync(PassphraseEventArgs e, IPassphraseSourceUIInteraction interaction, bool interactive = true, string caption = null)
        {
            string passphrase = await GetPassphraseAsync(e.KeyId, e.UserId, interaction, interactive, caption);
            if (passphrase == null)
            {
                // A null passphrase cancels the operation rather than passing on an empty
                // passphrase.
                e.Cancel = true;
            }
            else
            {
                e.Passphrase = passphrase;
            }
        }

        /// <summary>
        /// Saves the given passphrase for a given key.
        /// </summary>
        /// <param name="keyId">The key ID.</param>
        /// <param name="userId">The user ID.</param>
        /// <param name="passphrase">The passphrase.</param>
        public void SavePassphrase(long keyId, string userId, string passphrase)
        {
            using (Lock.Scope sc = instanceLock.EnterScope())
            {
                // Under the never-remember policy nothing is saved, in memory or in the OS store.
                if (StoragePolicy == PassphraseStoragePolicy.Never)
                    return;

                // An existing entry for the same key and user is replaced, and its save time
                // restarts.
                savedPassphrases[ToSavedKey(keyId, userId)] = new PassphraseEntry { EntryTime = DateTime.UtcNow, Passphrase = passphrase };

                if (StoragePolicy == PassphraseStoragePolicy.Forever)
                {
                    Certificate certificate = securityManager.FindPgpCertificateByKeyId(keyId, PgpCertificateFindOptions.WithSecretKeyList);
                    if (certificate != null)
                    {
                        // A null passphrase is stored as an empty string.
                        passwordManager.SetPassword(certificate, passphrase ?? string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the given passphrase for a given key.
        /// </summary>
        /// <param name="keyId">The key ID.</param>
        /// <param name="userId">The user ID.</param>
        public void RemovePassphrase(long keyId, string userId)
        {
            using (Lock.Scope sc = instanceLock.EnterScope())
            {
                savedPassphrases.Remove(ToSavedKey(keyId, userId));

                if (StoragePolicy == PassphraseStoragePolicy.Forever)
                {
                    Certificate certificate = securityManager.FindPgpCertificateByKeyId(keyId, PgpCertificateFindOptions.WithSecretKeyList);
                    if (certificate != null)
                    {
                        // Writing an empty string is the way a single persisted passphrase is
                        // removed from the OS store.
                        passwordManager.SetPassword(certificate, string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Processes an entry coming from the cert store UI event.
        /// </summary>
        /// <param name="e">The event parameters.</param>
        public void ProcessPassphraseValidated(PassphraseEventArgs e)
        {
            // User asked to remove the passphrase.
            if (e.Cancel)
            {
                RemovePassphrase(e.KeyId, e.UserId);
            }
            // User validated the passphrase.
            else
            {
                SavePassphrase(e.KeyId, e.UserId, e.Passphrase);

                using Lock.Scope sc = instanceLock.EnterScope();
                // Entering a passphrase that validates counts as a successful biometric access, so
                // reusing it right away does not prompt.
                if (biometricsRequiredForPasswordsAccess)
                {
                    LastBiometricsAccess = DateTime.UtcNow;
                    lastBiometricsAccessSuccessful = true;
                }
            }
        }

        private static string ToSavedKey(long keyId, string userId)
        {
            // The key id is written in upper-case hex, and the user id becomes part of the key;
            // the same key id with another user id is a separate entry.
            return keyId.ToString("X") + "|" + userId;
        }

        private void StartCleaningTimer()
        {
            if (cleaningTimer == null)
            {
                // With a due time of zero the timer fires at once, then every five minutes;
                // calling this again while it runs does not create a second timer.
                cleaningTimer = new System.Threading.Timer(o =>
                {
                    PassphraseCleanup();
                }, null, 0, (int)TimeSpan.FromMinutes(5).TotalMilliseconds);
            }
        }

        private void StopCleaningTimer()
        {
            cleaningTimer?.Dispose();
            cleaningTimer = null;
        }

        private void PassphraseCleanup()
        {
            using Lock.Scope sc = instanceLock.EnterScope();

            // Expired entries are copied into a list first, because removing them from a
            // dictionary while enumerating it would throw.
            foreach (var kv in savedPassphrases.Where(kv => (DateTime.UtcNow - kv.Value.EntryTime).TotalMinutes > 5).ToList())
            {
                savedPassphrases.Remove(kv.Key);
            }
        }

        private bool disposedValue = false;

        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The timer is stopped here; the dictionary is not cleared by disposing.
                    securitySettings.PGPPassphraseRememberChanged -= OnPGPPassphraseRememberChanged;

                    StopCleaningTimer();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Clears all the stored passphrases.
        /// </summary>
        public void ClearStoredPasswords()
        {
            using Lock.Scope sc = instanceLock.EnterScope();

            savedPassphrases.Clear();
            // Unlike the policy setter, which blanks every certificate, this blanks only PGP
            // certificates.
            foreach (Certificate cert in securityManager.PgpCertificates)
            {
                passwordManager.SetPassword(cert, string.Empty);
            }
        }
    }
}
