namespace RenriVel.AI.Chat;

/// <summary>
/// What reasoning options the models of an endpoint accept (see <see cref="AIProviderProfile.Reasoning"/>):
/// none, an effort without summaries, an effort with summaries, the effort levels of the Responses
/// API, or adaptive thinking.
/// </summary>
public enum AIProviderReasoning
{
    None,
    Effort,
    EffortWithSummary,
    Efforts,
    Adaptive,
}
