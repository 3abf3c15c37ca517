/*
 * Choices for responding to an exception: abort, ignore, or retry.
 */
namespace RenriVel.Commands
{
	public enum CommandExceptionAction
	{
		Abort,
		Ignore,
		Retry
	}
}
