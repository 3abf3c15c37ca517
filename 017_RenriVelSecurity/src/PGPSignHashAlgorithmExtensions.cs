/*
 * Maps the four supported signing hash algorithms to a display name and to a BouncyCastle tag, and
 * maps a tag back. The forward conversions throw NotSupportedException for any other enum value.
 * The reverse conversion reports failure through its return value instead.
 */
using Org.BouncyCastle.Bcpg;

namespace RenriVel.Security;

// Translates between the PGPSignHashAlgorithm enum and BouncyCastle's matching HashAlgorithmTag.
public static class PGPSignHashAlgorithmExtensions
{
    /// <summary>
    /// Gives hyphenated names, so SHA256 becomes "SHA-256".
    /// </summary>
    public static string ToDisplayString(this PGPSignHashAlgorithm algorithm)
    {
        return algorithm switch
        {
            PGPSignHashAlgorithm.SHA1 => "SHA-1",
            PGPSignHashAlgorithm.SHA256 => "SHA-256",
            PGPSignHashAlgorithm.SHA384 => "SHA-384",
            PGPSignHashAlgorithm.SHA512 => "SHA-512",
            _ => throw new System.NotSupportedException("Unsupported algorithm")
        };
    }

    public static HashAlgorithmTag ToBcpg(this PGPSignHashAlgorithm algorithm)
    {
        return algorithm switch
        {
            PGPSignHashAlgorithm.SHA1 => HashAlgorithmTag.Sha1,
            PGPSignHashAlgorithm.SHA256 => HashAlgorithmTag.Sha256,
            PGPSignHashAlgorithm.SHA384 => HashAlgorithmTag.Sha384,
            PGPSignHashAlgorithm.SHA512 => HashAlgorithmTag.Sha512,
            _ => throw new System.NotSupportedException("Unsupported algorithm")
        };
    }

    /// <summary>
    /// Returns true for any value without inspecting it, even an undefined enum value that the two
    /// conversions above would throw on.
    /// </summary>
    public static bool IsSupported(this PGPSignHashAlgorithm algorithm) => true;

    public static bool TryFromBcpg(this HashAlgorithmTag tag, out PGPSignHashAlgorithm algorithm)
    {
        switch (tag)
        {
            case HashAlgorithmTag.Sha1:
                algorithm = PGPSignHashAlgorithm.SHA1;
                return true;
            case HashAlgorithmTag.Sha256:
                algorithm = PGPSignHashAlgorithm.SHA256;
                return true;
            case HashAlgorithmTag.Sha384:
                algorithm = PGPSignHashAlgorithm.SHA384;
                return true;
            case HashAlgorithmTag.Sha512:
                algorithm = PGPSignHashAlgorithm.SHA512;
                return true;
            // Any other tag gives false; algorithm is set to SHA1 only because an out parameter
            // must be assigned on every path, so callers must check the return value before using
            // it.
            default:
                algorithm = PGPSignHashAlgorithm.SHA1;
                return false;
        }
    }
}
