using System;
using RenriVel.Resources;
using RenriVel.Utils;

namespace RenriVel.Security
{
    /// <summary>
    /// Exception indicating that no passphrase for a private key is available.
    /// </summary>
    /// <remarks>
    /// This exception indicates that no passphrase for a private key is available.
    /// </remarks>
    public class NoPassphraseException : Exception
    {
        /// <summary>
        /// Creates a NoPassphraseException.
        /// </summary>
        public NoPassphraseException(long keyId, string userId) : base(string.Format(Security_base.PasswordForPrivateKey, keyId))
        {
            // The message shows only the key ID; the user ID is kept for callers.
            KeyId = keyId;
            UserId = userId;
        }

        #region Properties
        /// <summary>Private key ID</summary>
        public long KeyId { get; private set; }

        /// <summary>First User ID of the key (this is usually the email address).</summary>
        public string UserId { get; private set; }

        #endregion
    }
}
