using System;
using System.Threading;

namespace RenriVel.Commands
{
	/// <summary>
	/// Lifecycle runs Created, InQueue, Running, then Completed or Aborted. Aborting marks an abort
	/// requested while the command was queued or running. Aborted and Completed are final, and
	/// Completed is raised at most once per registered handler.
	/// </summary>
	public abstract class Command : IDisposable
	{
		/// <summary>
		/// Holds a CommandState value as an int so Interlocked can swap it. Every transition goes
		/// through Interlocked except Enqueue and the unlocked reads in Wait and the Completed add
		/// accessor.
		/// </summary>
		private int state;

		private enum CommandState
		{
			Created = 0,
			InQueue = 1,
			Running = 2,
			Aborting = 3,
			Aborted = 4,
			Completed = 6
		}

		/// <summary>
		/// Constructs a new instance of the <see cref="Command"/>
		/// class.
		/// </summary>
		protected Command() : this(CancellationToken.None)
		{
		}

		/// <summary>
		/// Constructs a new instance of the <see cref="Command"/>
		/// class.
		/// </summary>
		/// <param name="cancellationToken"></param>
		protected Command(CancellationToken cancellationToken)
		{
			this.state = (int)CommandState.Created;

			this.completedLock = new object();

			this.cancellationTokenSource = new CancellationTokenSource();
			// Only a real external token is hooked up. When it is cancelled, Abort runs, and
			// Complete disposes the registration.
			if (cancellationToken != CancellationToken.None)
				this.cancellationTokenRegistration = cancellationToken.Register(Abort);
		}

		/// <summary>
		/// Finalizer.
		/// </summary>
		~Command()
		{
			this.Dispose(false);
		}

		/// <summary>
		/// Releases the resources used by the <see cref="Command"/>.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);

			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the resources used by the <see cref="Command"/>.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged
		/// resources; false to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
		}

		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <remarks>
		/// <para>Command execution should only be called on the Command's
		/// processing thread.</para>
		/// </remarks>
		public abstract void Execute(WorkerStatus status);

		/// <summary>
		/// Aborts the synchronization command.
		/// </summary>
		/// <remarks>
		/// <para>This method is called when the Command should be aborted.</para>
		/// </remarks>
		/// <param name="inProgress"></param>
		public virtual void AbortExecution(bool inProgress)
		{
			cancellationTokenSource.Cancel();
		}

		/// <summary>
		/// Aborts the synchronization command regardless of its
		/// state.
		/// </summary>
		public void Abort()
		{
			// Aborting is swapped in first, and then the previous state decides what follows. The
			// loop retries only when the command moved on between the two atomic steps.
			while (true)
			{
				var prevState =
					(CommandState) Interlocked.Exchange(ref this.state, (int) CommandState.Aborting);

				switch (prevState)
				{
					// Not started yet. The command goes straight to Aborted and its listeners are
					// told now, because Process will never run it.
					case CommandState.Created:
					case CommandState.InQueue:
					{
						// Try to change command to aborted state unless completed

						if (Interlocked.CompareExchange(ref this.state, (int) CommandState.Aborted,
						                                (int) CommandState.Aborting) != (int) CommandState.Aborting)
							continue;

						this.AbortExecution(false);
						this.Complete();
					}
						break;
					// A running command only gets its token cancelled. Process sees Aborting in
					// its finally block, stores Aborted and raises Completed.
					case CommandState.Running:
					case CommandState.Aborting:
						this.AbortExecution(true);
						break;
					// Already final. The exchange above overwrote that state with Aborting, so it
					// is put back. Complete is a no-op here unless handlers were added after the
					// last raise.
					case CommandState.Aborted:
					case CommandState.Completed:
						// return old state
						Interlocked.Exchange(ref this.state, (int) prevState);
						this.Complete();
						break;
				}

				break;
			}
		}

