/*
 * Provides the IPGPKeyPairGenerationParameters for an RSA key pair, where signing and encryption
 * both use the RsaGeneral tag and the same generator settings. The key size comes from Strength,
 * and the AES and hash choices are converted to BouncyCastle tags only when the interface
 * properties are read. Each getter returns its own new generator, so the signing key and the
 * encryption key are separate keys.
 */
using Org.BouncyCastle.Bcpg;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;

namespace RenriVel.Security;

public class PGPKeyPairRSAGenerationParameters : IPGPKeyPairGenerationParameters
{
    public PGPKeyPairRSAStrength Strength
    {
        get;
    }

    public PGPKeyPairRSAEncryptionAlgorithm EncryptionAlgorithm
    {
        get;
    }

    public PGPKeyPairRSAHashAlgorithm HashAlgorithm
    {
        get;
    }

    /// <summary>
    /// RsaGeneral is the RSA tag that allows both encryption and signing, so both roles report it.
    /// </summary>
    PublicKeyAlgorithmTag IPGPKeyPairGenerationParameters.SignPublicKeyAlgorithm => PublicKeyAlgorithmTag.RsaGeneral;

    PublicKeyAlgorithmTag IPGPKeyPairGenerationParameters.EncryptPublicKeyAlgorithm => PublicKeyAlgorithmTag.RsaGeneral;

    SymmetricKeyAlgorithmTag IPGPKeyPairGenerationParameters.SymmetricKeyAlgorithm => EncryptionAlgorithm.ToBcpg();

    HashAlgorithmTag IPGPKeyPairGenerationParameters.HashAlgorithm => HashAlgorithm.ToBcpg();

    public PGPKeyPairRSAGenerationParameters(
        PGPKeyPairRSAStrength strength,
        PGPKeyPairRSAEncryptionAlgorithm encryptionAlgorithm,
        PGPKeyPairRSAHashAlgorithm hashAlgorithm)
    {
        Strength = strength;
        EncryptionAlgorithm = encryptionAlgorithm;
        HashAlgorithm = hashAlgorithm;
    }

    Org.BouncyCastle.Crypto.IAsymmetricCipherKeyPairGenerator IPGPKeyPairGenerationParameters.GetSignKeyGenerator()
    {
        return GetGenerator();
    }

    Org.BouncyCastle.Crypto.IAsymmetricCipherKeyPairGenerator IPGPKeyPairGenerationParameters.GetEncryptKeyGenerator()
    {
        return GetGenerator();
    }

    /// <summary>
    /// The public exponent is 0x10001 (65537), and the Strength enum's numeric value is passed
    /// directly as the modulus length in bits. The final 25 is the certainty used by BouncyCastle's
    /// prime tests.
    /// </summary>
    private Org.BouncyCastle.Crypto.IAsymmetricCipherKeyPairGenerator GetGenerator()
    {
        var gen = GeneratorUtilities.GetKeyPairGenerator("RSA");
        gen.Init(new RsaKeyGenerationParameters(
                BigInteger.ValueOf(0x10001),
                new SecureRandom(),
                (int)Strength,
                25));
        return gen;
    }
}
