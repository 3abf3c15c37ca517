// RenriVel.Sync.Crypto: the end-to-end encryption of the sync service, which the first commit names but does
// not hold. The key records and key holders the sync code uses; Cryptography.cs does the work.
using System;
using System.Security.Cryptography;

namespace RenriVel.Sync.Crypto;

/// <summary>A symmetric key encrypted with the user's stretched master key (Base64), and its version.</summary>
public sealed record ProtectedSymmetricKeyDto(string EncryptedSymmetricKey, int Version)
{
    /// <summary>Decodes the encrypted key; the caller disposes the result.</summary>
    public ProtectedSymmetricKey ToProtectedSymmetricKey() => new(Convert.FromBase64String(EncryptedSymmetricKey), Version);
}

/// <summary>A protected symmetric key with the hash that tells whether a password can unwrap it.</summary>
public sealed record ProtectedSymmetricKeyWithHashDto(ProtectedSymmetricKeyDto Value, string Hash);

/// <summary>
/// A key pair: the private key encrypted with the user's symmetric key (Base64), the public key (Base64),
/// and the version.
/// </summary>
public sealed record ProtectedAsymmetricKeyDto(string EncryptedAsymmetricKey, string PublicKey, int Version);

/// <summary>Key material that is wiped when disposed.</summary>
public abstract class KeyMaterial : IDisposable
{
    private byte[]? key;

    protected KeyMaterial(byte[] key)
    {
        this.key = key ?? throw new ArgumentNullException(nameof(key));
    }

    /// <summary>The key bytes; throws once the key is disposed.</summary>
    internal byte[] Key => key ?? throw new ObjectDisposedException(GetType().Name);

    public void Dispose()
    {
        if (key != null)
        {
            CryptographicOperations.ZeroMemory(key);
            key = null;
        }
    }
}

/// <summary>The key derived from the user's password and user name.</summary>
public sealed class MasterKey : KeyMaterial
{
    internal MasterKey(byte[] key) : base(key)
    {
        using var sha = SHA256.Create();
        KeyId = Convert.ToBase64String(sha.ComputeHash(key), 0, 12);
    }

    /// <summary>Names the key without revealing it (a hash prefix).</summary>
    public string KeyId { get; }
}

/// <summary>The encryption key stretched from the master key, which wraps the user's symmetric key.</summary>
public sealed class StretchedMasterKey : KeyMaterial
{
    internal StretchedMasterKey(byte[] key) : base(key) { }
}

/// <summary>The user's symmetric key, which encrypts the synchronized data.</summary>
public sealed class UserSymmetricKey : KeyMaterial
{
    internal UserSymmetricKey(byte[] key) : base(key) { }
}

/// <summary>An encrypted symmetric key, decoded.</summary>
public sealed class ProtectedSymmetricKey : KeyMaterial
{
    internal ProtectedSymmetricKey(byte[] encryptedKey, int version) : base(encryptedKey)
    {
        Version = version;
    }

    public int Version { get; }
}
