namespace RenriVel.AI.Chat;

using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.AI;

/// <summary>
/// Serializes tool_reference blocks to text in outgoing requests, for providers that do not
/// understand them: the conversation history holds a <see cref="AIChatLoadedTools"/> result
/// after a load, and replaying it with native tool_reference blocks fails unless the provider
/// declared the anthropic-beta header for this SDK revision.
/// </summary>
internal sealed class AIChatLoadedToolsAsTextChatClient : DelegatingChatClient
{
    public AIChatLoadedToolsAsTextChatClient(IChatClient innerClient)
        : base(innerClient)
    {
    }

    public override Task<ChatResponse> GetResponseAsync(IEnumerable<ChatMessage> messages, ChatOptions? options = null, CancellationToken cancellationToken = default)
    {
        return base.GetResponseAsync(Convert(messages)!, options, cancellationToken);
    }

    public override IAsyncEnumerable<ChatResponseUpdate> GetStreamingResponseAsync(IEnumerable<ChatMessage> messages, ChatOptions? options = null, CancellationToken cancellationToken = default)
    {
        return base.GetStreamingResponseAsync(Convert(messages)!, options, cancellationToken);
    }

    /// <summary>
    /// Serializes the requests only: the history stays intact for every provider that understands
    /// tool_reference blocks.
    /// </summary>
    internal static IEnumerable<ChatMessage>? Convert(IEnumerable<ChatMessage>? messages)
    {
        // Materialises the sequence once so it can be scanned and then mapped without enumerating
        // the caller's sequence twice.
        var list = messages as IReadOnlyList<ChatMessage> ?? [.. messages];

        // Hands back the same list when nothing needs converting.
        if (!list.Any(IsLoaded))
        {
            return list;
        }

        return list.Select(Convert);
    }

    internal static bool IsLoaded(ChatMessage message)
    {
        return message.Contents.Any(content => content is FunctionResultContent result && result.Result is AIChatLoadedTools);
    }

    /// <summary>
    /// Rebuilds only the messages holding a loaded-tools result; the others pass through as the
    /// same instance.
    /// </summary>
    private static ChatMessage Convert(ChatMessage message)
    {
        if (!IsLoaded(message))
        {
            return message;
        }

        return new ChatMessage(message.Role, [
                .. message.Contents.Select(content =>
                    content is FunctionResultContent result && result.Result is AIChatLoadedTools
                        ? new FunctionResultContent(result.CallId, result.Result.ToString())
                        : content),
            ])
        {
            // Carries over the message metadata so only the contents differ from the original.
            AuthorName = message.AuthorName,
            MessageId = message.MessageId,
            CreatedAt = message.CreatedAt,
            AdditionalProperties = message.AdditionalProperties,
        };
    }
}
