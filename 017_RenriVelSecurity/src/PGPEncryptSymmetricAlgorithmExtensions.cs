/*
 * Maps the program's symmetric cipher choice to a readable label and to BouncyCastle's
 * SymmetricKeyAlgorithmTag, and maps a tag back to that choice. All three methods handle the same
 * ten ciphers, so a cipher added to the enum must be added to every switch here. The two forward
 * mappings throw NotSupportedException for any other value, while the reverse mapping reports
 * failure through its return value and does not throw.
 */
using Org.BouncyCastle.Bcpg;
using System;

namespace RenriVel.Security;

public static class PGPEncryptSymmetricAlgorithmExtensions
{
    /// <summary>
    /// Returns a hyphenated label, for example Aes256 gives "AES-256" and TripleDes gives "3DES".
    /// An integer cast to the enum that matches no case throws NotSupportedException.
    /// </summary>
    public static string ToDisplayString(this PGPEncryptSymmetricAlgorithm algorithm)
    {
        return algorithm switch
        {
            PGPEncryptSymmetricAlgorithm.Aes256 => "AES-256",
            PGPEncryptSymmetricAlgorithm.Camellia256 => "Camellia-256",
            PGPEncryptSymmetricAlgorithm.Twofish => "Twofish",
            PGPEncryptSymmetricAlgorithm.Aes192 => "AES-192",
            PGPEncryptSymmetricAlgorithm.Camellia192 => "Camellia-192",
            PGPEncryptSymmetricAlgorithm.TripleDes => "3DES",
            PGPEncryptSymmetricAlgorithm.Aes128 => "AES-128",
            PGPEncryptSymmetricAlgorithm.Camellia128 => "Camellia-128",
            PGPEncryptSymmetricAlgorithm.Cast5 => "CAST5",
            PGPEncryptSymmetricAlgorithm.Blowfish => "Blowfish",
            _ => throw new NotSupportedException("Unsupported algorithm")
        };
    }

    /// <summary>
    /// Each case maps to the BouncyCastle tag with the same name, for example Camellia192 gives
    /// SymmetricKeyAlgorithmTag.Camellia192.
    /// </summary>
    public static SymmetricKeyAlgorithmTag ToBcpg(this PGPEncryptSymmetricAlgorithm algorithm)
    {
        return algorithm switch
        {
            PGPEncryptSymmetricAlgorithm.Aes256 => SymmetricKeyAlgorithmTag.Aes256,
            PGPEncryptSymmetricAlgorithm.Camellia256 => SymmetricKeyAlgorithmTag.Camellia256,
            PGPEncryptSymmetricAlgorithm.Twofish => SymmetricKeyAlgorithmTag.Twofish,
            PGPEncryptSymmetricAlgorithm.Aes192 => SymmetricKeyAlgorithmTag.Aes192,
            PGPEncryptSymmetricAlgorithm.Camellia192 => SymmetricKeyAlgorithmTag.Camellia192,
            PGPEncryptSymmetricAlgorithm.TripleDes => SymmetricKeyAlgorithmTag.TripleDes,
            PGPEncryptSymmetricAlgorithm.Aes128 => SymmetricKeyAlgorithmTag.Aes128,
            PGPEncryptSymmetricAlgorithm.Camellia128 => SymmetricKeyAlgorithmTag.Camellia128,
            PGPEncryptSymmetricAlgorithm.Cast5 => SymmetricKeyAlgorithmTag.Cast5,
            PGPEncryptSymmetricAlgorithm.Blowfish => SymmetricKeyAlgorithmTag.Blowfish,
            _ => throw new NotSupportedException("Unsupported algorithm")
        };
    }

    /// <summary>
    /// Converts a tag read from BouncyCastle back to the enum, returning false for tags outside the
    /// ten supported ciphers, such as Idea or Des.
    /// </summary>
    public static bool TryFromBcpg(this SymmetricKeyAlgorithmTag tag, out PGPEncryptSymmetricAlgorithm algorithm)
    {
        switch (tag)
        {
            case SymmetricKeyAlgorithmTag.Aes256: algorithm = PGPEncryptSymmetricAlgorithm.Aes256; return true;
            case SymmetricKeyAlgorithmTag.Camellia256: algorithm = PGPEncryptSymmetricAlgorithm.Camellia256; return true;
            case SymmetricKeyAlgorithmTag.Twofish: algorithm = PGPEncryptSymmetricAlgorithm.Twofish; return true;
            case SymmetricKeyAlgorithmTag.Aes192: algorithm = PGPEncryptSymmetricAlgorithm.Aes192; return true;
            case SymmetricKeyAlgorithmTag.Camellia192: algorithm = PGPEncryptSymmetricAlgorithm.Camellia192; return true;
            case SymmetricKeyAlgorithmTag.TripleDes: algorithm = PGPEncryptSymmetricAlgorithm.TripleDes; return true;
            case SymmetricKeyAlgorithmTag.Aes128: algorithm = PGPEncryptSymmetricAlgorithm.Aes128; return true;
            case SymmetricKeyAlgorithmTag.Camellia128: algorithm = PGPEncryptSymmetricAlgorithm.Camellia128; return true;
            case SymmetricKeyAlgorithmTag.Cast5: algorithm = PGPEncryptSymmetricAlgorithm.Cast5; return true;
            case SymmetricKeyAlgorithmTag.Blowfish: algorithm = PGPEncryptSymmetricAlgorithm.Blowfish; return true;
            // On failure the out value is Aes256 only because an out parameter must be assigned,
            // so callers must check the return value before using it.
            default: algorithm = PGPEncryptSymmetricAlgorithm.Aes256; return false;
        }
    }
}
