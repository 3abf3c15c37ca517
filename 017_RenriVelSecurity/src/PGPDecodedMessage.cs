/*
 * Collects what decoding a PGP message found out about encryption and signing; two methods turn
 * these fields into error verdicts.
 */
using System;

namespace RenriVel.Security;

public class PGPDecodedMessage
{
        public string Message;
        public bool IsEncrypted;
        public bool IsMessageFormatOk;
        public bool IsEncryptionKeyAvailable;
        public bool IsEncryptionKeyPasswordOk;
        public string EncryptionKeyId;
        public string EncryptionKeyAlgorithm;
        public int EncryptionKeySize;
        public string EncryptionKeyUserId;
        public string EncryptionSymmetricAlgorithm;
        public bool IsDecryptedSuccessfuly;
        public bool HasIntegrityProtection;
        public bool IsIntegrityVerified;
        public bool IsSigned;
        public bool IsSignatureFormatOk;
        public bool IsSignatureKeyAvailable;
        public string SignatureKeyAlgorithm;
        public string SignatureHashAlgorithm;
        public string SignatureKeyId;
        public DateTime SignatureCreationTime;
        public string SignatureKeyUserId;
        public bool IsSignatureKeyUserIdMatching;
        public DateTime? PublicKeyExpirationDate;
        /// <summary>
        /// Null means validity was not determined, and both error checks treat null as no error.
        /// </summary>
        public bool? IsPublicKeyInValidityPeriod;
        public DateTime? PublicKeyCreationDate;
        public bool IsSignatureVerified;

        /// <summary>
        /// Unsigned messages never report signature errors. A signed message fails if it is
        /// unverified, its key is known to be outside its validity period, or its user id does not
        /// match.
        /// </summary>
        public bool HasAnySignatureErrors()
        {
            return IsSigned &&
                (!IsSignatureVerified ||
                 (IsPublicKeyInValidityPeriod.HasValue && IsPublicKeyInValidityPeriod.Value == false) ||
                 IsSignatureKeyUserIdMatching == false);
        }

        /// <summary>
        /// An encrypted message also counts as faulty when it has neither a signature nor integrity
        /// protection. For example, encrypted, decrypted successfully, unsigned and without
        /// integrity protection gives true.
        /// </summary>
        public bool HasAnyEncryptionErrors()
        {
            return IsEncrypted &&
                (!IsMessageFormatOk ||
                 !IsDecryptedSuccessfuly ||
                 (IsPublicKeyInValidityPeriod.HasValue && IsPublicKeyInValidityPeriod.Value == false) ||
                 (HasIntegrityProtection && !IsIntegrityVerified) ||
                 (!IsSigned && !HasIntegrityProtection));
        }
}
