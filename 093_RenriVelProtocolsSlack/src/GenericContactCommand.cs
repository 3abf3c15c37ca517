using System;
using System.Threading;

using RenriVel.Commands;

namespace RenriVel.Protocols.Slack {
	/// <summary>
	/// Generic contact command.
	/// </summary>
	/// <remarks>
	/// <para>A <see cref="Command"/> whose work is to be implemented by an action.</para>
	/// <para>When the action is invoked, the arguments are the <see cref="WorkerStatus"/>, as
	/// well as the <see cref="CancellationToken"/>. This allows the action to be notified
	/// if the task has been canceled through the current <see cref="Command.CancellationToken"/>
	/// instance.</para>
	/// </remarks>
	internal class GenericContactCommand : Command {
		readonly Action<WorkerStatus, CancellationToken> action;

		public GenericContactCommand (Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken) : base (cancellationToken)
		{
			this.action = action;
		}

		public override void Execute (WorkerStatus status)
		{
			try {
				// The base class's token is passed, not a separate one, so the action observes the
				// same cancellation as the command.
				action.Invoke (status, CancellationToken);
			} catch (OperationCanceledException oex) {
				// Cancellation by the action, whether from the command token or any other token,
				// surfaces as CommandAbortedException so callers see an aborted command rather
				// than a failure; the original exception is kept as the inner exception.
				throw new CommandAbortedException (oex);
			}
		}
	}
}
