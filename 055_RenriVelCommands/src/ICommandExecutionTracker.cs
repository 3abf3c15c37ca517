/*
 * Notified before a command starts, with its status and in-place flag, and after it finishes.
 */
namespace RenriVel.Commands
{
	public interface ICommandExecutionTracker
	{
		void BeforeStart(Command command, WorkerStatus workerStatus, bool inPlace);
		void CommandFinished(Command command);
	}
}
