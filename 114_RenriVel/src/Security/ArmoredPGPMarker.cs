using System;

namespace RenriVel.Security
{
    /// <summary>
    /// Recognises an ASCII-armored OpenPGP block (RFC 4880, section 6.2) by its header line.
    /// </summary>
    public static class ArmoredPGPMarker
    {
        public const string MessageBegin = "-----BEGIN PGP MESSAGE-----";
        public const string SignedMessageBegin = "-----BEGIN PGP SIGNED MESSAGE-----";

        /// <summary>
        /// Whether the text holds an armored (encrypted or signed) PGP message.
        /// </summary>
        public static bool IsPgpMessage(string text)
            => text != null && text.IndexOf(MessageBegin, StringComparison.Ordinal) >= 0;

        /// <summary>
        /// Whether the text holds a cleartext-signed PGP message.
        /// </summary>
        public static bool IsCleartextSignedMessage(string text)
            => text != null && text.IndexOf(SignedMessageBegin, StringComparison.Ordinal) >= 0;
    }
}
