/*
 * Maps the three AES options for EC key pairs to BouncyCastle tags and to labels, and marks which
 * option is recommended. Both conversions throw NotSupportedException, naming the value, for
 * anything outside AES-128, AES-192 and AES-256.
 */
using Org.BouncyCastle.Bcpg;
using System;

namespace RenriVel.Security;

public static class PGPKeyPairECEncryptionAlgorithmExtensions
{
    /// <summary>
    /// PGPKeyPairECGenerationParameters calls this when its SymmetricKeyAlgorithm interface
    /// property is read, so an unsupported value fails at that point and not in its constructor.
    /// </summary>
    public static SymmetricKeyAlgorithmTag ToBcpg(this PGPKeyPairECEncryptionAlgorithm algorithm)
    {
        SymmetricKeyAlgorithmTag symmetricKeyAlgorithm;

        switch (algorithm)
        {
            case PGPKeyPairECEncryptionAlgorithm.Aes128:
                symmetricKeyAlgorithm = SymmetricKeyAlgorithmTag.Aes128;
                break;

            case PGPKeyPairECEncryptionAlgorithm.Aes192:
                symmetricKeyAlgorithm = SymmetricKeyAlgorithmTag.Aes192;
                break;

            case PGPKeyPairECEncryptionAlgorithm.Aes256:
                symmetricKeyAlgorithm = SymmetricKeyAlgorithmTag.Aes256;
                break;

            default:
                throw new NotSupportedException($"The algorithm '{algorithm}' is not supported.");
        }
        return symmetricKeyAlgorithm;
    }

    /// <summary>
    /// The labels use a space, as in "AES 128", unlike the hyphenated labels in
    /// PGPEncryptSymmetricAlgorithmExtensions.
    /// </summary>
    public static string ToDisplayString(this PGPKeyPairECEncryptionAlgorithm algorithm)
    {
        string displayName;

        switch (algorithm)
        {
            case PGPKeyPairECEncryptionAlgorithm.Aes128:
                displayName = "AES 128";
                break;

            case PGPKeyPairECEncryptionAlgorithm.Aes192:
                displayName = "AES 192";
                break;

            case PGPKeyPairECEncryptionAlgorithm.Aes256:
                displayName = "AES 256";
                break;

            default:
                throw new NotSupportedException($"The algorithm '{algorithm}' is not supported.");
        }
        return displayName;
    }

    /// <summary>
    /// Never returns false: Aes256 gives true and every other value gives null, meaning no
    /// preference either way.
    /// </summary>
    public static bool? IsRecommended(this PGPKeyPairECEncryptionAlgorithm algorithm)
    {
        return algorithm switch
        {
            PGPKeyPairECEncryptionAlgorithm.Aes256 => true,
            _ => null //no difference between AES-128 and AES-192
        };
    }
}