		/// <summary>
		/// Aborts the synchronization command and
		/// waits for the execution to complete.
		/// </summary>
		public void AbortAndWait()
		{
			this.Abort();
			this.Wait();
		}

		/// <summary>
		/// Waits for completion of the command.
		/// </summary>
		/// <param name="waitHandles">Array of <see cref="WaitHandle"/> objects
		/// to wait on in addition to command completion.</param>
		/// <returns>Return value - In case additional wait handles were
		/// specified, the return value is the index of the wait handle being
		/// signalled first in the <paramref name="waitHandles"/>, if the wait
		/// handles are the only objects signalled, or the length of the
		/// <paramref name="waitHandles"/> array if the command is completed.
		/// In case no additional wait handles were specified, the return value
		/// is zero.</returns>
		public int Wait(params WaitHandle[] waitHandles)
		{
			// unlocked read, state should be monotonic
			if (this.state == (int)CommandState.Completed ||
			    this.state == (int)CommandState.Aborted)
				return waitHandles.Length;

			// A listener is attached before waiting. Completion that happens after the unlocked
			// check still gets through, because the add accessor invokes the handler at once when
			// the state is already final.
			using (var completionEvent = new ManualResetEvent(false))
			{
				EventHandler<CompletionEventArgs> completedHandler =
					delegate { completionEvent.Set(); };

				Completed += completedHandler;
				try
				{
					if (waitHandles.Length > 0)
					{
						var combinedWaitHandles = new WaitHandle[waitHandles.Length + 1];
						Array.Copy(waitHandles, combinedWaitHandles, waitHandles.Length);
						combinedWaitHandles[waitHandles.Length] = completionEvent;

						// The completion event is last in the array, so the index equals
						// waitHandles.Length when completion wins.
						return WaitHandle.WaitAny(combinedWaitHandles);
					}
					else
					{
						completionEvent.WaitOne();
						return 0;
					}
				}
				finally
				{
					Completed -= completedHandler;
				}
			}
		}

		/// <summary>
		/// Whether operation is aborted.
		/// </summary>
		/// <returns>Whether the operation is aborted.</returns>
		protected bool IsAborted()
		{
			// CompareExchange with 0 for both arguments is used as an atomic read. It never
			// changes a value, because 0 is Created.
			var state =
				(CommandState) Interlocked.CompareExchange(ref this.state, 0, 0);
			return state == CommandState.Aborted ||
			       state == CommandState.Aborting;
		}

		/// <summary>
		/// Checks whether the command is completed.
		/// </summary>
		/// <returns>Whether the command completed.</returns>
		internal bool IsCompleted()
		{
			var state =
				(CommandState)Interlocked.CompareExchange(ref this.state, 0, 0);
			return state == CommandState.Aborted ||
				   state == CommandState.Completed;
		}

		/// <summary>
		/// Checks whether any completion handler is registered.
		/// </summary>
		/// <returns>Whether a completion handler is registered.</returns>
		internal bool HasCompleteEvent()
		{
			lock (this.completedLock)
				return this.completed != null;
		}

		#region Completion Event

		/// <summary>
		/// Event raised when command completes.
		/// </summary>
		private event EventHandler<CompletionEventArgs> completed;

		/// <summary>
		/// Lock object for accessing <see cref="completed"/>.
		/// </summary>
		private readonly object completedLock;

		/// <summary>
		/// Exception occurred while executing the command.
		/// </summary>
		private Exception exception;

