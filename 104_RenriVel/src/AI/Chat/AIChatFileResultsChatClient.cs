/*
 * Wraps a chat client so that files inside tool results which the provider cannot accept are
 * swapped for a text notice before messages go to the inner client. Both the buffered and the
 * streaming path run messages through Adapt. When nothing needs changing, Adapt returns the
 * original list; otherwise it rebuilds only the affected messages and keeps their metadata.
 */
using System.ClientModel.Primitives;
using Microsoft.Extensions.AI;
using RenriVel.AI.Attachments;

namespace RenriVel.AI.Chat;

internal sealed class AIChatFileResultsChatClient(
    IChatClient innerClient,
    AIProviderAttachmentCapabilities capabilities) : DelegatingChatClient(innerClient)
{
    public override Task<ChatResponse> GetResponseAsync(
        IEnumerable<ChatMessage> messages,
        ChatOptions? options = null,
        CancellationToken cancellationToken = default)
    {
        return base.GetResponseAsync(Adapt(messages, capabilities), options, cancellationToken);
    }

    public override IAsyncEnumerable<ChatResponseUpdate> GetStreamingResponseAsync(
        IEnumerable<ChatMessage> messages,
        ChatOptions? options = null,
        CancellationToken cancellationToken = default)
    {
        return base.GetStreamingResponseAsync(Adapt(messages, capabilities), options, cancellationToken);
    }

    internal static IEnumerable<ChatMessage> Adapt(
        IEnumerable<ChatMessage> messages,
        AIProviderAttachmentCapabilities capabilities)
    {
        // Enumerates the input once, so the scan and the projection that follows do not read a
        // one-shot sequence twice.
        IReadOnlyList<ChatMessage> items = messages as IReadOnlyList<ChatMessage> ?? [.. messages];
        // If no file in any result is rejected, the same list is returned and no message is
        // copied.
        if (!items.Any(message => message.Contents.Any(content => content is FunctionResultContent result &&
            GetFiles(result.Result).Any(file => !Accepts(capabilities, file)))))
        {
            return items;
        }

        return items.Select(message =>
        {
            if (!message.Contents.Any(content => content is FunctionResultContent result &&
                GetFiles(result.Result).Any(file => !Accepts(capabilities, file))))
            {
                return message;
            }

            ChatRole role = message.Role;
            List<AIContent> contents = [.. message.Contents.Select(content => content is FunctionResultContent result
                ? Adapt(result, capabilities)
                : content)];
            return new ChatMessage(role, contents)
            {
                AuthorName = message.AuthorName,
                MessageId = message.MessageId,
                CreatedAt = message.CreatedAt,
                AdditionalProperties = message.AdditionalProperties
            };
        });
    }

    private static AIContent Adapt(
        FunctionResultContent result,
        AIProviderAttachmentCapabilities capabilities)
    {
        // Replaces the whole result, accepted files included, with one line per rejected file; for
        // example, two rejected files give a two-line text result under the same CallId.
        List<DataContent> unsupported = [.. GetFiles(result.Result)
            .Where(file => !Accepts(capabilities, file))];
        if (unsupported.Count == 0)
        {
            return result;
        }

        string summary = string.Join(
            "\n",
            unsupported.Select(file =>
                $"The attachment \"{file.Name}\" ({file.MediaType}) was delivered for another AI service, which " +
                "this one cannot take as a file. Its content is not in this result: call get_attachment again " +
                "to read it in a form this service can read."));
        return new FunctionResultContent(result.CallId, summary);
    }

    private static IEnumerable<DataContent> GetFiles(object? result)
    {
        // Only a single DataContent, or DataContent items inside an AIContent sequence, count as
        // files; any other result yields none.
        return result switch
        {
            DataContent file => [file],
            IEnumerable<AIContent> contents => contents.OfType<DataContent>(),
            _ => []
        };
    }

    private static bool Accepts(AIProviderAttachmentCapabilities capabilities, DataContent file)
    {
        // When FileResults is false, every file is rejected; otherwise image types are checked
        // against ImageTypes and all other types against FileTypes.
        return capabilities.FileResults &&
            (file.HasTopLevelMediaType("image")
                ? capabilities.ImageTypes.Contains(file.MediaType)
                : capabilities.FileTypes.Contains(file.MediaType));
    }
}
