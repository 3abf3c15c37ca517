/*
 * Wraps another chat client to report context size and token usage to three callbacks supplied by
 * the caller. Before each request, whether streamed or not, it estimates the prompt's tokens from
 * the byte size of every message content and passes that number on. It forwards any usage the
 * model reports, and signals that a turn completed only when the reply holds no error content.
 * Byte counts are cached per content object, so history resent on later turns is not measured
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.AI;

namespace RenriVel.AI.Chat;

internal sealed class ContextUsageObserverChatClient : DelegatingChatClient
{
    private readonly Action<int> OnRequestContextEstimated;
    private readonly Action<UsageDetails> OnUsageReported;
    private readonly Action OnTurnCompleted;

    public ContextUsageObserverChatClient(
        IChatClient innerClient,
        Action<int> onRequest,
        Action<UsageDetails> onUsage,
        Action onTurnCompleted)
        : base(innerClient)
    {
        OnRequestContextEstimated = onRequest;
        OnUsageReported = onUsage;
        OnTurnCompleted = onTurnCompleted;
    }

    public override async Task<ChatResponse> GetResponseAsync(
        IEnumerable<ChatMessage> messages, ChatOptions? options = null,
        CancellationToken cancellationToken = default)
    {
        // Materializes the messages once, so the estimate and the inner client see the same
        // sequence and a lazy source is not enumerated twice.
        var snapshot = messages as IReadOnlyCollection<ChatMessage> ?? messages.ToList();
        OnRequestContextEstimated(EstimateTokens(snapshot));
        var response = await base.GetResponseAsync(snapshot, options, cancellationToken)
                                 .ConfigureAwait(false);
        if (response.Usage is { } usage)
        {
            OnUsageReported(usage);
        }

        // Any ErrorContent in any returned message suppresses the completion callback, though the
        // response is still returned.
        if (!response.Messages.SelectMany(message => message.Contents).OfType<ErrorContent>().Any())
        {
            OnTurnCompleted();
        }

        return response;
    }

    public override async IAsyncEnumerable<ChatResponseUpdate> GetStreamingResponseAsync(
        IEnumerable<ChatMessage> messages, ChatOptions? options = null,
        [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        var snapshot = messages as IReadOnlyCollection<ChatMessage> ?? messages.ToList();
        OnRequestContextEstimated(EstimateTokens(snapshot));
        var hasError = false;
        // Stays false for an empty stream, which then never signals completion.
        var sawUpdate = false;
        await foreach (var update in base.GetStreamingResponseAsync(snapshot, options, cancellationToken)
                                         .ConfigureAwait(false))
        {
            sawUpdate = true;
            foreach (var content in update.Contents)
            {
                if (content is UsageContent usageContent)
                {
                    // May fire several times per stream if several updates carry usage.
                    OnUsageReported(usageContent.Details);
                }
                else if (content is ErrorContent)
                {
                    hasError = true;
                }
            }

            // Each update is yielded after inspection, so the callbacks for an update run before
            // the consumer sees it.
            yield return update;
        }

        // A normal update stream ends after the final delta. Tool-call-only
        // updates still count as a completed model step.
        if (sawUpdate && !hasError)
        {
            OnTurnCompleted();
        }
    }

    /// <summary>
    /// Keyed by content instance and weakly held, so each object's count is computed once and
    /// dropped when the content is collected.
    /// </summary>
    private static readonly ConditionalWeakTable<AIContent, StrongBox<int>> contentBytes = new();

    /// <summary>
    /// Sums cached byte counts and divides by four. For example, 10 bytes gives 2 tokens by integer
    /// division. The running total is a long, and the result is clamped to int.MaxValue.
    /// </summary>
    internal static int EstimateTokens(IEnumerable<ChatMessage> messages)
    {
        var bytes = 0L;
        foreach (var message in messages)
        {
            foreach (var content in message.Contents)
            {
                bytes += contentBytes.GetValue(
                    content,
                    content => new StrongBox<int>(CountBytes(content))).Value;
            }
        }

        return (int)Math.Min(int.MaxValue, bytes / 4);
    }

    private static int CountBytes(AIContent content)
    {
        // The server tool check comes before the type patterns. Any content type not listed counts
        // as zero bytes.
        return content switch
        {
            _ when AIChatServerToolContent.Is(content) => AIChatServerToolContent.GetByteCount(content),
            TextContent text => Utf8(text.Text),
            TextReasoningContent reasoning => Utf8(reasoning.Text) + Utf8(reasoning.ProtectedData),
            DataContent data => data.Data.Length + Utf8(data.MediaType) + Utf8(data.Name),
            UriContent uri => Utf8(uri.Uri.OriginalString) + Utf8(uri.MediaType),
            FunctionCallContent call => Utf8(call.CallId) + Utf8(call.Name) +
                                        (call.Arguments?.Sum(argument =>
                                            Utf8(argument.Key) + Utf8(argument.Value?.ToString())) ?? 0),
            FunctionResultContent result => Utf8(result.CallId) + Utf8(result.Result?.ToString()),
            ErrorContent error => Utf8(error.Message) + Utf8(error.ErrorCode) + Utf8(error.Details),
            HostedFileContent file => Utf8(file.FileId) + Utf8(file.MediaType) + Utf8(file.Name),
            _ => 0,
        };
    }

    /// <summary>
    /// Null or empty strings count as zero without calling the encoder.
    /// </summary>
    private static int Utf8(string? value) => string.IsNullOrEmpty(value) ? 0 : System.Text.Encoding.UTF8.GetByteCount(value);
}
