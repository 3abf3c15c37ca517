/*
 * Supplies what PGP key pair generation needs: separate BouncyCastle generators for the signing
 * and encryption keys, their matching OpenPGP public key algorithm tags, and symmetric and hash
 * algorithm choices.
 */
using Org.BouncyCastle.Bcpg;
using Org.BouncyCastle.Crypto;

namespace RenriVel.Security;

public interface IPGPKeyPairGenerationParameters
{
    IAsymmetricCipherKeyPairGenerator GetSignKeyGenerator();
    IAsymmetricCipherKeyPairGenerator GetEncryptKeyGenerator();

    PublicKeyAlgorithmTag SignPublicKeyAlgorithm { get; }
    PublicKeyAlgorithmTag EncryptPublicKeyAlgorithm { get; }

    SymmetricKeyAlgorithmTag SymmetricKeyAlgorithm { get; }
    HashAlgorithmTag HashAlgorithm { get; }
}
