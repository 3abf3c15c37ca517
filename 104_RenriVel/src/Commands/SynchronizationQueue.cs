using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using RenriVel.UI;

using RenriVel.Accounts;
using RenriVel.Utils;

namespace RenriVel.Commands
{
	#region SynchronizationQueue
	/// <summary>
	/// Represents a command queue to account synchronization.
	/// </summary>
	public sealed class SynchronizationQueue : IDisposable
	{
		/// <summary>
		/// Synchronization thread.
		/// </summary>
		private readonly Thread workerThread;

		/// <summary>
		/// Event to signal the thread to exit.
		/// </summary>
		private volatile ManualResetEvent stopEvent;

		/// <summary>
		/// Event the signals the thread to wake up.
		/// </summary>
		private volatile AutoResetEvent wakeupEvent;

		/// <summary>
		/// Command list.
		/// </summary>
		private volatile List<Command> commands;

		/// <summary>
		/// Worker status.
		/// </summary>
		private readonly WorkerStatus workerStatus;

		/// <summary>
		/// Currently running command.
		/// </summary>
		private volatile Command currentCommand;

		/// <summary>
		/// Whether queue is diposed.
		/// </summary>
		private bool isDisposed;

		/// <summary>
		/// Event that occurs when worker thread has no jobs to process.
		/// </summary>
		public event Func<WaitHandle[], int> Idle;

		/// <summary>
		/// A queue instance relative to the executing thread.
		/// </summary>
		[ThreadStatic]
		private static SynchronizationQueue threadInstance;

		/// <summary>
		/// Constructs a new instance of the <see cref="SynchronizationQueue"/> class.
		/// </summary>
		/// <param name="account">The account to synchronize.</param>
		/// <param name="name">Queue thread name.</param>
		/// <param name="workerStopEvent">External worker stop event.</param>
		public SynchronizationQueue(IAccount account, string name, ManualResetEvent workerStopEvent)
		{
			// Worker thread with a 128 KB stack.
			this.workerThread = new Thread(ThreadWorker, 128*1024); 

			if (account != null)
				this.workerThread.Name = string.Format("[{0}] {1} Synchronization Queue", account.Configuration.AccountName, name);
			else
				this.workerThread.Name = string.Format("{0} Synchronization Queue", name);

			this.wakeupEvent = new AutoResetEvent(false);
			this.stopEvent = new ManualResetEvent(false);
			this.commands = new List<Command>();

			this.workerStatus = new GuiWorkerStatus(account);

			this.isDisposed = false;

			CultureChanger.Instance.AddThread(workerThread);

			this.workerThread.Start();
		}

		/// <summary>
		/// Constructs a new instance of the <see cref="SynchronizationQueue"/> class.
		/// </summary>
		/// <param name="account">The account to synchronize.</param>
		/// <param name="name">Queue thread name.</param>
		public SynchronizationQueue(IAccount account, string name) : this(account, name, null)
		{
		}

		/// <summary>
		/// Finalizer.
		/// </summary>
		~SynchronizationQueue()
		{
			this.Dispose(false);
		}

		/// <summary>
		/// Releases the resources used by the client.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);

			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			// Under the command lock, so AddCommand after this point sees isDisposed. Queued
			// commands are aborted, which notifies their listeners, before the worker is joined.
			lock (this.commands)
			{
				this.isDisposed = true;

				var command = this.currentCommand;
				if (command != null)
				{
					command.Abort();
				}

				// Ask thread to stop
				this.stopEvent.Set();
				
				while (this.commands.Count > 0)
				{
					var c = this.commands[0];
					this.commands.RemoveAt(0);
					c.Abort();
				}
			}

			// Wait for worker thread to exit
			this.workerThread.Join();
			this.wakeupEvent.Close();
			this.stopEvent.Close();
		}

		/// <summary>
		/// Interrupt running command.
		/// </summary>
		private void InterruptCommand()
		{
			var command = currentCommand;
			// Only interruptible commands that nobody is already waiting on are interrupted. Once
			// aborted, their continuation is requeued as Background so it runs after the
			// prioritized work.
			if (command is IInterruptibleCommand && !command.HasCompleteEvent())
			{
				command.Abort();
				command.Completed +=
					(@sender, e) =>
						{
							var continuation =
								((IInterruptibleCommand) command).GetContinuation();
							if (continuation != null)
								AddCommand(continuation, OperationPriority.Background);
						};
			}
		}

		/// <summary>
		/// Adds a command to the end of the queue.
		/// </summary>
		/// <param name="command">The command to be queued.</param>
		public void AddCommand(Command command)
		{
			AddCommand(command, OperationPriority.Normal);
		}

