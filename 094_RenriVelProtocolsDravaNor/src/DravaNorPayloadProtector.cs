/*
 * Encrypts and decrypts stored string payloads with a user symmetric key. Each result is written
 * as a versioned prefix followed by Base64 ciphertext. Each entity type, and pending account
 * decisions, uses its own associated-data label, so a payload must be decrypted under the same
 * type it was encrypted with. UTF-8 plaintext buffers are zeroed after each encryption and after
 * each successful decryption.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using RenriVel.Sync.Client.Generated.Models;
using RenriVel.Sync.Crypto;

namespace RenriVel.Protocols.DravaNor;

internal sealed class DravaNorPayloadProtector
{
    internal const string EnvelopePrefix = "e2ee:v1:";
    private readonly Cryptography cryptography = new();
    private static readonly byte[] SignatureAssociatedData =
        "zaltaVik dravaNor local Signature v1"u8.ToArray();
    private static readonly byte[] TemplateAssociatedData =
        "zaltaVik dravaNor local Template v1"u8.ToArray();
    private static readonly byte[] QuickTextAssociatedData =
        "zaltaVik dravaNor local QuickText v1"u8.ToArray();
    private static readonly byte[] SettingsAssociatedData =
        "zaltaVik dravaNor local Settings v1"u8.ToArray();
    private static readonly byte[] AccountAssociatedData =
        "zaltaVik dravaNor local Account v1"u8.ToArray();
    private static readonly byte[] PendingAccountDecisionAssociatedData =
        "zaltaVik dravaNor local Pending Account Decision v1"u8.ToArray();

    public string? Protect(string? value, EntityType entityType, UserSymmetricKey key)
    {
        // Null and empty values pass through unchanged, so an empty string is stored as-is without
        // the prefix.
        if (string.IsNullOrEmpty(value))
            return value;
        return Protect(value, key, GetAssociatedData(entityType));
    }

    public string? ProtectPendingAccountDecision(string? value, UserSymmetricKey key)
    {
        // Unlike Protect, only null passes through here; an empty decision is still encrypted and
        // stored with the prefix.
        return value == null ? null : Protect(value, key, PendingAccountDecisionAssociatedData);
    }

    public string? Unprotect(string? value, EntityType entityType, UserSymmetricKey key)
    {
        if (string.IsNullOrEmpty(value))
            return value;
        return Unprotect(value, key, GetAssociatedData(entityType));
    }

    public string? UnprotectPendingAccountDecision(string? value, UserSymmetricKey key)
    {
        return value == null ? null : Unprotect(value, key, PendingAccountDecisionAssociatedData);
    }

    private string Protect(string value, UserSymmetricKey key, byte[] associatedData)
    {
        var plaintext = Encoding.UTF8.GetBytes(value);
        try
        {
            var encrypted = cryptography.Encrypt(plaintext, key, associatedData);
            return EnvelopePrefix + Convert.ToBase64String(encrypted);
        }
        finally
        {
            CryptographicOperations.ZeroMemory(plaintext);
        }
    }

    private string Unprotect(string value, UserSymmetricKey key, byte[] associatedData)
    {
        // Values without the prefix are rejected rather than returned as plaintext.
        if (!value.StartsWith(EnvelopePrefix, StringComparison.Ordinal))
            throw new FormatException("The persisted dravaNor payload does not use a supported encrypted envelope.");
        // Cutting off the prefix leaves the Base64 body. A malformed body makes Convert throw
        // FormatException.
        var encrypted = Convert.FromBase64String(value[EnvelopePrefix.Length..]);
        var plaintext = cryptography.Decrypt(encrypted, key, associatedData);
        try
        {
            return Encoding.UTF8.GetString(plaintext);
        }
        finally
        {
            CryptographicOperations.ZeroMemory(plaintext);
        }
    }

    /// <summary>
    /// Only five entity types have labels. For a non-empty value of any other type, both Protect
    /// and Unprotect throw ArgumentOutOfRangeException.
    /// </summary>
    private static byte[] GetAssociatedData(EntityType entityType) => entityType switch
    {
        EntityType.Signature => SignatureAssociatedData,
        EntityType.Template => TemplateAssociatedData,
        EntityType.QuickText => QuickTextAssociatedData,
        EntityType.Settings => SettingsAssociatedData,
        EntityType.Account => AccountAssociatedData,
        _ => throw new ArgumentOutOfRangeException(nameof(entityType), entityType, null),
    };
}
