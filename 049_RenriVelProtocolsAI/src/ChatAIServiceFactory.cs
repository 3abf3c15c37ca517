/*
 * Builds the chat AI service for a configuration. The ZaltaVik kind gets a zaltaVikService, and
 * the ThirdParty kind gets an OpenAIChatService that composes prompts from the prompt catalog. A
 * third-party configuration with a recorded error, missing options or no catalog provider yields
 * an InvalidConfigurationChatAIService carrying that error instead of throwing. Only a kind
 * outside these two throws.
 */
using RenriVel.Accounts;
using RenriVel.Protocols.AI.zaltaVikService;

namespace RenriVel.Protocols.AI;

public sealed class ChatAIServiceFactory : IChatAIServiceFactory
{
    private readonly IInteractionController controller;
    private readonly IClientAIIdentityProvider identityProvider;
    private readonly PromptCatalogProvider? promptCatalogProvider;

    public ChatAIServiceFactory(
        IInteractionController controller,
        IClientAIIdentityProvider identityProvider,
        PromptCatalogProvider? promptCatalogProvider = null)
    {
        this.controller = controller ?? throw new ArgumentNullException(nameof(controller));
        this.identityProvider = identityProvider ?? throw new ArgumentNullException(nameof(identityProvider));
        this.promptCatalogProvider = promptCatalogProvider;
    }

    public IChatAIService Create(AIServiceConfiguration configuration)
    {
        // Arm order matters: a recorded Error wins even when options are present, and the last
        // ThirdParty arm catches the case with neither set.
        return configuration.Kind switch
        {
            AIServiceKind.ZaltaVik => new zaltaVikService.zaltaVikService(this.controller, this.identityProvider),
            AIServiceKind.ThirdParty when configuration.Error is AIServiceConfigurationError error => new InvalidConfigurationChatAIService(error),
            AIServiceKind.ThirdParty when configuration.ThirdPartyOptions is { } options => CreateThirdPartyService(options),
            AIServiceKind.ThirdParty => new InvalidConfigurationChatAIService(AIServiceConfigurationError.IncompleteThirdPartyConfiguration),
            _ => throw new AIServiceConfigurationException("The AI service configuration is invalid."),
        };
    }

    private IChatAIService CreateThirdPartyService(ThirdPartyAIProviderOptions options)
    {
        // The catalog provider is optional in the constructor, so its absence is reported here, on
        // each Create call, as a service-level error.
        return this.promptCatalogProvider is null
            ? new InvalidConfigurationChatAIService(AIServiceConfigurationError.PromptCatalogUnavailable)
            : new OpenAIChatService(
                options,
                new PromptCatalogChatPromptComposer(this.promptCatalogProvider),
                this.controller);
    }
}
