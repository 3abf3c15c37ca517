// RenriVel.AI.Prompting, which the third-party AI provider code names but the first commit does not hold: the
// prompt composition contract (a request for an action and its input, the composed prompt, validation
// errors) as PromptCatalogChatPromptComposer uses it, and the catalog provider. The catalog itself is served
// by the vendor's cloud service, which cannot be reached here: the provider is a stand-in that reports the
// catalog as unavailable, as the factory does when it has no provider.
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.AI.Prompting;

/// <summary>Composes the prompt of an action from its input, following the action's contract.</summary>
public interface IPromptComposer
{
    /// <exception cref="PromptCatalogValidationException">The input does not satisfy the contract.</exception>
    PromptComposition Compose(PromptCompositionRequest request);
}

/// <summary>What to compose: the action, the contract (e.g. "transform-text/v1") and the normalized input.</summary>
public sealed record PromptCompositionRequest(string ActionId, string ContractId, JsonElement Input);

/// <summary>The answer format the prompt asks for: a named JSON schema (strict or not), or none.</summary>
public sealed record PromptOutput(string? Name, JsonElement? Schema, bool Strict);

/// <summary>A composed prompt: instructions, user input, limits, and how to check the answer.</summary>
public sealed record PromptComposition
{
    public required string Instructions { get; init; }
    public required string UserInput { get; init; }
    public required int MaxOutputTokens { get; init; }
    public required bool Streaming { get; init; }
    public PromptOutput Output { get; init; } = new(null, null, true);
    public int MaxAttempts { get; init; } = 1;
    public Func<JsonElement, bool>? IsValidOutput { get; init; }
}

/// <summary>The input of a composition broke its contract; Errors maps each field to its messages.</summary>
public sealed class PromptCatalogValidationException : Exception
{
    public PromptCatalogValidationException(string message, IReadOnlyDictionary<string, string[]> errors) : base(message)
    {
        Errors = errors;
    }

    public IReadOnlyDictionary<string, string[]> Errors { get; }
}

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
