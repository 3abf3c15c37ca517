/*
 * Holds the master password in memory and checks it against a hash stored in program settings. It
 * uses that password, or a built-in default key when startup protection is off, as the key for
 * string encryption. Startup prompts, settings imports, legacy imports and settings changes end by
 * storing the password, rewriting the hash and protection flag, and raising MasterPasswordChanged
 * with the previous key so stored secrets can be re-encrypted. Encrypt and Decrypt throw until the
 * manager is initialized, either at construction when protection is off or after a successful
 * verification.
 */
using RenriVel.Common.UI;
using RenriVel.Resources.Importers;
using RenriVel.Settings;
using RenriVel.UI;
using RenriVel.UI.Forms;
using RenriVel.Utils.Security.Cryptography;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace RenriVel.Security
{
    public class MasterPasswordManager : IMasterPasswordManager
    {
        /// <summary>
        /// Names of the two settings this class owns; import nodes and IsOwnedSettingKey match
        /// entries by these exact strings.
        /// </summary>
        private const string UsePasswordProtectedStartupKey = "UsePasswordProtectedStartup";
        private const string StartupPasswordHashKey = "StartupPasswordHash";

        private string masterPassword;
        private bool passwordInitialized;
        private bool legacy;
        /// <summary>
        /// C# lock is reentrant, so GetEncryptionKey and VerifyAndStorePassword can call members
        /// that take this same lock without deadlocking.
        /// </summary>
        private object instanceLock = new object();
        private readonly Settings.Settings programSettings;

        public MasterPasswordManager(Settings.Settings programSettings, bool legacy = false)
        {
            this.programSettings = programSettings;
            this.legacy = legacy;

            // With no protection there is nothing to ask for, so encryption works at once with the
            // default key.
            if (!IsStartupPasswordProtected)
            {
                passwordInitialized = true;
            }
        }

        public event MasterPasswordChangedEvent MasterPasswordChanged;

        public bool IsStartupPasswordProtected
        {
            get
            {
                lock (instanceLock)
                {
                    // An empty hash means unprotected, whatever the flag says; clearing the
                    // password relies on this.
                    if (string.IsNullOrEmpty(programSettings.StartupPasswordHash))
                    {
                        return false;
                    }
                    // Legacy mode reads the older setting first. "1"/"true" means on, and
                    // "0"/"false" or empty means off, all matched case-sensitively. Any other
                    // value, such as "True", falls through to UsePasswordProtectedStartup.
                    if (legacy)
                    {
                        var v7Setting = programSettings.GetLegacyUsePasswordProtectedStartupKey();
                        if ("1".Equals(v7Setting) || "true".Equals(v7Setting))
                        {
                            return true;
                        }
                        else if ("0".Equals(v7Setting) || "false".Equals(v7Setting))
                        {
                            return false;
                        }
                        else if (string.IsNullOrEmpty(v7Setting))
                        {
                            return false;
                        }
                    }
                    return programSettings.UsePasswordProtectedStartup;
                }
            }
        }

        public bool IsInitialized
        {
            get
            {
                lock (instanceLock)
                {
                    return passwordInitialized;
                }
            }
        }

        public bool VerifyPassword(string password)
        {
            lock (instanceLock)
            {
                return VerifyPassword(password, programSettings.StartupPasswordHash);
            }
        }

        /// <summary>
        /// Tries the current hash format first, then the V7 format. A V7 match rewrites
        /// programSettings.StartupPasswordHash with the current-format hash before returning true.
        /// </summary>
        private bool VerifyPassword(string password, string hash)
        {
            if (GetPasswordHash(password) == hash)
            {
                return true;
            }
            else if (GetV7PasswordHash(password) == hash)
            {
                programSettings.StartupPasswordHash = GetPasswordHash(password);
                return true;
            }
            return false;
        }

        public bool VerifyAndStorePassword(string password)
        {
            lock (instanceLock)
            {
                if (VerifyPassword(password))
                {
                    masterPassword = password;
                    passwordInitialized = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Lets callers recognize the two setting keys handled here.
        /// </summary>
        public static bool IsOwnedSettingKey(string candidate)
        {
            return candidate == StartupPasswordHashKey || candidate == UsePasswordProtectedStartupKey;
        }

        /// <summary>
        /// Returns true when the local install is already protected, or when the import does not
        /// switch protection on ("true" in any case, or "1"). It also returns true when the import
        /// carries no hash, or when startupPassword matches the imported hash. Otherwise a prompt
        /// would be needed. SingleOrDefault throws if a key appears twice, and a non-string value
        /// counts as absent. Example: {UsePasswordProtectedStartup:"True", StartupPasswordHash:"h"}
        /// with no startupPassword returns false.
        /// </summary>
        public bool CanImportWithoutAskingUser(List<KeyValuePair<string, object>> passwordNodes, string startupPassword = null)
        {
            if (IsStartupPasswordProtected)
            {
                return true;
            }
            var usePasswordProtectedStartupString = passwordNodes
                .Where(kvp => kvp.Key == UsePasswordProtectedStartupKey)
                .Select(kvp => kvp.Value)
                .SingleOrDefault() as string;
            if (!(usePasswordProtectedStartupString?.ToLower() == "true" || usePasswordProtectedStartupString == "1"))
            {
                return true;
            }
            var startupPasswordHash = passwordNodes
                .Where(kvp => kvp.Key == StartupPasswordHashKey)
                .Select(kvp => kvp.Value)
                .SingleOrDefault() as string;
            if (string.IsNullOrEmpty(startupPasswordHash))
            {
                return true;
            }
            //Local Import with local password
            if (!string.IsNullOrEmpty(startupPassword))
            {
                if (VerifyPassword(startupPassword, startupPasswordHash ?? string.Empty))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Applies the same filters as CanImportWithoutAskingUser, except that it does not check
        /// local protection. The password comes from startupPassword when it matches the imported
        /// hash; otherwise the user is prompted. A null result from the prompt leaves all state
        /// unchanged.
        /// </summary>
        public void OnSettingImport(List<KeyValuePair<string, object>> passwordNodes, string startupPassword = null)
        {
            var usePasswordProtectedStartupString = passwordNodes
                .Where(kvp => kvp.Key == UsePasswordProtectedStartupKey)
                .Select(kvp => kvp.Value)
                .SingleOrDefault() as string;

            if (!(usePasswordProtectedStartupString?.ToLower() == "true" || usePasswordProtectedStartupString == "1"))
            {
                return;
            }

            var startupPasswordHash = passwordNodes
                .Where(kvp => kvp.Key == StartupPasswordHashKey)
                .Select(kvp => kvp.Value)
                .SingleOrDefault() as string;

            if (string.IsNullOrEmpty(startupPasswordHash))
            {
                return;
            }

            string importMasterPassword;

            //Local Import with local password
            if (!string.IsNullOrEmpty(startupPassword) && VerifyPassword(startupPassword, startupPasswordHash))
            {
                importMasterPassword = startupPassword;
            }
            else
            {
                importMasterPassword = AskForMasterPasswordWhenImportingSettings(startupPasswordHash);
            }

            if (!string.IsNullOrEmpty(importMasterPassword))
            {
                // The old key is read before masterPassword changes, so listeners can still
                // decrypt data written under it. For an unprotected install this is the default
                // key.
                string oldKey = GetEncryptionKey();
                lock (instanceLock)
                {
                    masterPassword = importMasterPassword;
                    passwordInitialized = true;
                    programSettings.StartupPasswordHash = GetPasswordHash(importMasterPassword);
                    programSettings.UsePasswordProtectedStartup = true;
                }

                RaiseMasterPasswordChanged(new MasterPasswordChangedEventArgs(this, oldKey)
                {
                    ChangeType = MasterPasswordChange.Set
                });
            }
        }

        /// <summary>
        /// Keeps the dialog open while the typed password fails the given hash, or while the user
        /// cancels but then declines the Yes/No confirmation. It returns the password only on OK,
        /// and null otherwise.
        /// </summary>
        private string AskForMasterPasswordWhenImportingSettings(string hash)
        {
            using (var form = new FormPasswordInputDialog(RenriVel.Resources.Importers.Settings.StartupPasswordPromptDescription, Resources.UI.Forms.PasswordRequiredTitle))
            {
                form.FormClosing += (sender, evt) =>
                {
                    if (form.DialogResult == DialogResult.OK)
                    {
                        if (!VerifyPassword(form.Password, hash))
                        {
                            form.ShowIncorrectPasswordMessage();
                            evt.Cancel = true;
                        }
                    }
                    // Intentionally cancelled
                    else if (form.DialogResult == DialogResult.Cancel)
                    {
                        if (!ConfirmMasterPasswordCancellation())
                        {
                            evt.Cancel = true;
                        }
                    }
                };
                return form.ShowDialog(UIUtils.FindTopLevelForm()) == DialogResult.OK
                    ? form.Password
                    : null;
            }
        }

        private static bool ConfirmMasterPasswordCancellation()
        {
            return Common.UI.MessageBox.Show(string.Format(RenriVel.Resources.Importers.Settings.StartupPasswordPrompt_AreYourSureToCancel, BrandingUtils.BrandName), BrandingUtils.BrandName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// Copies the in-memory password of a legacy manager only when that manager is protected
        /// and this one is not. If the legacy manager never received its password, nothing is
        /// imported. The private field is readable because both objects share this class.
        /// </summary>
        public void OnV6Import(MasterPasswordManager legacyPasswordManager)
        {
            if (legacyPasswordManager.IsStartupPasswordProtected && !IsStartupPasswordProtected)
            {
                //nothing to import
                if (string.IsNullOrEmpty(legacyPasswordManager.masterPassword))
                {
                    return;
                }
                string oldKey = GetEncryptionKey();
                lock (instanceLock)
                {
                    masterPassword = legacyPasswordManager.masterPassword;
                    programSettings.StartupPasswordHash = GetPasswordHash(masterPassword);
                    programSettings.UsePasswordProtectedStartup = true;
                }

                RaiseMasterPasswordChanged(new MasterPasswordChangedEventArgs(this, oldKey)
                {
                    ChangeType = MasterPasswordChange.Set
                });
            }
        }

        public void UpdateMasterPasswordIfChanged(bool isStartupPasswordProtected, string password)
        {
            // Null means neither the protection flag nor the password differs, so no settings are
            // written and no event fires.
            var passwordUpdateType = IsMasterPasswordChanged(isStartupPasswordProtected, password);
            if (!passwordUpdateType.HasValue)
            {
                return;
            }

            string oldKey = GetEncryptionKey();

            lock (instanceLock)
            {
                // Set and Cleared both write the new protection flag. Cleared also empties the
                // hash, which makes IsStartupPasswordProtected false and switches GetEncryptionKey
                // to the default key. Updated keeps the flag and only replaces the password and
                // its hash.
                if (passwordUpdateType == MasterPasswordChange.Set || passwordUpdateType == MasterPasswordChange.Cleared)
                {
                    if (passwordUpdateType == MasterPasswordChange.Set)
                    {
                        masterPassword = password;
                        programSettings.StartupPasswordHash = GetPasswordHash(password);
                    }
                    else if (passwordUpdateType == MasterPasswordChange.Cleared)
                    {
                        masterPassword = null;
                        programSettings.StartupPasswordHash = string.Empty;
                    }
                    programSettings.UsePasswordProtectedStartup = isStartupPasswordProtected;
                }
                else if (passwordUpdateType == MasterPasswordChange.Updated)
                {
                    masterPassword = password;
                    programSettings.StartupPasswordHash = GetPasswordHash(password);
                }
            }

            RaiseMasterPasswordChanged(new MasterPasswordChangedEventArgs(this, oldKey)
            {
                ChangeType = passwordUpdateType.Value
            });
        }

        /// <summary>
        /// Re-encrypts the stored proxy password through args, which was built with the old key,
        /// before subscribers run; an empty proxy password is left as is.
        /// </summary>
        private void RaiseMasterPasswordChanged(MasterPasswordChangedEventArgs args)
        {
            // re-encrypt proxy password
            if (!string.IsNullOrEmpty(programSettings.NetworkProxyPassword))
            {
                programSettings.NetworkProxyPassword = args.Reencrypt(programSettings.NetworkProxyPassword);
            }

            MasterPasswordChanged?.Invoke(args);
        }

        /// <summary>
        /// A change in protection wins: enabling gives Set and disabling gives Cleared. Otherwise a
        /// non-empty password that differs from the one in memory gives Updated. Example: protected
        /// with "a" in memory, (true,"b") gives Updated, (true,"") gives null, and (false,"b")
        /// gives Cleared.
        /// </summary>
        public MasterPasswordChange? IsMasterPasswordChanged(bool isStartupPasswordProtected, string password)
        {
            MasterPasswordChange? change = null;
            if (IsStartupPasswordProtected != isStartupPasswordProtected)
            {
                change = isStartupPasswordProtected ? MasterPasswordChange.Set : MasterPasswordChange.Cleared;
            }
            else if (!string.IsNullOrEmpty(password) && masterPassword != password)
            {
                change = MasterPasswordChange.Updated;
            }
            return change;
        }

        /// <summary>
        /// The dialog, owned by the main form, stays open until the password verifies or the user
        /// cancels. Only OK stores the password and marks the manager initialized.
        /// </summary>
        public bool AskForStartupPasswordAtStartup()
        {
            using (var form = new FormPasswordInputDialog(Resources.UI.Forms.StartupPasswordPrompt, Resources.UI.Forms.StartupPasswordCaption))
            {
                form.FormClosing += (sender, evt) =>
                {
                    if (form.DialogResult == DialogResult.OK)
                    {
                        if (!VerifyPassword(form.Password))
                        {
                            form.ShowIncorrectPasswordMessage();
                            evt.Cancel = true;
                        }
                    }
                };
                if (form.ShowDialog(Program.Context.MainForm) == DialogResult.OK)
                {
                    masterPassword = form.Password;
                    passwordInitialized = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only confirms that the user knows the current password; nothing is stored, and the
        /// dialog has no explicit owner.
        /// </summary>
        public bool AskForStartupPasswordBeforeItsChange()
        {
            using (var form = new FormPasswordInputDialog(Resources.UI.Forms.OriginalStartupPasswordRequiredForItsChange, Resources.UI.Forms.PasswordRequiredTitle))
            {
                form.FormClosing += (sender, evt) =>
                {
                    if (form.DialogResult == DialogResult.OK)
                    {
                        if (!VerifyPassword(form.Password))
                        {
                            form.ShowIncorrectPasswordMessage();
                            evt.Cancel = true;
                        }
                    }
                };
                return form.ShowDialog() == DialogResult.OK;
            }
        }

        private string DefaultKey => "DEFAULT_ENCRYPTION_KEY_PLACEHOLDER";

        /// <summary>
        /// While protected but not yet initialized, masterPassword is still null, so this returns
        /// null.
        /// </summary>
        private string GetEncryptionKey()
        {
            lock (instanceLock)
            {
                if (IsStartupPasswordProtected)
                {
                    return masterPassword;
                }
                else
                {
                    return DefaultKey;
                }
            }
        }

        public string Encrypt(string plainText)
        {
            if (!passwordInitialized)
            {
                throw new InvalidOperationException("Not initialized");
            }
            // Null or empty plaintext yields null instead of ciphertext;
            // CertificatePasswordManager stores that as an empty string.
            return string.IsNullOrEmpty(plainText) ? null : AESEncryptor.EncryptStringAES(plainText, GetEncryptionKey());
        }

        public string Decrypt(string cipherText)
        {
            return Decrypt(cipherText, GetEncryptionKey());
        }

        public string Decrypt(string cipherText, string encryptionKey)
        {
            if (!passwordInitialized)
            {
                throw new InvalidOperationException("Not initialized");
            }
            // An empty or null key falls back to the default key. Null or empty cipher text
            // returns null without decrypting.
            return string.IsNullOrEmpty(cipherText) ? null : AESEncryptor.DecryptStringAES(cipherText, !string.IsNullOrEmpty(encryptionKey) ? encryptionKey : DefaultKey);
        }

        /// <summary>
        /// Hashing is delegated to MasterPasswordProvider. The V7 variant is used only by
        /// VerifyPassword to recognize and upgrade older stored hashes.
        /// </summary>
        private static string GetPasswordHash(string password)
        {
            return MasterPasswordProvider.GetPasswordHash(password);
        }

        private static string GetV7PasswordHash(string password)
        {
            return MasterPasswordProvider.GetV7PasswordHash(password);
        }
    }
}
