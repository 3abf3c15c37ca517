/*
 * Computes a hex SHA-256 fingerprint of an account registration by rebuilding the account as a
 * canonical copy, serializing it with the generated JSON context and hashing the bytes. Option
 * entries are sorted by key and string-array values are sorted as well, so equal content yields
 * equal output whatever order it arrived in. The OAuth name and its server metadata are folded
 * into OAuthDynamic as a nested fingerprint of their own. Each serialized buffer holds passwords
 * or tokens and is zeroed once hashed.
 */
using RenriVel.Push.Api.Contracts;
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json;

namespace RenriVel.Accounts.Push;

internal static class AccountRegistrationFingerprint
{
    /// <summary>
    /// Equal inputs give the same 64-character uppercase hex string, since SHA-256 yields 32 bytes
    /// and Convert.ToHexString writes two uppercase digits per byte; an unsupported option type or
    /// a half-set OAuth pair throws InvalidOperationException before anything is hashed.
    /// </summary>
    public static string Compute(AccountWithNoStateDto account, string? oAuthName,
        PushAuthorizationServerMetadata? oAuthMetadata)
    {
        ArgumentNullException.ThrowIfNull(account);

        // Serialize a canonical projection so both every supported option type and
        // attacker-controlled dictionary insertion order are deterministic.
        AccountWithNoStateDto canonicalAccount = new()
        {
            Type = account.Type,
            Host = account.Host,
            Port = account.Port,
            Options = account.Options
                .OrderBy(static option => option.Key, StringComparer.Ordinal)
                .ToDictionary(
                    static option => option.Key,
                    static option => CanonicalizeOption(option.Key, option.Value)),
            Email = account.Email,
            Id = account.Id,
            AuthType = account.AuthType,
            UserName = account.UserName,
            Password = account.Password,
            OAuth = account.OAuth is null ? null : new()
            {
                Name = account.OAuth.Name,
                RefreshToken = account.OAuth.RefreshToken,
            },
            OAuthDynamic = CreateCanonicalOAuth(oAuthName, oAuthMetadata),
        };
        byte[] serialized = JsonSerializer.SerializeToUtf8Bytes(canonicalAccount,
            PushApiContractsJsonContext.Default.AccountWithNoStateDto);
        try
        {
            // The finally block zeroes the buffer even if hashing throws.
            return Convert.ToHexString(SHA256.HashData(serialized));
        }
        finally
        {
            CryptographicOperations.ZeroMemory(serialized);
        }
    }

    /// <summary>
    /// Only string, bool, int and string[] values pass; any other type, such as long, throws.
    /// Arrays are sorted ordinally, so ["b","a"] and ["a","b"] produce the same fingerprint.
    /// </summary>
    private static object? CanonicalizeOption(string key, object? value)
    {
        return value switch
        {
            string or bool or int => value,
            string[] values => values.OrderBy(static entry => entry, StringComparer.Ordinal).ToArray(),
            _ => throw new InvalidOperationException($"Unsupported registration option type '{value!.GetType()}' for '{key}'."),
        };
    }

    /// <summary>
    /// Both null means no dynamic OAuth entry, both set gives the name plus the metadata
    /// fingerprint, and exactly one set throws.
    /// </summary>
    private static OAuthDynamicDto? CreateCanonicalOAuth(string? name, PushAuthorizationServerMetadata? metadata)
    {
        return (name, metadata) switch
        {
            (null, null) => null,
            (not null, not null) => new OAuthDynamicDto()
            {
                Name = name,
                Value = ComputeOAuthMetadataFingerprint(metadata),
            },
            _ => throw new InvalidOperationException("OAuth name and its original metadata must either both be set or both be null."),
        };
    }

    /// <summary>
    /// Flattens the metadata into a fixed-order list of presence-flag and value pairs, then the
    /// scope count and the sorted scopes, and hashes the JSON of that list.
    /// </summary>
    private static string ComputeOAuthMetadataFingerprint(PushAuthorizationServerMetadata metadata)
    {
        string[]? scopes = metadata.ScopesSupported;
        List<string> canonicalValues = [];
        AddValue(canonicalValues, metadata.ClientId);
        AddValue(canonicalValues, metadata.ClientSecret);
        AddValue(canonicalValues, metadata.RedirectUri);
        AddValue(canonicalValues, metadata.TokenEndpoint);
        AddValue(canonicalValues, metadata.RefreshToken);
        // Writing the count distinguishes a null scope array, which adds ["0",""], from an empty
        // one, which adds ["1","0"] and no scopes after it.
        AddValue(canonicalValues, scopes?.Length.ToString(CultureInfo.InvariantCulture));
        if (scopes is not null)
        {
            foreach (string scope in scopes.OrderBy(static scope => scope, StringComparer.Ordinal))
                AddValue(canonicalValues, scope);
        }

        byte[] serialized = JsonSerializer.SerializeToUtf8Bytes(canonicalValues.ToArray(),
            PushApiContractsJsonContext.Default.StringArray);
        try
        {
            return Convert.ToHexString(SHA256.HashData(serialized));
        }
        finally
        {
            CryptographicOperations.ZeroMemory(serialized);
        }
    }

    /// <summary>
    /// The flag keeps null apart from an empty string: null adds ["0",""] while "" adds ["1",""],
    /// so the two never hash alike.
    /// </summary>
    private static void AddValue(List<string> values, string? value)
    {
        values.Add(value is null ? "0" : "1");
        values.Add(value ?? string.Empty);
    }
}
