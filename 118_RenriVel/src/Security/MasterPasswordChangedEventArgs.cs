using System;
namespace RenriVel.Security
{
    /// <summary>
    /// For sending event arguments when master password has been changed and re-encrypting is needed.
    /// </summary>
    public class MasterPasswordChangedEventArgs : EventArgs
    {
        private readonly string oldEncryptionPassword;
        private readonly IMasterPasswordManager masterPasswordManager;

        /// <summary>
        /// Create a new instance of <see cref="MasterPasswordChangedEventArgs"/>.
        /// </summary>
        /// <param name="masterPasswordManager">Master password manager instance.</param>
        /// <param name="oldPassword">Old master password.</param>
        public MasterPasswordChangedEventArgs(IMasterPasswordManager masterPasswordManager, string oldPassword)
        {
            oldEncryptionPassword = oldPassword;
            this.masterPasswordManager = masterPasswordManager;
        }

        /// <summary>
        /// Create a new instance of <see cref="MasterPasswordChangedEventArgs"/>.
        /// </summary>
        public MasterPasswordChangedEventArgs()
        {
        }

        /// <summary>
        /// Re-encrypts a encrypted string.
        /// </summary>
        /// <param name="cipherText">Encrypted string using old master password.</param>
        /// <returns>Re-encrypted string using new master password, or an empty string if it cannot be decrypted or encrypted.</returns>
        public string Reencrypt(string cipherText)
        {
            string decryptedString;
            try
            {
                decryptedString = masterPasswordManager.Decrypt(cipherText, oldEncryptionPassword);
            }
            catch (Exception)
            {
                return string.Empty;
            }
            // A null result from Encrypt is also turned into an empty string, so callers never get
            // null.
            return masterPasswordManager.Encrypt(decryptedString) ?? String.Empty;
        }

        /// <summary>
        /// Returns what type the password change is.
        /// </summary>
        public MasterPasswordChange ChangeType { get; set; }
    }
}
