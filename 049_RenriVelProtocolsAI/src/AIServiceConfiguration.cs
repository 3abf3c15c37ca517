/*
 * Picks an AI service kind, with third-party options or a configuration error.
 */
namespace RenriVel.Protocols.AI;


public sealed record AIServiceConfiguration(
    AIServiceKind Kind,
    ThirdPartyAIProviderOptions? ThirdPartyOptions = null,
    AIServiceConfigurationError? Error = null);