		/// <summary>
		/// Adds a command to the queue.
		/// </summary>
		/// <param name="command">The command to be queued.</param>
		/// <param name="priority">Whether command should be prioritized.</param>
		public void AddCommand(Command command, OperationPriority priority)
		{
			// Called from the worker thread itself, which cannot wait on its own queue. The
			// command runs inline, as a nested call, unless the Background priority defers it.
			if (Equals(threadInstance, this) && priority != OperationPriority.Background)
			{
				command.TryEnqueue();
				// The current command has already finished, for example inside its Completed
				// handler. The new command runs without nesting.
				if (currentCommand != null && currentCommand.IsCompleted())
				{
					command.Process(this.workerStatus);
				}
				else
				{
					int progressMaximum = workerStatus.ProgressMaximum;
					int progress = this.workerStatus.Progress;
					string caption = this.workerStatus.Caption;
					string detail = this.workerStatus.Detail;

					if (currentCommand != null)
					{
						// Cancelling the outer command also aborts the nested one. The
						// registration is disposed afterwards so it does not outlive the call.
						var reg = currentCommand.CancellationToken.Register(command.Abort);
						try
						{
							command.Process(this.workerStatus);
						}
						finally
						{
							reg.Dispose();
						}
					}
					else
					{
						command.Process(this.workerStatus);
					}

					// Restores the outer command's caption, detail and progress that the nested
					// command overwrote.
					workerStatus.UpdateStatus(caption, detail);
					workerStatus.ProgressMaximum = progressMaximum;
					workerStatus.Progress = progress;
				}
			}
			else
			{
				command.TryEnqueue();
				lock (commands)
				{
					// After disposal the command is aborted at once so waiters return. It is still
					// added to the list, but the worker has stopped.
					if (isDisposed)
						command.Abort();

					if (priority == OperationPriority.Foreground)
					{
						commands.Insert(0, command);
						this.InterruptCommand();
					}
					else
						commands.Add(command);
				}
				wakeupEvent.Set();//Wakeup worker thread to process commands
			}
		}

		/// <summary>
		/// Reprioritize command.
		/// </summary>
		/// <param name="command">Command to reprioritze.</param>
		/// <param name="priority">Command priority.</param>
		public void PrioritizeCommand(Command command, OperationPriority priority)
		{
			lock (commands)
			{
				// Only commands still waiting in the queue can be moved. A running or unknown
				// command is ignored.
				if (commands.Remove(command))
				{
					if (priority == OperationPriority.Foreground)
					{
						commands.Insert(0, command);
						InterruptCommand();
					}
					else
					{
						commands.Add(command);
					}
				}
			}
		}

		/// <summary>
		/// Worker status.
		/// </summary>
		public WorkerStatus Status
		{
			get
			{
				return this.workerStatus;
			}
		}

		/// <summary>
		/// A queue instance relative to the executing thread.
		/// </summary>
		public static SynchronizationQueue Current
		{
			get
			{
				return threadInstance;
			}
		}

		/// <summary>
		/// Calls Idle to wait for jobs.
		/// </summary>
		/// <param name="waitHandles">Wait handles to wait on.</param>
		/// <returns>Signalled wait handle index.</returns>
		private int IdleWait(WaitHandle[] waitHandles)
		{
			var idle = Idle;
			if (idle != null)
				return idle(waitHandles);
			return WaitHandle.WaitAny(waitHandles);
		}

		/// <summary>
		/// Entrypoint for worker thread.
		/// </summary>
		private void ThreadWorker(object threadData)
		{
			workerStatus.AssociateThread();
			var waitHandles = new WaitHandle[] {wakeupEvent, stopEvent};

			threadInstance = this;
			// Index 0 is the wakeup event. The stop event, or any other index returned by an Idle
			// handler, ends the thread.
			while (IdleWait(waitHandles) == 0)
			{
				Monitor.Enter(this.commands);

				// Stop may be set together with a wakeup. In that case queued commands are not
				// run.
				if (!stopEvent.WaitOne(0, false))
				{
					while(commands.Count > 0)
					{
						currentCommand = commands[0];
						commands.RemoveAt(0);
						// The lock is released while a command runs, so other threads can enqueue
						// or reprioritize and see currentCommand.
						Monitor.Exit(this.commands);

						// Process command
						// Let command change worker status
						if (currentCommand.Process(this.workerStatus) != null)
						{
							//Abort all commands

							lock (commands)
							{
								while (commands.Count > 0)
								{
									var c = commands[0];
									commands.RemoveAt(0);
									c.Abort();
								}
							}
						}
						Monitor.Enter(this.commands);

						currentCommand = null;
					}
				}

				Monitor.Exit(this.commands);
			}
		}
	}
	#endregion

	/// <summary>
	/// Test status. Exceptions are recorded, questions are answered with 0, and credential requests
	/// are refused but flagged.
	/// </summary>
	class TestWorkerStatus : WorkerStatus
	{
		private bool credentialsRequired;

		private readonly List<Exception> exceptions;

		public TestWorkerStatus(IAccountConfiguration configuration)
		{
			this.exceptions = new List<Exception>();
		}

		public bool CredentialsRequired
		{
			get { return credentialsRequired; }
			set { credentialsRequired = value; }
		}

		public IList<Exception> Exceptions
		{
			get { return exceptions.AsReadOnly();  }
		}

		public override void ReportException(Exception e)
		{
			this.exceptions.Add(e);
		}

		/// <summary>
		/// The test status keeps only exceptions and credential requests; log entries are not kept.
		/// </summary>
		public override void AddCustomLogEntry(string caption, string detail)
		{
		}

		public int Ask(Common.UI.TaskDialog.TaskDialog dialog)
		{
			return 0;
		}

		public bool ReacquireCredentials(Credentials credentials, string action, string serverMessage)
		{
			this.credentialsRequired = true;
			return false;
		}

	}
}
