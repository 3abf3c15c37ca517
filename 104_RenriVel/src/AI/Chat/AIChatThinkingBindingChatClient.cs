/*
 * Binds each piece of protected reasoning from the inner client to a SHA-256 hash of the
 * conversation that produced it. Before a request is forwarded, reasoning is stripped from earlier
 * assistant messages whose recorded hash no longer matches. Prepare walks the messages once,
 * hashing the model, instructions and tools first and then each message in order, so the hash
 * taken just before an assistant message covers everything that preceded it. The hash of the whole
 * prepared list becomes the binding under which reasoning in the response, or in each streamed
 * update, is recorded in the shared bindings store.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.AI;

namespace RenriVel.AI.Chat;

// The protected reasoning can only be replayed with the exact conversation that
// produced it. Keep that link, and trim the replay only when the same hash fails.
internal sealed class AIChatThinkingBindingChatClient(
    IChatClient innerClient,
    AIChatThinkingBindings bindings,
    string model,
    Action<int>? onDropped = null)
    : DelegatingChatClient(innerClient)
{
    public override async Task<ChatResponse> GetResponseAsync(
        IEnumerable<ChatMessage> messages,
        ChatOptions? options = null,
        CancellationToken cancellationToken = default)
    {
        (IEnumerable<ChatMessage> prepared, string binding) = Prepare(messages, options);
        ChatResponse response = await base.GetResponseAsync(
            prepared,
            options,
            cancellationToken).ConfigureAwait(false);

        // Reasoning in the reply is recorded against the hash of the prepared request, which is
        // exactly the prefix that will precede this reply when it is sent back next turn.
        foreach (AIContent content in response.Messages.SelectMany(
                     message => message.Contents))
        {
            Record(content, binding);
        }

        return response;
    }

    public override async IAsyncEnumerable<ChatResponseUpdate> GetStreamingResponseAsync(
        IEnumerable<ChatMessage> messages,
        ChatOptions? options = null,
        [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        (IEnumerable<ChatMessage> prepared, string binding) = Prepare(messages, options);

        await foreach (ChatResponseUpdate update in base
                           .GetStreamingResponseAsync(prepared, options, cancellationToken)
                           .ConfigureAwait(false))
        {
            // Each update's reasoning is recorded before it is yielded, so it is stored even if
            // the caller stops enumerating early.
            foreach (AIContent content in update.Contents)
                Record(content, binding);

            yield return update;
        }
    }

    private void Record(AIContent content, string binding)
    {
        // Reasoning without protected data, or with an empty array, is not recorded and is never
        // checked in Prepare.
        if (content is TextReasoningContent { ProtectedData: { Length: > 0 } reasoning })
        {
            bindings.Record(reasoning, binding);
        }
    }

    private (IEnumerable<ChatMessage> Messages, string Binding) Prepare(
        IEnumerable<ChatMessage> messages,
        ChatOptions? options)
    {
        // Materialised once because the list is indexed, and Take copies a prefix of it.
        IReadOnlyList<ChatMessage> source = messages as IReadOnlyList<ChatMessage>
                                           ?? messages.ToList();
        using RunningHash hash = RunningHash.CreateHash(HashAlgorithmName.SHA256);
        AppendContext(hash, options);

        // Stays null until the first message is stripped, then starts as a copy of all earlier
        // messages, so an unchanged conversation is returned as the original list.
        List<ChatMessage>? trimmed = null;
        int dropped = 0;

        for (int index = 0; index < source.Count; index++)
        {
            ChatMessage message = source[index];
            if (message.Role == ChatRole.Assistant &&
                message.Contents.Any(content => content is TextReasoningContent
                                                {
                                                    ProtectedData: { Length: > 0 }
                                                }))
            {
                // At this point the hash covers the context and every message before this one.
                string binding = Convert.ToHexString(hash.GetCurrentHash());
                // If any one reasoning item fails to match, all reasoning is removed from the
                // message, including items without protected data.
                if (message.Contents.Any(
                        content => content is TextReasoningContent
                            {
                                ProtectedData: { Length: > 0 } reasoning
                            } &&
                            !bindings.IsBoundTo(reasoning, binding)))
                {
                    trimmed ??= source.Take(index).ToList();
                    message = WithoutReasoning(message);
                    dropped++;
                }
            }

            trimmed?.Add(message);
            // Reasoning is excluded from the hash, so the stripped and unstripped message hash the
            // same and later bindings are unaffected.
            AppendMessage(hash, message);
        }

        // The callback reports how many assistant messages lost their reasoning, not how many
        // reasoning items were removed.
        if (dropped > 0)
            onDropped?.Invoke(dropped);

        return (trimmed ?? source, Convert.ToHexString(hash.GetCurrentHash()));
    }

    /// <summary>
    /// Builds a new message rather than editing the caller's one, keeping the role, author, id,
    /// timestamp and the same AdditionalProperties dictionary.
    /// </summary>
    private static ChatMessage WithoutReasoning(ChatMessage message)
    {
        var contents = new List<AIContent>();
        contents.AddRange(message.Contents.Where(content => content is not TextReasoningContent));

        return new(message.Role, contents)
        {
            AuthorName = message.AuthorName,
            MessageId = message.MessageId,
            CreatedAt = message.CreatedAt,
            AdditionalProperties = message.AdditionalProperties
        };
    }

    private void AppendContext(RunningHash hash, ChatOptions? options)
    {
        // The model in the options takes precedence over the constructor's model, so switching
        // models changes every binding.
        Append(hash, "model", options?.ModelId ?? model);
        Append(hash, "system", options?.Instructions);

        foreach (AITool tool in options?.Tools ?? [])
        {
            Append(hash, "tool", tool.Name);
            Append(hash, "description", tool.Description);

            if (tool is AIFunctionDeclaration function)
                Append(hash, "schema", function.JsonSchema.GetRawText());

            // The DeferLoading entry is hashed only when present, using its string form.
            if (tool.AdditionalProperties.TryGetValue("DeferLoading", out object? deferred))
                Append(hash, "defer", deferred?.ToString());
        }
    }

    private static void AppendMessage(RunningHash hash, ChatMessage message)
    {
        Append(hash, "role", message.Role.Value);

        foreach (AIContent content in message.Contents)
        {
            AppendContent(hash, content);
        }
    }

    /// <summary>
    /// Content types without a case of their own are hashed by type name and ToString output.
    /// </summary>
    private static void AppendContent(RunningHash hash, AIContent content)
    {
        switch (content)
        {
            case TextReasoningContent:
            case UsageContent:
                // Ignore hidden reasoning and token accounting for local prefix tracking.
                return;
            case TextContent text:
                Append(hash, "text", text.Text);
                break;
            case FunctionCallContent call:
                Append(hash, "call", call.CallId);
                Append(hash, "name", call.Name);
                // Null arguments hash as a null value, which is distinct from an empty dictionary
                // serialised as "{}".
                Append(hash, "arguments",
                    call.Arguments is null
                        ? null
                        : JsonSerializer.Serialize(
                            (IDictionary<string, object?>)call.Arguments,
                            AIJsonUtilities.DefaultOptions.GetTypeInfo(
                                typeof(IDictionary<string, object?>))));
                break;
            case FunctionResultContent result:
                Append(hash, "result", result.CallId);
                AppendResult(hash, result.Result);
                break;
            case DataContent data:
                Append(hash, "data", data.MediaType);
                // The raw bytes follow the media type without a length prefix of their own.
                hash.AppendData(data.Data.ToArray());
                break;
            default:
                Append(hash, content.GetType().Name, content.ToString());
                break;
        }
    }

    private static void AppendResult(RunningHash hash, object? result)
    {
        switch (result)
        {
            case null:
                Append(hash, "value", null);
                break;
            case string text:
                Append(hash, "value", text);
                break;
            // Nested content goes back through AppendContent, so reasoning inside a function
            // result is also left out.
            case AIContent content:
                AppendContent(hash, content);
                break;
            case IEnumerable<AIContent> contents:
                foreach (AIContent item in contents)
                    AppendContent(hash, item);
                break;
            case JsonElement json:
                Append(hash, "value", json.GetRawText());
                break;
            default:
                Append(hash, "value", result.ToString());
                break;
        }
    }

    /// <summary>
    /// Each field is written as kind, byte length and value, so "text" hashes as "text:4:text"
    /// while null gives "text:-1:" and an empty string gives "text:0:", keeping the two apart.
    /// </summary>
    private static void Append(RunningHash hash, string kind, string? value)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
        hash.AppendData(Encoding.UTF8.GetBytes($"{kind}:{(value is null ? -1 : bytes.Length)}:"));
        hash.AppendData(bytes);
    }

    /// <summary>
    /// net48's IncrementalHash has no GetCurrentHash, so the appended bytes are kept and the
    /// SHA-256 of everything appended so far is computed on demand.
    /// </summary>
    private sealed class RunningHash : IDisposable
    {
        private readonly MemoryStream data = new();

        public static RunningHash CreateHash(HashAlgorithmName algorithm) => new();

        public void AppendData(byte[] bytes) => data.Write(bytes, 0, bytes.Length);

        public byte[] GetCurrentHash()
        {
            using SHA256 sha = SHA256.Create();
            // GetBuffer can return a buffer longer than the data written, so only the first Length
            // bytes are hashed, and every call rehashes the whole conversation.
            return sha.ComputeHash(data.GetBuffer(), 0, (int)data.Length);
        }

        public void Dispose() => data.Dispose();
    }
}
