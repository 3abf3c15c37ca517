/*
 * Converts the hash choice for EC key pairs to a label and to a BouncyCastle HashAlgorithmTag, and
 * rates each choice. Both conversions throw NotSupportedException for values other than SHA-256,
 * SHA-384 and SHA-512.
 */
using Org.BouncyCastle.Bcpg;
using System;

namespace RenriVel.Security;

public static class PGPKeyPairECHashAlgorithmExtensions
{
    public static string ToDisplayString(this PGPKeyPairECHashAlgorithm algorithm)
    {
        return algorithm switch
        {
            PGPKeyPairECHashAlgorithm.SHA256 => "SHA-256",
            PGPKeyPairECHashAlgorithm.SHA384 => "SHA-384",
            PGPKeyPairECHashAlgorithm.SHA512 => "SHA-512",
            _ => throw new NotSupportedException("Unsupported hash algorithm")
        };
    }

    /// <summary>
    /// Read through the HashAlgorithm interface property of PGPKeyPairECGenerationParameters; for
    /// example, SHA384 gives HashAlgorithmTag.Sha384.
    /// </summary>
    public static HashAlgorithmTag ToBcpg(this PGPKeyPairECHashAlgorithm hashAlgorithm)
    {
        return hashAlgorithm switch
        {
            PGPKeyPairECHashAlgorithm.SHA256 => HashAlgorithmTag.Sha256,
            PGPKeyPairECHashAlgorithm.SHA384 => HashAlgorithmTag.Sha384,
            PGPKeyPairECHashAlgorithm.SHA512 => HashAlgorithmTag.Sha512,
            _ => throw new NotSupportedException("Unsupported hash algorithm")
        };
    }

    /// <summary>
    /// Only SHA256 returns true; the other values return null rather than false.
    /// </summary>
    public static bool? IsRecommended(this PGPKeyPairECHashAlgorithm algorithm)
    {
        return algorithm switch
        {
            PGPKeyPairECHashAlgorithm.SHA256 => true,
            _ => null //no difference in strength like there is for the various key sizes of RSA
        };
    }
}
