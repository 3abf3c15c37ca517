using RenriVel.UI.Controls.RightSpine;
using Microsoft.Extensions.AI;

namespace RenriVel.AI.Chat;

/// <summary>
/// Repairs assistant tool calls that the framework abandoned before execution.
/// </summary>
internal sealed class DanglingToolCallRepairChatClient : DelegatingChatClient
{
    /// <summary>
    /// The current round's observed tool output, if any.
    /// </summary>
    private readonly AIChatInvokedToolResults? invokedToolResults;

    /// <summary>
    /// Initializes a new instance of the <see cref="DanglingToolCallRepairChatClient"/> class.
    /// </summary>
    /// <param name="innerClient">The next client in the pipeline.</param>
    /// <param name="invokedToolResults">The current round's observed tool output.</param>
    public DanglingToolCallRepairChatClient(
        IChatClient innerClient,
        AIChatInvokedToolResults? invokedToolResults = null)
        : base(innerClient)
    {
        this.invokedToolResults = invokedToolResults;
    }

    /// <inheritdoc />
    public override Task<ChatResponse> GetResponseAsync(
        IEnumerable<ChatMessage> messages,
        ChatOptions? options = null,
        CancellationToken cancellationToken = default)
        => base.GetResponseAsync(Repair(messages, invokedToolResults), options, cancellationToken);

    /// <inheritdoc />
    public override IAsyncEnumerable<ChatResponseUpdate> GetStreamingResponseAsync(
        IEnumerable<ChatMessage> messages,
        ChatOptions? options = null,
        CancellationToken cancellationToken = default)
        => base.GetStreamingResponseAsync(Repair(messages, invokedToolResults), options, cancellationToken);

    /// <summary>
    /// Adds synthetic answers for tool calls that have no matching answer.
    /// </summary>
    /// <param name="messages">The request history to inspect.</param>
    /// <param name="invokedToolResults">The current round's observed tool output.</param>
    /// <returns>The original history, or a repaired copy when one was needed.</returns>
    internal static IEnumerable<ChatMessage> Repair(
        IEnumerable<ChatMessage> messages,
        AIChatInvokedToolResults? invokedToolResults = null)
    {
        // The history is enumerated twice and indexed, so it is materialised once. A list passed
        // in is used as is, not copied.
        IReadOnlyList<ChatMessage> history = messages as IReadOnlyList<ChatMessage> ?? messages.ToList();
        // Answers are gathered from the whole history, so a call answered by any later message
        // does not count as dangling.
        HashSet<string> answeredCallIds = history
            .SelectMany(message => message.Contents)
            .OfType<FunctionResultContent>()
            .Select(result => result.CallId)
            .ToHashSet(StringComparer.Ordinal);
        List<ChatMessage>? repaired = null;

        for (int i = 0; i < history.Count; i++)
        {
            ChatMessage message = history[i];
            // Once a copy exists, every message is appended in order. Before that, the Take(i + 1)
            // below already includes message i, so it is never added twice.
            repaired?.Add(message);

            List<FunctionCallContent> dangling = message.Contents
                .OfType<FunctionCallContent>()
                .Where(call => !answeredCallIds.Contains(call.CallId))
                .ToList();

            if (dangling.Count is 0)
            {
                continue;
            }

            // Synthetic answers go directly after the message holding the calls, ahead of any
            // later messages.
            repaired ??= history.Take(i + 1).ToList();
            foreach (FunctionCallContent call in dangling)
            {
                // Only informational calls get a remembered result, or a "lost" result when none
                // was recorded. Every other dangling call is answered as cancelled.
                repaired.Add(call.InformationalOnly
                    ? TryGetAnswer(invokedToolResults, call.CallId, out object? result)
                        ? new ChatMessage(ChatRole.Tool, [new FunctionResultContent(call.CallId, result)])
                        : AIChatToolCallRecovery.CreateLostResult(call.CallId)
                    : AIChatToolCallRecovery.CreateCancellationResult(call.CallId));
            }
        }

        // When nothing dangles, the caller receives the same history instance it passed in.
        return repaired ?? history;
    }

    /// <summary>
    /// Reads the recorded result of a call, if any.
    /// </summary>
    private static bool TryGetAnswer(AIChatInvokedToolResults? results, string callId, out object? result)
    {
        result = null;
        // Without a results store, every lookup fails and result stays null.
        return results?.TryGetForRepair(callId, out result) ?? false;
    }
}
