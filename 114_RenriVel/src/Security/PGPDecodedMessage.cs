using System;

namespace RenriVel.Security
{
    /// <summary>
    /// Result flags for decoding one PGP message; both error checks read these, so they must be
    /// filled before calling them.
    /// </summary>
    public class PGPDecodedMessage
    {
        public string Message;

        public bool IsEncrypted;
        public bool IsMessageFormatOk;
        public bool IsEncryptionKeyAvailable;
        public bool IsEncryptionKeyPasswordOk;
        public string EncryptionKeyId;
        public string EncryptionKeyAlgorithm; // encryption algorithm of an asymmetric encryption key
        public int EncryptionKeySize;         // key size/length of of an asymmetric encryption key
        public string EncryptionKeyUserId;
        public string EncryptionSymmetricAlgorithm; // Symmetric algorithm encrypted message body is encoded with
        public bool IsDecryptedSuccessfuly;
        public bool HasIntegrityProtection;
        public bool IsIntegrityVerified;

        public bool IsSigned;
        public bool IsSignatureFormatOk;
        public bool IsSignatureKeyAvailable;
        public string SignatureKeyAlgorithm; // encryption algorithm of an asymmetric signature key
        public string SignatureHashAlgorithm; // algorithm (of the hash) used to calculate the message signature (digest)
        public string SignatureKeyId;
        public DateTime SignatureCreationTime;
        public string SignatureKeyUserId;
        public bool IsSignatureKeyUserIdMatching;
        public DateTime? PublicKeyExpirationDate;
        public bool? IsPublicKeyInValidityPeriod;
        public DateTime? PublicKeyCreationDate;

        public bool IsSignatureVerified;

        public bool HasAnySignatureErrors()
        {
            // A signed message is in error unless the signature verified, the key is in its
            // validity period (unknown counts as valid), and the key user ID matches.
            return IsSigned
                   && (!(IsSignatureVerified
                        && (!IsPublicKeyInValidityPeriod.HasValue || IsPublicKeyInValidityPeriod.Value))
                       || !IsSignatureKeyUserIdMatching);
        }

        public bool HasAnyEncryptionErrors()
        {
            // An encrypted message is also in error when it has neither a signature nor integrity
            // protection, even if decryption succeeded.
            return IsEncrypted
                   && (!(IsMessageFormatOk && IsDecryptedSuccessfuly
                         && (!IsPublicKeyInValidityPeriod.HasValue || IsPublicKeyInValidityPeriod.Value)
                         && (!HasIntegrityProtection || IsIntegrityVerified))
                       || (!IsSigned && !HasIntegrityProtection));
        }
    }
}
