// RenriVel.AI.Prompting, which the third-party AI provider code names but the first commit does not hold: the
// prompt composition contract (a request for an action and its input, the composed prompt, validation
// errors) as PromptCatalogChatPromptComposer uses it. PromptCatalogProvider.cs provides the catalog.
using System.Text.Json;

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