		/// <summary>
		/// Event raised when command completes.
		/// </summary>
		public event EventHandler<CompletionEventArgs> Completed
		{
			add
			{
				CompletionEventArgs completionEventArgs = null;
				lock (this.completedLock)
				{
					// Checked under the lock so a late subscriber is never lost. When the command
					// is already final, the handler is called right away outside the lock and is
					// not stored.
					if (this.state == (int)CommandState.Aborted)
					{
						completionEventArgs = new CompletionEventArgs(CompletionStatus.Aborted);
					}
					else if (this.state == (int)CommandState.Completed)
					{
						if (this.exception != null)
							completionEventArgs = new CompletionEventArgs(this.exception);
						else
							completionEventArgs = new CompletionEventArgs(CompletionStatus.RanToCompletion);
					}
					else
					{
						this.completed += value;
					}
				}

				if (completionEventArgs != null)
					value(this, completionEventArgs);
			}
			remove
			{
				lock (this.completedLock)
					this.completed -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="Completed"/> event.
		/// </summary>
		private void Complete()
		{
			CompletionEventArgs completionArgs = null;
			EventHandler<CompletionEventArgs> handlers = null;

			lock (this.completedLock)
			{
				if (this.completed != null)
				{
					// Handlers are taken and the list cleared under the lock, so each handler is
					// raised once. They are invoked outside the lock so handlers can subscribe or
					// unsubscribe without deadlocking.
					handlers = this.completed;

					if (this.state == (int)CommandState.Completed)
					{
						if (this.exception != null)
							completionArgs = new CompletionEventArgs(this.exception);
						else
							completionArgs = new CompletionEventArgs(CompletionStatus.RanToCompletion);
					}
					else
					{
						completionArgs = new CompletionEventArgs(CompletionStatus.Aborted);
					}

					this.completed = null;
				}
			}

			if (handlers != null)
				handlers(this, completionArgs);

			if (cancellationTokenRegistration.HasValue)
				cancellationTokenRegistration.Value.Dispose();
		}
		#endregion

		/// <summary>
		/// Cancellation token source to allow aborting a command asynchronously.
		/// </summary>
		private readonly CancellationTokenSource cancellationTokenSource;

		/// <summary>
		/// Token to cancel operation.
		/// </summary>
		public CancellationToken CancellationToken
		{
			get { return cancellationTokenSource.Token; }
		}

		/// <summary>
		/// Cancellation token registration.
		/// </summary>
		private readonly CancellationTokenRegistration? cancellationTokenRegistration;

		/// <summary>
		/// Plain write. This is only expected before the command is visible to other threads.
		/// </summary>
		internal void Enqueue()
		{
			this.state = (int)CommandState.InQueue;
		}

		internal bool Process(WorkerStatus status)
		{
			// Runs only when still InQueue. A command already aborted, running or finished is
			// skipped, and true is returned so the queue keeps going.
			if (Interlocked.CompareExchange(ref this.state,
				(int)CommandState.Running, (int)CommandState.InQueue) == (int)CommandState.InQueue)
			{
				var newState = (int)CommandState.Completed;
				try
				{
					this.Execute(status);
					return true;
				}
				catch (CommandAbortedException)
				{
					// Abort requested from inside Execute. The final state becomes Aborted instead
					// of Completed.
					this.AbortExecution(true);
					newState = (int)CommandState.Aborted;
					return true;
				}
				catch (MailExceptions.OperationException e)
				{
					// Operation failures fault only this command. The queue keeps processing.
					this.exception = e;
					status.ReportException(e);
					this.AbortExecution(true);
					return true;
				}
				catch (MailExceptions.Exception e)
				{
					this.exception = e;
					status.ReportException(e);
					this.AbortExecution(true);

					// Any other mail exception returns false, which makes the queue abort every
					// remaining command.
					return false;
				}
				finally
				{
					// Running leads to the computed final state. If Abort got in first with
					// Aborting, the state is forced to Aborted instead.
					var prevState = Interlocked.CompareExchange(ref this.state,
					                                            newState, (int) CommandState.Running);
					if (prevState == (int)CommandState.Aborting)
						Interlocked.Exchange(ref this.state, (int)CommandState.Aborted);

					if (prevState == (int)CommandState.Running ||
						prevState == (int)CommandState.Aborting)
					{
						this.Complete();
					}
					// Leaves the progress bar full whatever the outcome.
					status.Progress = status.ProgressMaximum;
				}
			}
			return true;
		}
	}
}
