using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.Extensions.AI;

namespace RenriVel.AI.Chat;

/// <summary>
///  Describes what a provider offers; different models from one provider may support different capabilities.
/// </summary>
internal sealed record AIProviderProfile
{
    /// <summary>
    ///  Current schema version.
    /// </summary>
    public const int CurrentSchemaVersion = 6;

    /// <summary>
    ///  Default cap for a reasoning model's reply.
    /// </summary>
    public const int DefaultMaxOutputTokens = 16384;

    /// <summary>
    ///  The effort ladder, lowest to highest; a saved model's advertised options may omit rungs, so a selection
    ///  resolves to the nearest advertised one.
    /// </summary>
    private static readonly ReasoningEffort[] effortOrder =
    [
        ReasoningEffort.None,
        ReasoningEffort.Low,
        ReasoningEffort.Medium,
        ReasoningEffort.High,
        ReasoningEffort.ExtraHigh
    ];

    /// <summary>
    ///  The OpenAI Responses endpoint, with the conversation kept by the service.
    /// </summary>
    public static AIProviderProfile OpenAIResponses { get; } = new()
    {
        Api = AIProviderApi.Responses,
        ResponsesStateful = true,
        Reasoning = AIProviderReasoning.Efforts,
        HostedToolSearch = true,
        DeferredToolLoading = true,
        HostedCodeInterpreter = true,
        HostedWebSearch = true
    };

    /// <summary>
    ///  A Responses endpoint with the conversation kept locally.
    /// </summary>
    public static AIProviderProfile StatelessResponses { get; } = new()
    {
        Api = AIProviderApi.Responses,
        ResponsesStateful = false,
        Reasoning = AIProviderReasoning.Efforts,
        HostedToolSearch = true,
        DeferredToolLoading = true,
        HostedCodeInterpreter = true,
        HostedWebSearch = true
    };

    /// <summary>
    ///  The Anthropic Messages API: conversation kept locally, adaptive extended thinking, no Responses-only
    ///  hosted tools.
    /// </summary>
    public static AIProviderProfile AnthropicMessages { get; } = new()
    {
        Api = AIProviderApi.Messages,
        Reasoning = AIProviderReasoning.Adaptive,
        ExtendedThinking = true
    };

    /// <summary>
    ///  The OpenAI-compatible Chat Completions API, for endpoints that only speak it.
    /// </summary>
    public static AIProviderProfile ChatCompletions { get; } = new()
    {
        Api = AIProviderApi.ChatCompletions
    };

    /// <summary>
    ///  This record's schema version.
    /// </summary>
    public int SchemaVersion { get; init; } = CurrentSchemaVersion;

    /// <summary>
    ///  Which transport carries conversations to the endpoint.
    /// </summary>
    public AIProviderApi Api { get; init; }

    /// <summary>
    ///  Responses only: the service keeps conversation state server-side; otherwise the request carries the whole
    ///  conversation (see <see cref="HasLocalHistory"/>).
    /// </summary>
    public bool ResponsesStateful { get; init; }

    /// <summary>
    ///  What reasoning-capable models accept (see <see cref="AIProviderReasoning"/>).
    /// </summary>
    public AIProviderReasoning Reasoning { get; init; }

    /// <summary>
    ///  Whether hosted tool search is usable.
    /// </summary>
    public bool HostedToolSearch { get; init; }

    /// <summary>
    ///  Whether function tools may be sent with <c>defer_loading</c> for hosted tool search.
    /// </summary>
    public bool DeferredToolLoading { get; init; }

    /// <summary>
    ///  Whether the Responses API accepts the hosted code interpreter tool.
    /// </summary>
    public bool HostedCodeInterpreter { get; init; }

    /// <summary>
    ///  Whether the Responses API accepts the hosted web search tool.
    /// </summary>
    public bool HostedWebSearch { get; init; }

    /// <summary>
    ///  Whether requests may set the parallel tool calls option.
    /// </summary>
    public bool ParallelToolCallsParameter { get; init; } = true;

    /// <summary>
    ///  Whether the model can use function tools at all.
    /// </summary>
    public bool Tools { get; init; } = true;

    /// <summary>
    ///  The model's context window in tokens, where known.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public int? ContextWindowTokens { get; init; }

    /// <summary>
    ///  The cap on output tokens, where set.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public int? MaxOutputTokens { get; init; }

    /// <summary>
    ///  Whether the provider supports extended thinking.
    /// </summary>
    public bool ExtendedThinking { get; init; }

    /// <summary>
    ///  Whether prompt caching is used.
    /// </summary>
    public bool PromptCaching { get; init; } = true;

    /// <summary>
    ///  The reasoning efforts the provider offers; null when it offers no list.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public IReadOnlyList<ReasoningEffort> Efforts { get; init; }

    /// <summary>
    ///  Media types the provider rejects; null when none are known.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public IReadOnlyList<string> RejectedMediaTypes { get; init; }

    /// <summary>
    ///  The effort the session should use after the provider's capability rules: the selected one where the
    ///  provider offered it (or no rung was offered at all), otherwise the nearest one it offered — so a local
    ///  model with a ladder capped at Medium shows and sends Medium rather than an out-of-vocabulary High.
    /// </summary>
    /// <param name="selected">The selected reasoning effort.</param>
    /// <returns>The effective reasoning effort.</returns>
    public ReasoningEffort GetEffectiveEffort(ReasoningEffort selected)
    {
        var efforts = this.Efforts;

        // A null or empty list places no constraint, so the selection passes through unchanged, as
        // it does when the list already contains it.
        if (efforts is not { Count: > 0 } || efforts.Contains(selected))
        {
            return selected;
        }

        // This is -1 when selected is not on the ladder, which puts the lowest offered rung
        // nearest.
        var selectedIndex = Array.IndexOf(effortOrder, selected);

        // Picks the offered rung closest on the ladder, and a tie goes to the lower rung. For
        // example, with Low and High offered, a selection of Medium is one step from each, so Low
        // wins. With None to Medium offered, ExtraHigh resolves to Medium.
        return efforts
            .OrderBy(effort => Math.Abs(Array.IndexOf(effortOrder, effort) - selectedIndex))
            .ThenBy(effort => Array.IndexOf(effortOrder, effort))
            .First();
    }

