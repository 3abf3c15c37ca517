using System;

namespace RenriVel.Security
{
    /// <summary>
    /// Arguments for PassphraseRequest event.
    /// </summary>
    public class PassphraseEventArgs : EventArgs
    {
        #region Properties
        /// <summary>Private key ID</summary>
        public long KeyId { get; private set; }

        /// <summary>First User ID of the key (this is usually the email address).</summary>
        public string UserId { get; private set; }

        /// <summary>Whether the passphrase request was cancelled.</summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Private key passphrase.
        /// </summary>
        public string Passphrase { get; set; }
        #endregion


        /// <summary>
        /// Constructor.
        /// </summary>
        public PassphraseEventArgs(long keyId, string userId)
        {
            // Handlers set Passphrase, or set Cancel to abandon the request; both start unset.
            KeyId = keyId;
            UserId = userId;
        }
    }
}
