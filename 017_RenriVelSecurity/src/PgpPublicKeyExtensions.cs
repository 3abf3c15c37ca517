/*
 * Works out when an OpenPGP public key expires by reading the key-expiration subpacket from its
 * newest matching self-signature. IsExpired and GetValidTo both build on
 * GetValidSecondsWorkaround. A result of zero seconds means the key never expires and is returned
 * as DateTime.MaxValue.
 */
using Org.BouncyCastle.Bcpg.OpenPgp;
using System;
using System.Linq;

namespace RenriVel.Security;

public static class PgpPublicKeyExtensions
{
    /// <summary>
    /// The order sets precedence: the first certification type that has a self-signature decides
    /// the master key's expiry.
    /// </summary>
    private static readonly int[] MasterKeyCertificationTypes =
    {
        PgpSignature.PositiveCertification,
        PgpSignature.CasualCertification,
        PgpSignature.NoCertification,
        PgpSignature.DefaultCertification
    };

    /// <summary>
    /// The check runs against the current UTC time unless another time is given. The window is
    /// inclusive at creation and exclusive at expiry; for example, with a validity of 3600 seconds
    /// the key counts as expired exactly 3600 seconds after CreationTime.
    /// </summary>
    public static bool IsExpired(this PgpPublicKey publicKey, DateTime? effectiveDateTime = null)
    {
        effectiveDateTime ??= DateTime.UtcNow;
        var created = publicKey.CreationTime;
        var validSeconds = publicKey.GetValidSecondsWorkaround();
        var validTo = (validSeconds == 0)
            ? DateTime.MaxValue
            : created.AddSeconds(validSeconds);

        return effectiveDateTime < created || effectiveDateTime >= validTo;
    }

    public static DateTime GetValidTo(this PgpPublicKey publicKey)
    {
        var validSeconds = publicKey.GetValidSecondsWorkaround();
        if (validSeconds == 0)
            return DateTime.MaxValue;

        return publicKey.CreationTime.AddSeconds(validSeconds);
    }

    //Workaround for https://github.com/bcgit/bc-csharp/issues/840
    public static long GetValidSecondsWorkaround(this PgpPublicKey publicKey)
    {
        // Version 3 and older keys store their validity in the key itself, so BouncyCastle's own
        // GetValidSeconds is used for them.
        if (publicKey.Version <= 3)
            return publicKey.GetValidSeconds();

        // Master keys take the expiry from a certification they signed themselves; subkeys take it
        // from a subkey-binding signature, whoever signed it.
        if (publicKey.IsMasterKey)
        {
            for (int i = 0; i != MasterKeyCertificationTypes.Length; ++i)
            {
                long seconds = GetExpirationTimeFromSig(publicKey,
                    true, MasterKeyCertificationTypes[i]);
                if (seconds >= 0L)
                    return seconds;
            }
        }
        else
        {
            long seconds = GetExpirationTimeFromSig(publicKey,
                false, PgpSignature.SubkeyBinding);
            if (seconds >= 0)
                return seconds;
        }

        // If no qualifying signature is found, the result is 0, which callers treat as no expiry.
        return 0L;
    }

    /// <summary>
    /// Signatures are checked newest first, so a later self-signature overrides an earlier one. A
    /// match without hashed subpackets yields 0. The method returns -1 only when no signature
    /// matches, which lets the caller tell a missing signature apart from one that sets no expiry.
    /// </summary>
    private static long GetExpirationTimeFromSig(PgpPublicKey publicKey, bool selfSigned, int signatureType)
    {
        foreach (PgpSignature sig in publicKey.GetSignaturesOfType(signatureType).Cast<PgpSignature>().OrderByDescending(s => s.CreationTime))
        {
            if (!selfSigned || sig.KeyId == publicKey.KeyId)
            {
                PgpSignatureSubpacketVector sv = sig.GetHashedSubPackets();
                return sv == null ? 0L : sv.GetKeyExpirationTime();
            }
        }

        return -1;
    }
}
