/*
 * Turns an action id into a chat prompt. A fixed map selects the versioned prompt contract, and a
 * prompt composer builds the composition from the normalized input. That composer is either
 * injected directly or loaded from the catalog provider on each call. The result is copied into a
 * ComposedChatPrompt. Catalog validation failures are rethrown as InvalidOperationException, and
 * OpenAIChatServiceException carries the HTTP and provider details of a failed chat call.
 */
using System.Collections.Concurrent;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.Extensions.AI;
using OpenAI;
using RenriVel.AI.Prompting;

namespace RenriVel.Protocols.AI;

/// <summary>
/// StatusCode, ProviderCode and RequestId are each optional and stay null when the caller does not
/// supply them.
/// </summary>
public sealed class OpenAIChatServiceException : Exception
{
    public OpenAIChatServiceException(
        string message,
        int? statusCode = null,
        string? providerCode = null,
        string? requestId = null,
        Exception? innerException = null)
        : base(message, innerException)
    {
        StatusCode = statusCode;
        ProviderCode = providerCode;
        RequestId = requestId;
    }

    public int? StatusCode { get; }

    public string? ProviderCode { get; }

    public string? RequestId { get; }
}

/// <summary>
/// Builds chat prompts from the shared prompt catalog.
/// </summary>
public sealed class PromptCatalogChatPromptComposer : IChatPromptComposer
{
    /// <summary>
    /// Lookup is ordinal, so action ids must match exactly. "analyze-email" maps to
    /// "analyze-email/v1", but "Analyze-Email" is not found and Compose throws.
    /// </summary>
    private static readonly IReadOnlyDictionary<string, string> ContractIds =
        new Dictionary<string, string>(StringComparer.Ordinal)
        {
            ["transform-text"] = "transform-text/v1",
            ["generate-user-summary"] = "generate-user-summary/v1",
            ["analyze-writing-style"] = "analyze-writing-style/v1",
            ["compose-email-reply"] = "compose-email-reply/v1",
            ["compose-reply-from-suggestion"] = "compose-reply-from-suggestion/v1",
            ["analyze-email"] = "analyze-email/v1",
            ["convert-search-query"] = "convert-search-query/v1",
            ["convert-rule-to-ui-rule"] = "convert-rule-to-ui-rule/v1"
        };

    /// <summary>
    /// Only one of these two fields is set, depending on which constructor ran; the other stays
    /// null.
    /// </summary>
    private readonly PromptCatalogProvider catalogProvider;
    private readonly IPromptComposer composer;

    public PromptCatalogChatPromptComposer(PromptCatalogProvider catalogProvider)
    {
        this.catalogProvider = catalogProvider;
    }

    internal PromptCatalogChatPromptComposer(IPromptComposer composer)
    {
        this.composer = composer;
    }

    public async Task<ComposedChatPrompt> ComposeAsync(
        string actionId,
        JsonElement normalizedInput,
        CancellationToken cancellationToken)
    {
        // Without an injected composer, the catalog is requested on every call, and the catalog it
        // returns is used as the composer.
        var promptComposer = composer ??
            await catalogProvider.GetCatalogAsync(cancellationToken).ConfigureAwait(false);
        return Compose(promptComposer, actionId, normalizedInput);
    }

    private static ComposedChatPrompt Compose(
        IPromptComposer promptComposer,
        string actionId,
        JsonElement normalizedInput)
    {
        if (!ContractIds.TryGetValue(actionId, out var contractId))
        {
            throw new InvalidOperationException(
                $"No compiled prompt contract is registered for action '{actionId}'.");
        }

        PromptComposition composed;
        try
        {
            composed = promptComposer.Compose(
                new PromptCompositionRequest(actionId, contractId, normalizedInput));
        }
        catch (PromptCatalogValidationException ex)
        {
            // A localized message built from the error keys is preferred. If none exists, the
            // message falls back to the exception text followed by the formatted field errors. The
            // original exception is kept as the inner exception.
            throw new InvalidOperationException(
                AIRequestValidationErrors.GetLocalizedMessage(ex.Errors.Keys) ??
                $"{ex.Message} {FormatErrors(ex.Errors)}",
                ex);
        }

        return new ComposedChatPrompt
        {
            Instructions = composed.Instructions,
            UserInput = composed.UserInput,
            MaxOutputTokens = composed.MaxOutputTokens,
            Streaming = composed.Streaming,
            ResponseFormatName = composed.Output.Name,
            ResponseSchema = composed.Output.Schema?.Clone(),
            StrictResponseSchema = composed.Output.Strict,
            MaxAttempts = composed.MaxAttempts,
            IsValidResponse = composed.IsValidOutput
        };
    }

    /// <summary>
    /// For example, errors {"input": ["too long", "empty"], "tone": ["unknown"]} become "input: too
    /// long empty; tone: unknown".
    /// </summary>
    private static string FormatErrors(IReadOnlyDictionary<string, string[]> errors)
    {
        return string.Join(
            "; ",
            errors.Select(error => $"{error.Key}: {string.Join(" ", error.Value)}"));
    }
}
