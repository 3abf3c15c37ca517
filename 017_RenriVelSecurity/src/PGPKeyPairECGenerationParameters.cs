/*
 * Provides the IPGPKeyPairGenerationParameters for an elliptic-curve key pair: an EdDSA signing
 * key made by an Ed25519 generator and an ECDH encryption key made by an X25519 generator. The
 * stored AES and hash choices are converted to BouncyCastle tags only when the interface
 * properties are read, so an unsupported value throws at that point. Each generator getter builds
 * and initializes a new generator with its own SecureRandom.
 */
using Org.BouncyCastle.Bcpg;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Security;

namespace RenriVel.Security;

public class PGPKeyPairECGenerationParameters : IPGPKeyPairGenerationParameters
{
    public PGPKeyPairECEncryptionAlgorithm EncryptionAlgorithm
    {
        get;
    }

    public PGPKeyPairECHashAlgorithm HashAlgorithm
    {
        get;
    }

    /// <summary>
    /// These interface members are implemented explicitly, so they are reachable only through an
    /// IPGPKeyPairGenerationParameters reference.
    /// </summary>
    PublicKeyAlgorithmTag IPGPKeyPairGenerationParameters.SignPublicKeyAlgorithm => PublicKeyAlgorithmTag.EdDsa;

    PublicKeyAlgorithmTag IPGPKeyPairGenerationParameters.EncryptPublicKeyAlgorithm => PublicKeyAlgorithmTag.ECDH;

    SymmetricKeyAlgorithmTag IPGPKeyPairGenerationParameters.SymmetricKeyAlgorithm => EncryptionAlgorithm.ToBcpg();

    HashAlgorithmTag IPGPKeyPairGenerationParameters.HashAlgorithm => HashAlgorithm.ToBcpg();

    public PGPKeyPairECGenerationParameters(
        PGPKeyPairECEncryptionAlgorithm encryptionAlgorithm,
        PGPKeyPairECHashAlgorithm hashAlgorithm)
    {
        EncryptionAlgorithm = encryptionAlgorithm;
        HashAlgorithm = hashAlgorithm;
    }

    Org.BouncyCastle.Crypto.IAsymmetricCipherKeyPairGenerator IPGPKeyPairGenerationParameters.GetSignKeyGenerator()
    {
        // The curve fixes the key size, so 0 is passed as the strength.
        var gen = GeneratorUtilities.GetKeyPairGenerator("Ed25519");
        gen.Init(new Org.BouncyCastle.Crypto.KeyGenerationParameters(
            new SecureRandom(),
            0));
        return gen;
    }

    Org.BouncyCastle.Crypto.IAsymmetricCipherKeyPairGenerator IPGPKeyPairGenerationParameters.GetEncryptKeyGenerator()
    {
        // Uses the same initialization as the signing generator, but for X25519, which matches the
        // ECDH tag reported above.
        var gen = GeneratorUtilities.GetKeyPairGenerator("X25519");
        gen.Init(new Org.BouncyCastle.Crypto.KeyGenerationParameters(
            new SecureRandom(),
            0));
        return gen;
    }
}
