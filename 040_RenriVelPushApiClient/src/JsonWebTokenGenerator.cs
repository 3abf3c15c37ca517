/*
 * Builds JWT strings from a configured issuer, audience and claims, optionally signed and
 * encrypted with X.509 certificates. The constructor checks the options and certificates once.
 * Every CreateToken overload ends in the five-parameter one, which fills a SecurityTokenDescriptor
 * and hands it to one shared JsonWebTokenHandler. The metadata overload turns the string and
 * string-array properties of a PushAuthorizationServerMetadata into extra claims, reading them
 * through the reflection-based EnumerateProperties extension, and asks for both signing and
 * encryption.
 */
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json.Serialization;
using RenriVel.Push.Api.Contracts;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace RenriVel.Push.Api.Client;

/// <summary>
/// Issuer and Audience start empty and the generator constructor rejects empty values, so callers
/// must set both; Claims is the base set that the parameterless, expiration and metadata overloads
/// copy into their tokens.
/// </summary>
public class JsonWebTokenGeneratorOptions
{
    public string Issuer { get; set; } = string.Empty;
    public string Audience { get; set; } = string.Empty;
    public Dictionary<string, string> Claims { get; set; } = new();
}

public class JsonWebTokenGenerator
{
    const JwtSecurity DefaultSecurity = JwtSecurity.Sign;

    readonly TimeSpan defaultExpiration = TimeSpan.FromMinutes(60);
    /// <summary>
    /// Only properties whose type is exactly string or string[] become claims in the metadata
    /// overload; properties of any other type are skipped.
    /// </summary>
    readonly HashSet<Type> allowedClaimTypes = [typeof(string), typeof(string[])];

    readonly JsonWebTokenGeneratorOptions options;
    /// <summary>
    /// Automatic timestamps are off, so iat, nbf and exp come only from the descriptor; a null
    /// Expires therefore yields a token with no expiry instead of a library default.
    /// </summary>
    readonly JsonWebTokenHandler handler = new() { SetDefaultTimesOnTokenCreation = false, };

    readonly X509Certificate2? signingCertificate;
    readonly X509Certificate2? encryptingCertificate;

    /// <summary>
    /// Both certificates are optional, and a null one just turns off that protection; only the
    /// signing certificate must hold a private key, since encryption needs only the recipient's
    /// public key.
    /// </summary>
    public JsonWebTokenGenerator(JsonWebTokenGeneratorOptions options, X509Certificate2? signingCertificate, X509Certificate2? encryptingCertificate)
    {
        this.options = options;
        // An empty issuer or audience throws ArgumentNullException even when the value is not
        // null.
        if (string.IsNullOrEmpty(options.Issuer))
            throw new ArgumentNullException(nameof(options.Issuer), "Invalid issuer field.");
        if (string.IsNullOrEmpty(options.Audience))
            throw new ArgumentNullException(nameof(options.Audience), "Invalid audience field.");
        if (signingCertificate != null && !signingCertificate.HasPrivateKey)
            throw new ArgumentException($"Invalid signing certificate {signingCertificate.Thumbprint}.", nameof(signingCertificate));
        
        this.signingCertificate = signingCertificate;
        this.encryptingCertificate = encryptingCertificate;
    }

    public string CreateToken()
        => CreateToken(JwtSecurity.Sign, defaultExpiration);

    public string CreateToken(JwtSecurity security, TimeSpan expiration)
        => CreateToken(
            options.Issuer,
            options.Audience,
            claims: options.Claims.ToDictionary(kv => kv.Key, kv => (object)kv.Value),
            security,
            expiration);

    /// <summary>
    /// No expiration is passed, so tokens from this overload, including those from the metadata
    /// overload, carry no exp claim.
    /// </summary>
    public string CreateToken(Dictionary<string, object> claims, JwtSecurity security)
        => CreateToken(
            options.Issuer,
            options.Audience,
            claims,
            security);

    public string CreateToken(
        string issuer,
        string audience,
        Dictionary<string, object> claims,
        JwtSecurity security,
        TimeSpan? expiration = null)

