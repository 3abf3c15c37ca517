/*
 * Converts the hash choice for RSA key pairs to a label and to a BouncyCastle HashAlgorithmTag,
 * and rates each choice. Both conversions throw NotSupportedException for values other than
 * SHA-256, SHA-384 and SHA-512.
 */
using Org.BouncyCastle.Bcpg;
using System;

namespace RenriVel.Security;

public static class PGPKeyPairRSAHashAlgorithmExtensions
{
    public static string ToDisplayString(this PGPKeyPairRSAHashAlgorithm algorithm)
    {
        return algorithm switch
        {
            PGPKeyPairRSAHashAlgorithm.SHA256 => "SHA-256",
            PGPKeyPairRSAHashAlgorithm.SHA384 => "SHA-384",
            PGPKeyPairRSAHashAlgorithm.SHA512 => "SHA-512",
            _ => throw new NotSupportedException("Unsupported hash algorithm")
        };
    }

    /// <summary>
    /// Read through the HashAlgorithm interface property of PGPKeyPairRSAGenerationParameters; for
    /// example, SHA512 gives HashAlgorithmTag.Sha512.
    /// </summary>
    public static HashAlgorithmTag ToBcpg(this PGPKeyPairRSAHashAlgorithm hashAlgorithm)
    {
        return hashAlgorithm switch
        {
            PGPKeyPairRSAHashAlgorithm.SHA256 => HashAlgorithmTag.Sha256,
            PGPKeyPairRSAHashAlgorithm.SHA384 => HashAlgorithmTag.Sha384,
            PGPKeyPairRSAHashAlgorithm.SHA512 => HashAlgorithmTag.Sha512,
            _ => throw new NotSupportedException("Unsupported hash algorithm")
        };
    }

    /// <summary>
    /// Only SHA256 returns true; SHA384 and SHA512 return null, never false.
    /// </summary>
    public static bool? IsRecommended(this PGPKeyPairRSAHashAlgorithm algorithm)
    {
        return algorithm switch
        {
            PGPKeyPairRSAHashAlgorithm.SHA256 => true,
            _ => null //no difference in strength like there is for the various key sizes of RSA
        };
    }
}
