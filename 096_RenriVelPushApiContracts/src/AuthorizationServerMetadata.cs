/*
 * Models an OAuth authorization server metadata document, mapping each snake_case JSON member to a
 * property through JsonPropertyName and marking five members Required.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace RenriVel.Push.Api.Contracts;

public class AuthorizationServerMetadata {
    /// <summary>
    /// Issuer defaults to string.Empty, so a document without issuer fails [Required] validation,
    /// because RequiredAttribute rejects empty strings by default.
    /// </summary>
    [JsonPropertyName("issuer")]
    [Required]
    public string Issuer { get; set; } = string.Empty;

    [JsonPropertyName("authorization_endpoint")]
    [Required]
    public string AuthorizationEndpoint { get; set; } = string.Empty;

    [JsonPropertyName("token_endpoint")]
    [Required]
    public string TokenEndpoint { get; set; } = string.Empty;

    /// <summary>
    /// Optional members default to empty strings or arrays, so a document that omits them still
    /// leaves non-null values to read.
    /// </summary>
    [JsonPropertyName("jwks_uri")]
    public string JwksUri { get; set; } = string.Empty;

    [JsonPropertyName("registration_endpoint")]
    public string RegistrationEndpoint { get; set; } = string.Empty;

    /// <summary>
    /// On an array, [Required] only rejects null: an omitted member keeps the empty default and
    /// passes, while an explicit JSON null fails.
    /// </summary>
    [JsonPropertyName("scopes_supported")]
    [Required]
    public string[] ScopesSupported { get; set; } = [];

    [JsonPropertyName("response_types_supported")]
    [Required]
    public string[] ResponseTypesSupported { get; set; } = [];

    [JsonPropertyName("response_modes_supported")]
    public string[] ResponseModesSupported { get; set; } = [];

    [JsonPropertyName("grant_types_supported")]
    public string[] GrantTypesSupported { get; set; } = [];

    [JsonPropertyName("token_endpoint_auth_methods_supported")]
    public string[] TokenEndpointAuthMethodsSupported { get; set; } = [];

    [JsonPropertyName("token_endpoint_auth_signing_alg_values_supported")]
    public string[] TokenEndpointAuthSigningAlgValuesSupported { get; set; } = [];

    [JsonPropertyName("service_documentation")]
    public string ServiceDocumentation { get; set; } = string.Empty;

    [JsonPropertyName("ui_locales_supported")]
    public string[] UiLocalesSupported { get; set; } = [];

    [JsonPropertyName("op_policy_uri")]
    public string OpPolicyUri { get; set; } = string.Empty;

    [JsonPropertyName("op_tos_uri")]
    public string OpTosUri { get; set; } = string.Empty;

    [JsonPropertyName("revocation_endpoint")]
    public string RevocationEndpoint { get; set; } = string.Empty;

    /// <summary>
    /// Unlike the other arrays this defaults to ["client_secret_basic"], so a document without this
    /// member reads as supporting that one method.
    /// </summary>
    [JsonPropertyName("revocation_endpoint_auth_methods_supported")]
    public string[] RevocationEndpointAuthMethodsSupported { get; set; } = ["client_secret_basic"];

    [JsonPropertyName("revocation_endpoint_auth_signing_alg_values_supported")]
    public string[] RevocationEndpointAuthSigningAlgValuesSupported { get; set; } = [];

    [JsonPropertyName("introspection_endpoint")]
    public string IntrospectionEndpoint { get; set; } = string.Empty;

    [JsonPropertyName("introspection_endpoint_auth_methods_supported")]
    public string[] IntrospectionEndpointAuthMethodsSupported { get; set; } = [];

    [JsonPropertyName("introspection_endpoint_auth_signing_alg_values_supported")]
    public string[] IntrospectionEndpointAuthSigningAlgValuesSupported { get; set; } = [];

    [JsonPropertyName("code_challenge_methods_supported")]
    public string[] CodeChallengeMethodsSupported { get; set; } = [];

    /// <summary>
    /// Kept as the raw string from the JSON; this class does not parse or check it.
    /// </summary>
    [JsonPropertyName("signed_metadata")]
    public string SignedMetadata { get; set; } = string.Empty;
}
