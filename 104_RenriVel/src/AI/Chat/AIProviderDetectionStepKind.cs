namespace RenriVel.AI.Chat;

/// <summary>
/// What the provider detection does after a failed probe: retry with a changed profile, stop, or
/// give up because every profile was tried.
/// </summary>
internal enum AIProviderDetectionStepKind
{
    Retry,
    Stop,
    Exhausted,
}
