/*
 * Works out when an OpenPGP public key expires. GetValidTo and IsExpired both rest on
 * GetValidSecondsWorkaround, which yields a lifetime in seconds counted from the key's creation
 * time. For keys newer than version 3, that lifetime is read from the newest matching signature: a
 * self-certification for a master key, or a binding signature for a subkey. A lifetime of 0 means
 * the key never expires and maps to DateTime.MaxValue.
 */
using Org.BouncyCastle.Bcpg;
using Org.BouncyCastle.Bcpg.OpenPgp;
using System;
using System.Linq;

namespace RenriVel.Security
{
    internal static class PgpPublicKeyExtensions
    {
        /// <summary>
        /// The order matters, because the first type that has a usable signature decides the
        /// lifetime.
        /// </summary>
        private static readonly int[] MasterKeyCertificationTypes = new int[]
        {
            PgpSignature.PositiveCertification,
            PgpSignature.CasualCertification,
            PgpSignature.NoCertification,
            PgpSignature.DefaultCertification
        };

        /// <summary>
        /// The key counts as valid only in the window from creation up to, but not including,
        /// creation plus its lifetime. For example, a key with 86400 valid seconds is expired
        /// before its creation time and again from exactly one day after it. A null date means now,
        /// in UTC.
        /// </summary>
        public static bool IsExpired(this PgpPublicKey publicKey, DateTime? effectiveDateTime = null)
        {
            if (!effectiveDateTime.HasValue)
                effectiveDateTime = DateTime.UtcNow;

            var creationTime = publicKey.CreationTime;
            var validSeconds = publicKey.GetValidSecondsWorkaround();
            var validTo = validSeconds == 0 ? DateTime.MaxValue : creationTime.AddSeconds(validSeconds);

            return effectiveDateTime.Value < creationTime || effectiveDateTime.Value >= validTo;
        }

        public static DateTime GetValidTo(this PgpPublicKey publicKey)
        {
            var validSeconds = publicKey.GetValidSecondsWorkaround();
            var validTo = validSeconds == 0 ? DateTime.MaxValue : publicKey.CreationTime.AddSeconds(validSeconds);

            return validTo;
        }

        public static long GetValidSecondsWorkaround(this PgpPublicKey publicKey)
        {
            // Version 3 and older keys use the library's own value.
            if (publicKey.Version <= 3)
                return publicKey.GetValidSeconds();

            if (publicKey.IsMasterKey)
            {
                for (int i = 0; i != MasterKeyCertificationTypes.Length; i++)
                {
                    long seconds = GetExpirationTimeFromSig(publicKey, true, MasterKeyCertificationTypes[i]);

                    // A result of -1 means no signature of this type was found. Any value of 0 or
                    // more ends the search, even 0.
                    if (seconds >= 0)
                        return seconds;
                }
            }
            else
            {
                long seconds = GetExpirationTimeFromSig(publicKey, false, PgpSignature.SubkeyBinding);

                if (seconds >= 0)
                    return seconds;
            }

            // No matching signature at all yields 0, which callers treat as never expiring.
            return 0;
        }

        private static long GetExpirationTimeFromSig(PgpPublicKey publicKey, bool selfSigned, int signatureType)
        {
            // Signatures are read newest first, so only the most recent one decides.
            foreach (PgpSignature sig in publicKey.GetSignaturesOfType(signatureType).Cast<PgpSignature>()
                                              .OrderByDescending(s => s.CreationTime))
            {
                // For a master key, certifications made by other keys are skipped, so only the
                // key's own self-signatures count.
                if (selfSigned && sig.KeyId != publicKey.KeyId)
                    continue;

                PgpSignatureSubpacketVector hashed = sig.GetHashedSubPackets();

                if (hashed != null)
                {
                    return hashed.GetKeyExpirationTime();
                }

                // A newest signature without hashed subpackets gives 0, meaning no expiry, instead
                // of falling back to an older signature.
                return 0;
            }

            return -1;
        }
    }
}