    /// <summary>
    ///  Whether the assistant keeps the turn history locally and sends all of it with every request — true for
    ///  every API but Responses, and for stateless Responses.
    /// </summary>
    [JsonIgnore]
    public bool HasLocalHistory => Api != AIProviderApi.Responses || !ResponsesStateful;

    /// <summary>
    ///  This profile as JSON, for settings storage.
    /// </summary>
    /// <returns>The JSON.</returns>
    public string ToJson()
    {
        // Serializes through the source-generated context. Null ContextWindowTokens,
        // MaxOutputTokens, Efforts and RejectedMediaTypes are left out, and HasLocalHistory is
        // never written.
        return JsonSerializer.Serialize(this, AIChatJsonContext.Default.AIProviderProfile);
    }

    /// <summary>
    ///  Reports the limitations of this profile as the human-readable summary the provider choice screen shows
    ///  ("none" when nothing is given up).
    /// </summary>
    /// <returns>A semicolon-separated list of the provider's limitations.</returns>
    public string DescribeLimitations()
    {
        var limitations = new List<string>();

        // Responses adds no API entry, because it is the full-featured transport that the others
        // are measured against.
        if (Api == AIProviderApi.ChatCompletions)
        {
            // This entry is separate from the tool entries below, because ChatCompletions leaves
            // the hosted tool flags false and those entries get added as well.
            limitations.Add("Chat Completions API");
        }
        else if (Api == AIProviderApi.Messages)
        {
            limitations.Add("Anthropic Messages API");
        }

        // This always holds for the Messages and Chat Completions APIs, and for Responses whenever
        // it is not stateful.
        if (HasLocalHistory)
        {
            limitations.Add("history kept locally and sent with every request");
        }

        if (!Tools)
        {
            limitations.Add("no function tools and no skills (the assistant can only answer)");
        }
        else if (!HostedToolSearch && !DeferredToolLoading)
        {
            // This is reported only when both are off. Either hosted tool search or deferred
            // loading on its own counts as having tool search.
            limitations.Add("no tool search (all tools sent with every request, skills routed by instructions)");
        }

        if (!HostedCodeInterpreter)
        {
            limitations.Add("no code interpreter");
        }

        if (!HostedWebSearch)
        {
            limitations.Add("no web search");
        }

        // Reasoning values other than the two named add an empty entry here, and that entry is
        // dropped further down.
        limitations.Add(Reasoning switch
        {
            AIProviderReasoning.None => "no reasoning options (the effort menu is hidden)",
            AIProviderReasoning.Effort => "reasoning effort without summaries",
            _ => string.Empty
        });

        // This is listed only when tools are usable, since the option means nothing without them.
        if (Tools && !ParallelToolCallsParameter)
        {
            limitations.Add("parallel tool calls cannot be switched off");
        }

        // This drops the empty entry the reasoning switch adds when it has nothing to report.
        limitations.RemoveAll(string.IsNullOrEmpty);

        // With nothing given up the summary reads "none". For example, stateful Responses with
        // every tool on and parallel tool calls settable gives "none" when its reasoning setting
        // adds no entry.
        return limitations.Count is 0 ? "none" : string.Join("; ", limitations);
    }

    /// <summary>
    ///  Reads a profile from JSON, the inverse of <see cref="ToJson"/>.
    /// </summary>
    /// <param name="json">The JSON.</param>
    /// <returns>The profile read from the JSON.</returns>
    public static AIProviderProfile FromJson(string json)
    {
        // The literal JSON text null deserializes to a null profile rather than throwing.
        return JsonSerializer.Deserialize(json, AIChatJsonContext.Default.AIProviderProfile);
    }

    /// <summary>
    ///  Reads a profile from text — a profile name (responses, responses-stateless, chat, chatcompletions,
    ///  chat-completions, anthropic, messages) or a full profile JSON; empty or unreadable text yields
    ///  <c>null</c>.
    /// </summary>
    /// <param name="value">The profile text.</param>
    /// <param name="profile">The profile on success.</param>
    /// <returns>True when the text resolved to a profile.</returns>
    public static bool TryParse(string value, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out AIProviderProfile? profile)
    {
        // Names match regardless of case and surrounding whitespace, so text that is only
        // whitespace trims to "" and yields null like null itself.
        profile = value?.Trim().ToLowerInvariant() switch
        {
            "responses" => OpenAIResponses,
            "responses-stateless" => StatelessResponses,
            "chat" or "chatcompletions" or "chat-completions" => ChatCompletions,
            "anthropic" or "messages" => AnthropicMessages,
            "" or null => null,
            _ => FromJsonOrNull(value!)
        };

        // JSON that fails to parse, and the JSON literal null, both leave profile null, so this
        // returns false for them as well as for empty text.
        return profile is not null;
    }

    /// <summary>
    ///  Deserializes a profile from JSON, returning null where the JSON is invalid instead of throwing.
    /// </summary>
    internal static AIProviderProfile? FromJsonOrNull(string json)
    {
        try
        {
            return FromJson(json);
        }
        catch (JsonException)
        {
            return null;
        }
    }
}
