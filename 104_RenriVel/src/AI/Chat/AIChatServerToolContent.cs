using System.Text.Json;
using Microsoft.Extensions.AI;

namespace RenriVel.AI.Chat;

/// <summary>
/// Calls and results of tools the provider runs itself (web search, code interpreter, image
/// generation, MCP servers), as opposed to the functions this client invokes.
/// </summary>
internal static class AIChatServerToolContent
{
    public static bool Is(AIContent content) =>
        content is ToolCallContent and not FunctionCallContent ||
        content is ToolResultContent and not FunctionResultContent;

    /// <summary>The call id of a server tool call, or null for any other content.</summary>
    public static string? GetCallId(AIContent content) =>
        content is ToolCallContent call and not FunctionCallContent ? call.CallId : null;

    /// <summary>The call id a server tool result answers, or null for any other content.</summary>
    public static string? GetResultCallId(AIContent content) =>
        content is ToolResultContent result and not FunctionResultContent ? result.CallId : null;

    /// <summary>
    /// The size of server tool content as the JSON it travels as; 0 for any other content.
    /// </summary>
    public static int GetByteCount(AIContent content) =>
        Is(content) ? JsonSerializer.SerializeToUtf8Bytes(content, content.GetType(), AIJsonUtilities.DefaultOptions).Length : 0;
}
