// RenriVel.Sync.Crypto: the end-to-end encryption of the sync service, which the first commit names but does
// not hold. The master key is PBKDF2-SHA256 of the password salted with the user name; the password hash
// sent to the server is one more PBKDF2 round of the master key salted with the password, so the server never
// sees the key; the user's symmetric key is wrapped with a key stretched from the master key (HKDF-Expand);
// data is encrypted with AES-256-GCM (nonce, ciphertext, tag) bound to associated data.
using System;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

namespace RenriVel.Sync.Crypto;

public sealed class Cryptography
{
    private const int KeySize = 32;
    private const int NonceSize = 12;
    private const int TagSize = 16;
    private const int MasterKeyIterations = 100_000;
    private static readonly byte[] StretchInfo = Encoding.UTF8.GetBytes("enc");
    private static readonly byte[] AsymmetricKeyAssociatedData = Encoding.UTF8.GetBytes("asymmetric key");
    private static readonly SecureRandom Random = new();

    /// <summary>Derives the master key from the password and the user name (trimmed, lower case).</summary>
    public MasterKey GetMasterKey(ReadOnlySpan<char> password, string userName)
    {
        byte[] passwordBytes = Encoding.UTF8.GetBytes(password.ToArray());
        try
        {
            byte[] salt = Encoding.UTF8.GetBytes((userName ?? string.Empty).Trim().ToLowerInvariant());
            return new MasterKey(Pbkdf2Sha256(passwordBytes, salt, MasterKeyIterations));
        }
        finally
        {
            CryptographicOperations.ZeroMemory(passwordBytes);
        }
    }

    /// <summary>The hash that proves the password to the server (Base64): one PBKDF2 round of the master key salted with the password.</summary>
    public string GetMasterPasswordHash(ReadOnlySpan<char> password, MasterKey masterKey)
    {
        byte[] passwordBytes = Encoding.UTF8.GetBytes(password.ToArray());
        try
        {
            byte[] hash = Pbkdf2Sha256(masterKey.Key, passwordBytes, 1);
            return Convert.ToBase64String(hash);
        }
        finally
        {
            CryptographicOperations.ZeroMemory(passwordBytes);
        }
    }

    public string GetMasterPasswordHash(string password, MasterKey masterKey) => GetMasterPasswordHash(password.AsSpan(), masterKey);

