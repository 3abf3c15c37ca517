/*
 * Records for provider detection: a seed pairs a starting profile with a reason, and each step
 * either stops, retries with a profile, or reports exhaustion.
 */
namespace RenriVel.AI.Chat;

internal sealed record AIProviderSeed(AIProviderProfile Profile, string Reason);

internal sealed record AIProviderDetectionStep(
	AIProviderDetectionStepKind Kind,
	AIProviderProfile? Profile,
	string Reason)
{
	public static AIProviderDetectionStep Stop(string reason)
	{
		return new AIProviderDetectionStep(
			AIProviderDetectionStepKind.Stop,
			null,
			reason);
	}

	public static AIProviderDetectionStep Retry(
		AIProviderProfile? profile,
		string reason)
	{
		// A retry with a null profile becomes Exhausted, and the reason is extended to say so.
		return profile is not null
			? new AIProviderDetectionStep(
				AIProviderDetectionStepKind.Retry,
				profile,
				reason)
			: new AIProviderDetectionStep(
				AIProviderDetectionStepKind.Exhausted,
				null,
				reason + "; no other profile is left to try");
	}
}
