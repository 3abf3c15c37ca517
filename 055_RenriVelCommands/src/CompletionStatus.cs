/*
 * Outcome values: ran to completion, aborted, or faulted.
 */
namespace RenriVel.Commands
{
	public enum CompletionStatus
	{
		RanToCompletion,
		Aborted,
		Faulted
	}
}
