/*
 * Base for issuing account requests as queued commands. A subclass builds the Command, and
 * RunRequest attaches the completion callback, then adds the command to the account's
 * synchronization queue if the account is online, or aborts it otherwise. The shorter overloads
 * default to no cancellation and normal priority.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using RenriVel.Commands;

namespace RenriVel.Protocols.Common
{
	abstract class RequestIssuer
	{
		readonly SynchronizableAccount account;

		protected abstract Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, 
			CancellationToken cancellationToken, string errorFormat, params object[] errorParams);

		protected RequestIssuer(SynchronizableAccount account)
		{
			this.account = account;
		}

		protected Command RunRequest(Action<WorkerStatus, CancellationToken> action,
			Action<CompletionEventArgs> completed, string errorFormat, params object[] errorParams)
		{
			return RunRequest(action, CancellationToken.None, completed, errorFormat, errorParams);
		}

		protected Command RunRequest(Action<WorkerStatus, CancellationToken> action, 
			CancellationToken cancellationToken,
			Action<CompletionEventArgs> completed, string errorFormat, params object[] errorParams)
		{
			return RunRequest(action, cancellationToken, OperationPriority.Normal, completed,
				errorFormat, errorParams);
		}

		protected Command RunRequest(Action<WorkerStatus, CancellationToken> action, 
			CancellationToken cancellationToken,
			OperationPriority priority, Action<CompletionEventArgs> completed, string errorFormat, params object[] errorParams)
		{
			Command command = CreateRequestCommand(action, cancellationToken, errorFormat, errorParams);

			// Attached before the command is queued or aborted, so the callback is in place
			// whichever path runs.
			if(completed != null) command.Completed += (sender, e) => completed(e);

			// Read once here; if it is null, the online branch queues nothing and the command is
			// returned neither queued nor aborted.
			SynchronizationQueue queue = account.Queue;

			account.RunIfOnline(
				() =>
				{
					if (queue != null) queue.AddCommand(command, priority);
				},
				() =>
				{
					command.Abort();
				});

			return command;
		}
	}
}
