using Microsoft.Extensions.AI;
using RenriVel.UI.Controls.RightSpine;

namespace RenriVel.AI.Chat;

/// <summary>
/// Receives what <see cref="AIChatEngine"/> reports while it runs one prompt: streamed content,
/// tool approval requests, retries, errors, cancellation and provider detection.
/// </summary>
internal interface IAIChatEngineObserver
{
    ValueTask OnContentAsync(string responseId, AIContent content, CancellationToken cancellationToken);

    Task<AIChatToolApprovalResult> RequestToolApprovalAsync(string responseId, ToolApprovalRequestContent request, string? description, CancellationToken cancellationToken);

    void OnTransientError(AIChatTransientErrorStatus status);

    void OnTerminalError(AIChatTerminalErrorStatusKind kind);

    void OnCancelled();

    void OnProviderDetection(AIProviderProfile candidate);

    void OnProviderDetected(AIProviderProfile profile);

    void OnError(AIChatEngineError error);
}

/// <summary>
/// A failure the engine retries by itself; RetryAttempt counts from 1.
/// </summary>
internal sealed record AIChatTransientErrorStatus(AIChatTransientErrorStatusKind Kind, int RetryAttempt);
