/*
 * Keeps a provider-neutral copy of chat turns and rebuilds it for another model. Record passes
 * each request and response through Copy, which caps text, turns attachments and links into text
 * and drops empty content, then Trim removes the oldest turns until the token estimate fits.
 * SetSummary replaces all turns with one user message. CreateHandoff rebuilds tool calls with new
 * IDs and a result for each distinct call, or as plain text when tools are off. ForProfile
 * flattens a built list for a profile without tools.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Microsoft.Extensions.AI;

namespace RenriVel.AI.Chat;

/// <summary>
/// Keeps prior chat turns independently of the serialized thread from a previous provider.
/// This is sufficient for text and function results; provider attachment block IDs are
/// intentionally not reused because they are not portable between accounts.
/// </summary>
internal sealed class AIChatPortableHistory
{
    /// <summary>
    /// Token budget for Trim, measured with ContextUsageObserverChatClient.EstimateTokens.
    /// </summary>
    internal const int MaxHistoryTokens = 64_000;
    /// <summary>
    /// Character cap used by Limit for text, results, summaries and serialized arguments.
    /// </summary>
    internal const int MaxContentCharacters = 32_000;
    private readonly List<ChatMessage> messages = new();
    /// <summary>
    /// Used as the result when neither the stored history nor invokedResults has a result for a
    /// call, so the next model does not assume the action finished.
    /// </summary>
    private const string MissingResult = "The previous tool call has no recorded result. It may have been interrupted. Verify the current state before repeating an action.";

    public bool HasMessages => messages.Count > 0;

    public void Clear() => messages.Clear();

    /// <summary>
    /// With replace set, earlier turns are discarded first. Request and response are both rebuilt
    /// by Copy before Trim enforces the budget.
    /// </summary>
    public void Record(IReadOnlyList<ChatMessage> request, ChatResponse response, bool replace)
    {
        if (replace) messages.Clear();
        messages.AddRange(Copy(request));
        messages.AddRange(Copy(response.Messages));
        // Trim runs after both parts are added, so the oldest turns give way to the newest
        // response.
        Trim();
    }

    /// <summary>
    /// The summary is passed through Limit, so a summary longer than MaxContentCharacters is cut.
    /// </summary>
    public void SetSummary(string summary)
    {
        messages.Clear();
        messages.Add(new ChatMessage(ChatRole.User,
            "[APPLICATION CONTEXT - CONVERSATION SUMMARY]\n" +
            "The earlier conversation was summarized at the user's request. Continue from it; application IDs remain valid.\n" +
            Limit(summary)));
    }

    /// <summary>Converts portable history to a model profile's capabilities.</summary>
    public static List<ChatMessage> ForProfile(List<ChatMessage> history, bool tools)
    {
        // With tool support the list is returned unchanged as a new list.
        if (tools) return history.ToList();

        // Maps call IDs to results so each call can be shown with its outcome, even though the
        // result sits in a later message.
        var results = history.SelectMany(message => message.Contents)
            .OfType<FunctionResultContent>()
            .ToDictionary(result => result.CallId, result => result.Result, StringComparer.Ordinal);
        // Tool messages are dropped because their results are folded into the call's text. A call
        // without a result gets an empty Result line, since FormatResult(null) returns an empty
        // string.
        return history.Where(message => message.Role != ChatRole.Tool)
            .Select(message => new ChatMessage(message.Role, message.Contents.Select(content =>
            {
                if (content is not FunctionCallContent call) return content;
                results.TryGetValue(call.CallId, out object? result);
                return (AIContent)new TextContent(
                    $"[Previous tool interaction: {call.Name}]\n" +
                    $"Arguments: {FormatArguments(call)}\n" +
                    $"Result: {FormatResult(result)}");
            }).ToList()))
            .ToList();
    }

    /// <summary>Repairs thread-specific tool messages without losing visible conversation.</summary>
    public List<ChatMessage> CreateHandoff(bool tools, AIChatInvokedToolResults invokedResults)
    {
        // Works on a copy, so the stored messages are not changed.
        var source = Copy(messages).ToList();
        var calls = source.SelectMany(message => message.Contents).OfType<FunctionCallContent>().ToList();
        var callIds = calls.Select(call => call.CallId).ToHashSet(StringComparer.Ordinal);
        // When a call ID has several results, the last one is used.
        var results = source.SelectMany(message => message.Contents)
            .OfType<FunctionResultContent>()
            .GroupBy(result => result.CallId, StringComparer.Ordinal)
            .ToDictionary(group => group.Key, group => group.Last(), StringComparer.Ordinal);
        // Keeps a repeated call ID from being emitted twice. Its Count also numbers the new IDs.
        var completedCallIds = new HashSet<string>(StringComparer.Ordinal);
        var destination = new List<ChatMessage>();
        foreach (var message in source)
        {
            // Content that is neither a call nor a result stays in place. Roles other than
            // assistant become user, so a system message with text is sent as a user message.
            var visible = message.Contents.Where(content => content is not FunctionCallContent and not FunctionResultContent).ToList();
            if (visible.Count > 0)
                destination.Add(new ChatMessage(message.Role == ChatRole.Assistant ? ChatRole.Assistant : ChatRole.User, visible));

            foreach (var call in message.Contents.OfType<FunctionCallContent>())
            {
                if (!completedCallIds.Add(call.CallId)) continue;
                // Lookup order is the history's result (kept even when null), then
                // TryGetForRepair, then MissingResult.
                object? result = results.GetValueOrDefault(call.CallId)?.Result;
                if (!results.ContainsKey(call.CallId)) result = invokedResults.TryGetForRepair(call.CallId, out object? invoked)
                    ? CopyResult(invoked) : MissingResult;

                if (tools)
                {
                    // Count is read after the Add, so calls are numbered 1, 2, 3 in order. Each
                    // call becomes its own assistant message, followed at once by a tool message
                    // with the same ID.
                    string id = "call_handoff_" + completedCallIds.Count;
                    destination.Add(new ChatMessage(ChatRole.Assistant, new List<AIContent>(1)
                        { new FunctionCallContent(id, call.Name, call.Arguments) { InformationalOnly = true } }));
                    destination.Add(new ChatMessage(ChatRole.Tool, new List<AIContent>(1) { new FunctionResultContent(id, result) }));
                }
                else destination.Add(new ChatMessage(ChatRole.User,
                    $"[Previous tool interaction: {call.Name}]\nArguments: {FormatArguments(call)}\nResult: {FormatResult(result)}"));
            }

            // A provider may reject orphan result blocks after the matching call has been removed.
            foreach (var result in message.Contents.OfType<FunctionResultContent>()
                .Where(result => !callIds.Contains(result.CallId)))
            {
                // A result whose call never appears in the history is kept only as text.
                destination.Add(new ChatMessage(ChatRole.User, "[Result of an earlier tool call]\n" + FormatResult(result.Result)));
            }
        }
        return destination;
    }

    /// <summary>
    /// Whole messages are removed from the front, and each one's estimate is subtracted, but one
    /// message is always kept. If that message is still over budget, its leading contents are
    /// removed one at a time, with a full re-estimate each time, until it fits or one content is
    /// left.
    /// </summary>
    private void Trim()
    {
        int tokens = ContextUsageObserverChatClient.EstimateTokens(messages);
        while (messages.Count > 1 && tokens > MaxHistoryTokens)
        {
            tokens -= ContextUsageObserverChatClient.EstimateTokens(new[] { messages[0] });
            messages.RemoveAt(0);
        }
        while (tokens > MaxHistoryTokens && messages[0].Contents.Count > 1)
        {
            messages[0].Contents.RemoveAt(0);
            tokens = ContextUsageObserverChatClient.EstimateTokens(messages);
        }
    }

    /// <summary>
    /// Runs lazily. A message is omitted when none of its contents survive CopyContent, for example
    /// when it holds only empty text.
    /// </summary>
    private static IEnumerable<ChatMessage> Copy(IEnumerable<ChatMessage> source)
    {
        foreach (var message in source)
        {
            var contents = message.Contents.Select(CopyContent).OfType<AIContent>().ToList();
            if (contents.Count > 0) yield return new ChatMessage(message.Role, contents);
        }
    }

    /// <summary>
    /// Calls with oversized arguments become text, so no call carries cut-off JSON. Other calls get
    /// a new argument dictionary and are marked InformationalOnly. Attachments become a
    /// description, links become their URI, and any other content type is dropped.
    /// </summary>
    private static AIContent? CopyContent(AIContent content) => content switch
    {
        TextContent text when !string.IsNullOrEmpty(text.Text) => new TextContent(Limit(text.Text)),
        FunctionCallContent call when FormatArguments(call).Length > MaxContentCharacters =>
            new TextContent($"[Earlier tool call with oversized arguments: {call.Name}]\n" + Limit(FormatArguments(call))),
        FunctionCallContent call => new FunctionCallContent(call.CallId, call.Name,
            call.Arguments == null ? null : new Dictionary<string, object?>(call.Arguments))
            { InformationalOnly = true },
        FunctionResultContent result => new FunctionResultContent(result.CallId, CopyResult(result.Result)),
        DataContent file => new TextContent(DescribeFile(file)),
        UriContent link => new TextContent(link.Uri.ToString()),
        _ => null,
    };

    /// <summary>
    /// Strings and large JSON are truncated. Smaller JsonElements are cloned so they do not depend
    /// on their parent JsonDocument. Content results are flattened to text, and any other object is
    /// kept as the same reference.
    /// </summary>
    private static object? CopyResult(object? result) => result switch
    {
        string text => Limit(text),
        JsonElement json when json.GetRawText().Length > MaxContentCharacters => Limit(json.GetRawText()),
        JsonElement json => json.Clone(),
        AIContent content => Limit(FormatContent(content)),
        IEnumerable<AIContent> contents => Limit(string.Join("\n", contents.Select(FormatContent).Where(text => text.Length > 0))),
        _ => result,
    };

    private static string FormatContent(AIContent content) => content switch
    {
        TextContent text => text.Text,
        DataContent file => DescribeFile(file),
        UriContent link => link.Uri.ToString(),
        _ => string.Empty,
    };

    private static string DescribeFile(DataContent file) => $"The historical attachment \"{file.Name}\" ({file.MediaType}) was omitted when switching models. Its content is not in this result. If needed, call get_attachment again using the attachment ID from the original request.";

    /// <summary>
    /// Null arguments are shown as "{}".
    /// </summary>
    private static string FormatArguments(FunctionCallContent call) =>
        call.Arguments == null ? "{}" : JsonSerializer.Serialize(call.Arguments, AIJsonUtilities.DefaultOptions.GetTypeInfo(typeof(IDictionary<string, object?>)));
    private static string FormatResult(object? result) => result is JsonElement json ? json.GetRawText() : result?.ToString() ?? string.Empty;
    /// <summary>
    /// For example, a 40,000-character string keeps its first 32,000 characters, followed by the
    /// omission notice.
    /// </summary>
    private static string Limit(string text) => text.Length <= MaxContentCharacters ? text
        : text[..MaxContentCharacters] + "\n[Remaining historical content omitted because of its size.]";
}
