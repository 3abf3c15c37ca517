using System.Collections.Generic;
using System.Text.Json;

namespace RenriVel.Push.Api.Client;

/// <summary>
/// Configuration settings for <see cref="Push.Api.Client.PushApiClient"/>
/// </summary>
public class PushApiClientConfig
{
    /// <summary>
    /// Base path for communicating to Push.Api.
    /// </summary>
    public Uri Base { get; set; } = new Uri("https://localhost");

    /// <summary>
    /// Target host header
    /// </summary>
    public string TargetHost { get; set; } = string.Empty;

    /// <summary>
    /// Client certificate information.
    /// </summary>
    public CertificateConfig ClientCert { get; set; } = new CertificateConfig();

    /// <summary>
    /// Server certificate information.
    /// </summary>
    public CertificateConfig ServerCert { get; set; } = new CertificateConfig();

    /// <summary>
    /// Authentication kind.
    /// </summary>
    public AuthenticationKind Authentication { get; set; }

    /// <summary>
    /// Configuration for JWT generator.
    /// </summary>
    public JsonWebTokenGeneratorOptions? JwtOptions { get; set; }

    /// <summary>
    /// Service identification information.
    /// </summary>
    public Dictionary<string, string> ServicePayload { get; set; } = [];

    /// <summary>
    /// Returns new clone of this instance.
    /// </summary>
    /// <returns>Clone of this instance.</returns>
    public PushApiClientConfig Clone()
    {
        // Deep copies through the source-generated JSON context; only properties that context
        // serializes survive, and null is ruled out because a serialized object never reads back
        // as null.
        return JsonSerializer.Deserialize(JsonSerializer.Serialize(this, PushApiClientJsonContext.Default.PushApiClientConfig), PushApiClientJsonContext.Default.PushApiClientConfig)!;
    }
}
