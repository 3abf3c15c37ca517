/*
 * Declares a command that can supply a continuation Command.
 */
namespace RenriVel.Commands
{
	
	public interface IInterruptibleCommand
	{
		Command GetContinuation();
	}
}
