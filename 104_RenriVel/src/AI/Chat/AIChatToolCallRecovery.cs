using Microsoft.Extensions.AI;

namespace RenriVel.AI.Chat;

/// <summary>
/// Synthetic answers for tool calls of the history that never got a result, so the provider
/// accepts the history again (see <see cref="DanglingToolCallRepairChatClient"/>).
/// </summary>
internal static class AIChatToolCallRecovery
{
    /// <summary>An informational call whose result was not recorded.</summary>
    public static ChatMessage CreateLostResult(string callId) =>
        new(ChatRole.Tool, [new FunctionResultContent(callId, "The result of this tool call was lost. Call the tool again if the information is still needed.")]);

    /// <summary>A call that was cancelled before it completed; it may have taken effect or not.</summary>
    public static ChatMessage CreateCancellationResult(string callId) =>
        new(ChatRole.Tool, [new FunctionResultContent(callId, "This tool call was cancelled before it completed; it is unknown whether it took effect. Check the current state before calling it again.")]);
}