    /// <summary>The hash stored beside the protected symmetric key (hex SHA-256 of the master password hash).</summary>
    public string GetProtectedSymmetricKeyHash(string masterPasswordHash)
    {
        using var sha = SHA256.Create();
        byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(masterPasswordHash ?? string.Empty));
        var builder = new StringBuilder(hash.Length * 2);
        foreach (byte b in hash)
            builder.Append(b.ToString("x2"));
        return builder.ToString();
    }

    /// <summary>Stretches the master key into the key that wraps the user's symmetric key (HKDF-Expand, SHA-256).</summary>
    public StretchedMasterKey GetStretchedMasterKey(MasterKey masterKey)
    {
        using var hmac = new HMACSHA256(masterKey.Key);
        byte[] block = new byte[StretchInfo.Length + 1];
        Buffer.BlockCopy(StretchInfo, 0, block, 0, StretchInfo.Length);
        block[StretchInfo.Length] = 1;
        return new StretchedMasterKey(hmac.ComputeHash(block));
    }

    /// <summary>Makes a new random symmetric key for a new user.</summary>
    public UserSymmetricKey CreateSymmetricKey()
    {
        byte[] key = new byte[KeySize];
        Random.NextBytes(key);
        return new UserSymmetricKey(key);
    }

    /// <summary>Wraps the user's symmetric key with the stretched master key.</summary>
    public ProtectedSymmetricKeyDto EncryptSymmetricKey(UserSymmetricKey symmetricKey, StretchedMasterKey stretchedMasterKey, int version = 1)
    {
        byte[] encrypted = EncryptWithKey(symmetricKey.Key, stretchedMasterKey.Key, GetSymmetricKeyAssociatedData(version));
        return new ProtectedSymmetricKeyDto(Convert.ToBase64String(encrypted), version);
    }

    /// <summary>Unwraps the user's symmetric key; throws CryptographicException when the key does not fit.</summary>
    public UserSymmetricKey DecryptSymmetricKey(ProtectedSymmetricKey protectedSymmetricKey, StretchedMasterKey stretchedMasterKey)
    {
        byte[] key = DecryptWithKey(protectedSymmetricKey.Key, stretchedMasterKey.Key, GetSymmetricKeyAssociatedData(protectedSymmetricKey.Version));
        if (key.Length != KeySize)
        {
            CryptographicOperations.ZeroMemory(key);
            throw new CryptographicException("The unwrapped symmetric key has the wrong length.");
        }
        return new UserSymmetricKey(key);
    }

    /// <summary>Makes a new X25519 key pair whose private key is encrypted with the user's symmetric key.</summary>
    public ProtectedAsymmetricKeyDto CreateAsymmetricKey(UserSymmetricKey symmetricKey, int version = 1)
    {
        var generator = new X25519KeyPairGenerator();
        generator.Init(new X25519KeyGenerationParameters(Random));
        AsymmetricCipherKeyPair pair = generator.GenerateKeyPair();
        byte[] privateKey = ((X25519PrivateKeyParameters)pair.Private).GetEncoded();
        try
        {
            byte[] publicKey = ((X25519PublicKeyParameters)pair.Public).GetEncoded();
            return new ProtectedAsymmetricKeyDto(
                Convert.ToBase64String(Encrypt(privateKey, symmetricKey, AsymmetricKeyAssociatedData)),
                Convert.ToBase64String(publicKey),
                version);
        }
        finally
        {
            CryptographicOperations.ZeroMemory(privateKey);
        }
    }

    /// <summary>Encrypts with AES-256-GCM: a random nonce, then the ciphertext and the tag.</summary>
    public byte[] Encrypt(byte[] plaintext, UserSymmetricKey key, byte[] associatedData)
        => EncryptWithKey(plaintext, key.Key, associatedData);

    /// <summary>Decrypts what Encrypt made; throws CryptographicException when the data or its associated data was changed.</summary>
    public byte[] Decrypt(byte[] encrypted, UserSymmetricKey key, byte[] associatedData)
        => DecryptWithKey(encrypted, key.Key, associatedData);

    /// <summary>PBKDF2 with HMAC-SHA256 (BouncyCastle's, which takes salts of any length, unlike Rfc2898DeriveBytes on .NET Framework).</summary>
    private static byte[] Pbkdf2Sha256(byte[] password, byte[] salt, int iterations)
    {
        var generator = new Pkcs5S2ParametersGenerator(new Sha256Digest());
        generator.Init(password, salt, iterations);
        return ((KeyParameter)generator.GenerateDerivedMacParameters(KeySize * 8)).GetKey();
    }

    private static byte[] GetSymmetricKeyAssociatedData(int version) => Encoding.UTF8.GetBytes("symmetric key v" + version);

    private static byte[] EncryptWithKey(byte[] plaintext, byte[] key, byte[] associatedData)
    {
        byte[] nonce = new byte[NonceSize];
        Random.NextBytes(nonce);
        var cipher = new GcmBlockCipher(new AesEngine());
        cipher.Init(true, new AeadParameters(new KeyParameter(key), TagSize * 8, nonce, associatedData));
        byte[] output = new byte[NonceSize + cipher.GetOutputSize(plaintext.Length)];
        Buffer.BlockCopy(nonce, 0, output, 0, NonceSize);
        int length = cipher.ProcessBytes(plaintext, 0, plaintext.Length, output, NonceSize);
        cipher.DoFinal(output, NonceSize + length);
        return output;
    }

    private static byte[] DecryptWithKey(byte[] encrypted, byte[] key, byte[] associatedData)
    {
        if (encrypted == null || encrypted.Length < NonceSize + TagSize)
            throw new CryptographicException("The encrypted data is too short.");
        byte[] nonce = new byte[NonceSize];
        Buffer.BlockCopy(encrypted, 0, nonce, 0, NonceSize);
        var cipher = new GcmBlockCipher(new AesEngine());
        cipher.Init(false, new AeadParameters(new KeyParameter(key), TagSize * 8, nonce, associatedData));
        byte[] output = new byte[cipher.GetOutputSize(encrypted.Length - NonceSize)];
        try
        {
            int length = cipher.ProcessBytes(encrypted, NonceSize, encrypted.Length - NonceSize, output, 0);
            cipher.DoFinal(output, length);
        }
        catch (InvalidCipherTextException ex)
        {
            CryptographicOperations.ZeroMemory(output);
            throw new CryptographicException("The encrypted data could not be authenticated.", ex);
        }
        return output;
    }
}