    {
        var now = DateTime.UtcNow;
        var descriptor = new SecurityTokenDescriptor
        {
            Issuer = issuer,
            Audience = audience,
            Claims = claims,
            IssuedAt = now,
            NotBefore = now,
            Expires = null
        };

        // A null span or Timeout.InfiniteTimeSpan leaves Expires null; otherwise exp is now plus
        // the span, e.g. the parameterless overload's 60 minutes gives an expiry one hour after
        // issue.
        if (expiration.HasValue && expiration != Timeout.InfiniteTimeSpan)
        {
            descriptor.Expires = now.Add(expiration.Value);
        }

        // Signing happens only when a certificate exists and the Sign flag is set; otherwise the
        // token is left unsigned and no error is raised.
        if (signingCertificate != null && security.HasFlag(JwtSecurity.Sign))
        {
            descriptor.SigningCredentials = new X509SigningCredentials(signingCertificate);
        }

        if (encryptingCertificate != null && security.HasFlag(JwtSecurity.Encrypt))
        {
            // RSA-OAEP wraps the content key and AES-256-CBC with HMAC-SHA-512 encrypts the
            // payload; when signing also applies, the handler encrypts the already signed token.
            descriptor.EncryptingCredentials = new X509EncryptingCredentials(
                encryptingCertificate,
                SecurityAlgorithms.RsaOAEP,
                SecurityAlgorithms.Aes256CbcHmacSha512);
        }

        return handler.CreateToken(descriptor);
    }

    public string CreateToken(PushAuthorizationServerMetadata asm)
    {
        // Works on a fresh copy of the configured claims, so options.Claims is not changed; a
        // metadata claim whose name is already present makes claims.Add throw ArgumentException.
        var claims = options.Claims.ToDictionary(kv => kv.Key, kv => (object)kv.Value);

        // Iterate over all properties of the ASM
        // Check for the JsonPropertyName attribute, Required attribute
        // Skip optional properties without a value
        // Add props as claim, defaulting to empty string and empty array for string and string array
        // values respectivelly
        foreach (var (prop,required, claimName, value) in asm.EnumerateProperties())
        {
            if (allowedClaimTypes.Contains(prop.PropertyType))
            {

                // Optional properties are dropped when null, an empty string or a zero-length
                // array; required ones are always kept, e.g. a required string that is null
                // becomes an empty-string claim, while an optional empty array is left out.
                if (!required && (value is null || value switch
                    { string s => string.IsNullOrEmpty(s), string[] arr => arr.Length == 0, _ => false}))
                    continue;

                var defaultValue = prop.PropertyType == typeof(string) ? string.Empty : (object)Array.Empty<string>();
                claims.Add(claimName, value ?? defaultValue);
            }
        }

        // Asks for both protections; each still applies only if its certificate was supplied to
        // the constructor.
        return CreateToken(claims, JwtSecurity.Sign | JwtSecurity.Encrypt);
      
    }
}

public static class PushAuthorizationServerMetadataExtensions
{
    /// <summary>
    /// Enumerates the properties of the <see cref="PushAuthorizationServerMetadata"/> class,
    /// returning a tuple for each public property declared on the concrete type.
    /// </summary>
    /// <returns>
    /// Each tuple contains:
    ///   <list type="number">
    ///   <item><description><c>prop</c> – the <see cref="PropertyInfo"/> metadata.</description></item>
    ///   <item><description><c>required</c> – <c>true</c> if the property carries a
    ///         <see cref="System.ComponentModel.DataAnnotations.RequiredAttribute"/>.</description></item>
    ///   <item><description><c>jsonName</c> – the JSON name from <see cref="JsonPropertyNameAttribute"/>
    ///         or the CLR property name when the attribute is absent.</description></item>
    ///   <item><description><c>value</c> – the runtime value of the property on the supplied
    ///         <paramref name="asm"/> instance (may be <c>null</c>).</description></item>
    ///   </list>
    /// </returns>
    public static IEnumerable<(PropertyInfo Prop, bool Required, string JsonName, object? Value)>
        EnumerateProperties(this PushAuthorizationServerMetadata asm)
    {
        // Properties come from the declared metadata type rather than asm.GetType(), so every
        // instance yields the same property list.
        var type = typeof(PushAuthorizationServerMetadata);

        // The iterator is lazy: attribute lookup and GetValue run one property at a time as the
        // caller enumerates.
        foreach (var prop in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            var jsonAttr = (JsonPropertyNameAttribute?)prop
                .GetCustomAttributes(typeof(JsonPropertyNameAttribute))
                .FirstOrDefault();

            // Only the presence of RequiredAttribute counts; none of its settings are read.
            var required = prop.GetCustomAttributes(typeof(System.ComponentModel.DataAnnotations.RequiredAttribute)).Any();

            // A property without JsonPropertyName keeps its CLR name as the claim name.
            var jsonName = jsonAttr?.Name ?? prop.Name;
            var value    = prop.GetValue(asm);

            yield return (prop, required, jsonName, value);
        }
    }
}
