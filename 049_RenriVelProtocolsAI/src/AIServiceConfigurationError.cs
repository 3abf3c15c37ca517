/*
 * Lists configuration failure cases: six concern third-party settings, one an unavailable prompt
 * catalog.
 */
namespace RenriVel.Protocols.AI;

public enum AIServiceConfigurationError
{
    MissingThirdPartyBaseUrl,
    InvalidThirdPartyBaseUrl,
    MissingThirdPartyPrimaryModel,
    MissingThirdPartyAssistantModels,
    InvalidThirdPartyAssistantModels,
    IncompleteThirdPartyConfiguration,
    PromptCatalogUnavailable
}
