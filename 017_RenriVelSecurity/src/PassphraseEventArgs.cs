/*
 * Event data through which a handler supplies a key's passphrase or cancels; Cancel starts false
 * and Passphrase starts null.
 */
using System;

namespace RenriVel.Security
{
    public class PassphraseEventArgs : EventArgs
    {
        public PassphraseEventArgs( long keyId, string userId )
        {
            KeyId = keyId;
            UserId = userId;
        }
        public long KeyId { get; private set; }
        public string UserId { get; private set; }
        public bool Cancel { get; set; } = false;
        public string Passphrase { get; set; } = null;
    }
}
