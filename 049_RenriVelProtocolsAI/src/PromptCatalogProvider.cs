// RenriVel.Protocols.AI.PromptCatalogProvider, which the AI service factory and JSON context name but the first
// commit does not hold: the provider of the prompt catalog that composes the third-party provider's prompts.
// The catalog is served by the vendor's cloud service, which cannot be reached here: this is a stand-in that
// reports the catalog as unavailable, as the factory does when it has no provider.
using System.Threading;
using System.Threading.Tasks;
using RenriVel.AI.Prompting;

namespace RenriVel.Protocols.AI;

/// <summary>Stand-in for the provider of the vendor's prompt catalog (a cloud service).</summary>
public sealed class PromptCatalogProvider
{
    /// <summary>What the catalog service tells of its catalog.</summary>
    public sealed class PromptCatalogMetadata
    {
    }

    /// <summary>What the client asks of the catalog service.</summary>
    public sealed class PromptCatalogNegotiationRequest
    {
    }

    /// <summary>The catalog cannot be had here, so this always fails.</summary>
    public Task<IPromptComposer> GetCatalogAsync(CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        return Task.FromException<IPromptComposer>(new InvalidOperationException("The prompt catalog service is not available."));
    }
}
