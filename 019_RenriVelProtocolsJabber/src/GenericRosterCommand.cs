using System;
using System.Threading;
using RenriVel.Commands;

namespace RenriVel.Protocols.Jabber
{
	/// <summary>
	/// A roster request command whose work is the given action. It runs with the command's own
	/// token; a cancellation inside the action surfaces as an aborted command.
	/// </summary>
	internal class GenericRosterCommand : Command
	{
		private readonly Action<WorkerStatus, CancellationToken> action;

		public GenericRosterCommand(Action<WorkerStatus, CancellationToken> action)
		{
			this.action = action;
		}

		public override void Execute(WorkerStatus status)
		{
			try
			{
				action(status, CancellationToken);
			}
			catch (OperationCanceledException ex)
			{
				throw new CommandAbortedException(ex);
			}
		}
	}
}
