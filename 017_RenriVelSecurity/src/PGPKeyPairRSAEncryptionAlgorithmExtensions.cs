/*
 * Maps the three AES options for RSA key pairs to BouncyCastle tags and to labels, and marks which
 * option is recommended. It mirrors the EC version but works on its own enum, so the two must be
 * changed together. Values outside the three AES sizes throw NotSupportedException, naming the
 * value.
 */
using Org.BouncyCastle.Bcpg;
using System;

namespace RenriVel.Security;

public static class PGPKeyPairRSAEncryptionAlgorithmExtensions
{
    /// <summary>
    /// PGPKeyPairRSAGenerationParameters calls this when its SymmetricKeyAlgorithm interface
    /// property is read, so a bad value surfaces there and not in its constructor.
    /// </summary>
    public static SymmetricKeyAlgorithmTag ToBcpg(this PGPKeyPairRSAEncryptionAlgorithm algorithm)
    {
        SymmetricKeyAlgorithmTag symmetricKeyAlgorithm;

        switch (algorithm)
        {
            case PGPKeyPairRSAEncryptionAlgorithm.Aes128:
                symmetricKeyAlgorithm = SymmetricKeyAlgorithmTag.Aes128;
                break;

            case PGPKeyPairRSAEncryptionAlgorithm.Aes192:
                symmetricKeyAlgorithm = SymmetricKeyAlgorithmTag.Aes192;
                break;

            case PGPKeyPairRSAEncryptionAlgorithm.Aes256:
                symmetricKeyAlgorithm = SymmetricKeyAlgorithmTag.Aes256;
                break;

            default:
                throw new NotSupportedException($"The algorithm '{algorithm}' is not supported.");
        }
        return symmetricKeyAlgorithm;
    }

    /// <summary>
    /// The labels use a space, for example Aes192 gives "AES 192".
    /// </summary>
    public static string ToDisplayString(this PGPKeyPairRSAEncryptionAlgorithm algorithm)
    {
        string displayName;

        switch (algorithm)
        {
            case PGPKeyPairRSAEncryptionAlgorithm.Aes128:
                displayName = "AES 128";
                break;

            case PGPKeyPairRSAEncryptionAlgorithm.Aes192:
                displayName = "AES 192";
                break;

            case PGPKeyPairRSAEncryptionAlgorithm.Aes256:
                displayName = "AES 256";
                break;

            default:
                throw new NotSupportedException($"The algorithm '{algorithm}' is not supported.");
        }
        return displayName;
    }

    /// <summary>
    /// Never returns false: Aes256 gives true and every other value gives null.
    /// </summary>
    public static bool? IsRecommended(this PGPKeyPairRSAEncryptionAlgorithm algorithm)
    {
        return algorithm switch
        {
            PGPKeyPairRSAEncryptionAlgorithm.Aes256 => true,
            _ => null //no difference between AES-128 and AES-192
        };
    }
}
