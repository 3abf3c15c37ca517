/*
 * Adds a gateway-specific web search tool to outgoing model requests as they pass through the
 * client pipeline. GetTool picks the tool JSON from the endpoint host, and the policy is built
 * with that tool and an on/off delegate. For POST requests to a chat completions or responses
 * path, while the delegate returns true, Process or ProcessAsync buffers the body and hands it to
 * AddTool. If AddTool returns new JSON, the old content is swapped for it. Every request then goes
 * on to the next policy, whether or not its body changed.
 */
using System.ClientModel;
using System.ClientModel.Primitives;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace RenriVel.AI.Chat;

internal sealed class AIChatGatewayWebSearchPolicy(JsonObject tool, Func<bool> enabled) : PipelinePolicy
{
    public const int MaxResults = 5;

    /// <summary>
    /// Only OpenRouter and Requesty hosts get a tool, and subdomains count too, so
    /// api.openrouter.ai matches. Any other host returns null.
    /// </summary>
    public static JsonObject? GetTool(Uri endpoint)
    {
        string host = endpoint.IdnHost;

        return
            IsHost(host, "openrouter.ai") ? new JsonObject
            {
                ["type"] = "openrouter:web_search",
                ["parameters"] = new JsonObject { ["max_results"] = MaxResults }
            } :
            IsHost(host, "requesty.ai") ? new JsonObject { ["type"] = "requesty:web_search" } :
            null;
    }

    /// <summary>
    /// The dot in the suffix check keeps a host like "xopenrouter.ai" from matching
    /// "openrouter.ai".
    /// </summary>
    private static bool IsHost(string host, string domain) =>
        host.Equals(domain, StringComparison.OrdinalIgnoreCase) ||
        host.EndsWith("." + domain, StringComparison.OrdinalIgnoreCase);

    public override void Process(PipelineMessage message, IReadOnlyList<PipelinePolicy> pipeline, int currentIndex)
    {
        if (IsModelRequest(message) && message.Request.Content is { } content)
        {
            using MemoryStream stream = new();
            // The body is written into memory first so that it can be parsed as JSON and then
            // rebuilt.
            content.WriteTo(stream, message.CancellationToken);
            Replace(message, content, stream);
        }

        // This runs outside the if, so requests that are skipped or left unchanged still reach the
        // rest of the pipeline.
        ProcessNext(message, pipeline, currentIndex);
    }

    public override async ValueTask ProcessAsync(
        PipelineMessage message,
        IReadOnlyList<PipelinePolicy> pipeline,
        int currentIndex)
    {
        if (IsModelRequest(message) && message.Request.Content is { } content)
        {
            using MemoryStream stream = new();
            await content.WriteToAsync(stream, message.CancellationToken).ConfigureAwait(false);
            Replace(message, content, stream);
        }

        await ProcessNextAsync(message, pipeline, currentIndex).ConfigureAwait(false);
    }

    private void Replace(PipelineMessage message, BinaryContent content, MemoryStream stream)
    {
        // GetBuffer can return more bytes than were written, so the span is cut to the stream's
        // Length.
        byte[]? body = AddTool(stream.GetBuffer().AsSpan(0, (int)stream.Length), tool);
        // A null result means the body stays as it was, and the original content is neither
        // disposed nor replaced.
        if (body is null)
        {
            return;
        }

        content.Dispose();
        message.Request.Content = BinaryContent.Create(new BinaryData(body));
    }

    internal static byte[]? AddTool(ReadOnlySpan<byte> request, JsonObject tool)
    {
        string type = tool["type"]!.GetValue<string>();

        // The tool is added only when the body is a JSON object whose "tools" array is non-empty
        // and holds no entry with the same string "type". For example, a body with one function
        // tool gets two entries, while a body with no tools is left alone.
        if (JsonNode.Parse(request) is not JsonObject body ||
            body["tools"] is not JsonArray tools ||
            (tools.Count == 0 ||
                tools.Any(existing => existing is not null &&
                    (existing["type"]?.GetValueKind() is JsonValueKind.String &&
                        existing["type"]!.GetValue<string>() == type))))
        {
            return null;
        }

        // The tool is deep-cloned because one instance is reused on every request and a JsonNode
        // can belong to only one parent.
        tools.Add(tool.DeepClone());

        return Encoding.UTF8.GetBytes(body.ToJsonString());
    }

    /// <summary>
    /// The trailing slash is trimmed, so "/v1/responses/" also matches. enabled() is called last,
    /// so it runs only for matching requests.
    /// </summary>
    private bool IsModelRequest(PipelineMessage message) =>
        string.Equals(message.Request.Method, "POST", StringComparison.OrdinalIgnoreCase) &&
        (message.Request.Uri?.AbsolutePath.TrimEnd('/') is { } path) &&
        (
            path.EndsWith("/chat/completions", StringComparison.OrdinalIgnoreCase) ||
            path.EndsWith("/responses", StringComparison.OrdinalIgnoreCase)
        ) &&
        enabled();
}
