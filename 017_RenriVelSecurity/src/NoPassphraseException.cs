/*
 * Raised when no passphrase is available for a private key; the message shows the key id.
 */
using System;

namespace RenriVel.Security
{
    public class NoPassphraseException(long keyId, string userId) : Exception(string.Format(Resources.Security_base.PasswordForPrivateKey, keyId))
    {
        public long KeyId { get; private set; } = keyId;

        public string UserId { get; private set; } = userId;
    }
}
