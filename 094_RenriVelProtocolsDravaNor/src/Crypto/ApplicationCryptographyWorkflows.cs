// RenriVel.Sync.Crypto: the end-to-end encryption of the sync service, which the first commit names but does
// not hold. The steps of sign-in, registration and password change, built on Cryptography.
using System;
using System.Buffers;

namespace RenriVel.Sync.Crypto;

public sealed record LoginSecrets(string PasswordHash);

public sealed record RegistrationSecrets(string PasswordHash, ProtectedSymmetricKeyWithHashDto ProtectedSymmetricKey, ProtectedAsymmetricKeyDto ProtectedAsymmetricKey);

public sealed record PasswordChangeSecrets(string OldPasswordHash, string NewPasswordHash, ProtectedSymmetricKeyWithHashDto ProtectedSymmetricKey, ProtectedAsymmetricKeyDto ProtectedAsymmetricKey);

public sealed class ApplicationCryptographyWorkflows
{
    private readonly Cryptography cryptography = new();

    /// <summary>The password hash that signs in.</summary>
    public LoginSecrets CreateLoginSecrets(string email, Secret<char> password)
    {
        using var masterKey = cryptography.GetMasterKey(password.AsSpan(), email);
        return new LoginSecrets(cryptography.GetMasterPasswordHash(password.AsSpan(), masterKey));
    }

    /// <summary>A new user's password hash, a new symmetric key wrapped with the master key, and a new key pair.</summary>
    public RegistrationSecrets CreateRegistrationSecrets(string email, Secret<char> password)
    {
        using var masterKey = cryptography.GetMasterKey(password.AsSpan(), email);
        string passwordHash = cryptography.GetMasterPasswordHash(password.AsSpan(), masterKey);
        using var stretchedMasterKey = cryptography.GetStretchedMasterKey(masterKey);
        using var symmetricKey = cryptography.CreateSymmetricKey();
        var protectedSymmetricKey = new ProtectedSymmetricKeyWithHashDto(
            cryptography.EncryptSymmetricKey(symmetricKey, stretchedMasterKey),
            cryptography.GetProtectedSymmetricKeyHash(passwordHash));
        return new RegistrationSecrets(passwordHash, protectedSymmetricKey, cryptography.CreateAsymmetricKey(symmetricKey));
    }

    /// <summary>
    /// Unwraps the symmetric key with the old password and wraps it again with the new one; the key pair stays
    /// (it is encrypted with the symmetric key, which does not change).
    /// </summary>
    public PasswordChangeSecrets CreatePasswordChangeSecrets(string email, Secret<char> oldPassword, Secret<char> newPassword,
        ProtectedSymmetricKeyWithHashDto protectedSymmetricKey, ProtectedAsymmetricKeyDto protectedAsymmetricKey)
    {
        using var oldMasterKey = cryptography.GetMasterKey(oldPassword.AsSpan(), email);
        string oldPasswordHash = cryptography.GetMasterPasswordHash(oldPassword.AsSpan(), oldMasterKey);
        using var oldStretchedMasterKey = cryptography.GetStretchedMasterKey(oldMasterKey);
        using var oldProtectedKey = protectedSymmetricKey.Value.ToProtectedSymmetricKey();
        using var symmetricKey = cryptography.DecryptSymmetricKey(oldProtectedKey, oldStretchedMasterKey);

        using var newMasterKey = cryptography.GetMasterKey(newPassword.AsSpan(), email);
        string newPasswordHash = cryptography.GetMasterPasswordHash(newPassword.AsSpan(), newMasterKey);
        using var newStretchedMasterKey = cryptography.GetStretchedMasterKey(newMasterKey);
        var newProtectedSymmetricKey = new ProtectedSymmetricKeyWithHashDto(
            cryptography.EncryptSymmetricKey(symmetricKey, newStretchedMasterKey, protectedSymmetricKey.Value.Version),
            cryptography.GetProtectedSymmetricKeyHash(newPasswordHash));
        return new PasswordChangeSecrets(oldPasswordHash, newPasswordHash, newProtectedSymmetricKey, protectedAsymmetricKey);
    }
}
