using System;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.UI;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.UI.Shell;
using RenriVel.Utils;

namespace RenriVel.Commands
{
	/// <summary>
	/// Describes status of a command to be reported to the user.
	/// </summary>
	public abstract class WorkerStatus
	{
		/// <summary>
		/// Answer returned when no UI is available or the stop event fires, so a worker never
		/// blocks on an unanswered dialog.
		/// </summary>
		private const int NoToAll = 2;

		/// <summary>
		/// One WorkerStatus per thread. It is set by the queue's worker thread through
		/// AssociateThread.
		/// </summary>
		[ThreadStatic]
		private static WorkerStatus threadInstance;

		private readonly IAccount account;
		private readonly WaitHandle stopEvent;

		private string caption = string.Empty;
		private string detail = string.Empty;

		private int progress;
		private int progressMaximum;

		/// <summary>
		/// Constructs a new instance of the <see cref="WorkerStatus"/> class.
		/// </summary>
		protected WorkerStatus(IAccount account, WaitHandle stopEvent)
		{
			this.account = account;
			this.stopEvent = stopEvent;
		}

		/// <summary>
		/// Associates worker process with thread.
		/// </summary>
		public void AssociateThread()
		{
			threadInstance = this;
		}

		/// <summary>
		/// Thread instance.
		/// </summary>
		public static WorkerStatus ThreadInstance
		{
			get
			{
				return threadInstance;
			}
		}

		/// <summary>
		/// Associated account.
		/// </summary>
		public IAccount Account
		{
			get
			{
				return account;
			}
		}

		/// <summary>
		/// Status caption.
		/// </summary>
		public string Caption
		{
			get { return caption; }
		}

		/// <summary>
		/// Status detail.
		/// </summary>
		public string Detail
		{
			get { return detail; }
			set
			{
				detail = value;
				OnDetailUpdated();
			}
		}

		/// <summary>
		/// Called when detail message is updated.
		/// </summary>
		protected virtual void OnDetailUpdated()
		{
		}

		/// <summary>
		/// Progress maximum.
		/// </summary>
		public int ProgressMaximum
		{
			get
			{
				return progressMaximum;
			}
			set
			{
				// Changing the range resets progress to -1, so the next Progress assignment always
				// differs from it and raises OnProgressChanged.
				progress = -1;
				progressMaximum = value;
				OnProgressMaximumChanged();
			}
		}

		/// <summary>
		/// Called when progress maximum is changed.
		/// </summary>
		protected virtual void OnProgressMaximumChanged()
		{
		}

		/// <summary>
		/// Progress.
		/// </summary>
		public int Progress
		{
			get
			{
				return progress;
			}
			set
			{
				// Notifies only on a real change, which avoids redundant UI updates.
				if (progress != value)
				{
					progress = value;
					OnProgressChanged();
				}
			}
		}

		/// <summary>
		/// Called when progress status is changed.
		/// </summary>
		protected virtual void OnProgressChanged()
		{
		}

		/// <summary>
		/// Report an exception to the user.
		/// </summary>
		/// <param name="e"></param>
		public virtual void ReportException(System.Exception e)
		{
			Program.Telemetry.AddTimedEntry(string.Format(
				"WorkerStatus.ReportException {0}[{1},{2},{3},{4}] {5}", e.GetType().Name,
				this.Account.GetType().Name, Telemetry.GetAccountHost(this.Account), AccountManager.Instance.Online,
				Net.NetworkAvailability.IsNetworkAvailable, e), false
			);
		}

		/// <summary>
		/// Asks the user a question.
		/// </summary>
		/// <param name="dialog">Task dialog to ask the user.</param>
		/// <returns>User answer.</returns>
		public virtual int Ask(TaskDialog dialog)
		{
			var mainInvokeControl = UIUtils.GetMainInvokeControl();
			int result = 0;
			if (mainInvokeControl == null)
				return NoToAll;
			
			// The dialog is shown on the UI thread while this worker blocks. The stop event lets
			// shutdown break the wait without an answer.
			var completedEvent = new ManualResetEvent(false);
			Marshaling.SafeBeginInvoke(mainInvokeControl, new MethodInvoker(delegate()
			                                              	{
			                                              		result = dialog.Show(mainInvokeControl);
			                                              		completedEvent.Set();
																      })
			);
			
			// Index 0 is the stop event. In that case result may still be unset, so NoToAll is
			// returned.
			if (WaitHandle.WaitAny(new WaitHandle[] { stopEvent, completedEvent }) == 0)
				return NoToAll;

			return result;
		}

		/// <summary>
		/// Requests the user to reacquire credentials.
		/// </summary>
		/// <param name="credentials">Credentials to obtain new password for.</param>
		/// <param name="action">Action that required the credentials.</param>
		/// <param name="serverMessage">Server message to display to the user as to obtaining credentials.</param>
		/// <returns>Whether credentials were reacquired.</returns>
		public virtual bool ReacquireCredentials(Credentials credentials, string action, string serverMessage)
		{
			// The delegate returns false when no main window exists, so credentials code can tell
			// that no prompt was shown.
			return credentials.ReacquireCredentials(delegate(MethodInvoker invokedMethod)
			                                        	{
			                                        		Control mainInvokeControl = UIUtils.GetMainInvokeControl();
			                                        		if (mainInvokeControl == null)
			                                        			return false;

			                                        		Marshaling.SafeBeginInvoke(mainInvokeControl, invokedMethod);
			                                        		return true;
			                                        	},
			                                        stopEvent, action, serverMessage);
		}


		/// <summary>
		/// Updates the synchronization status.
		/// </summary>
		/// <param name="caption"></param>
		/// <param name="detail"></param>
		public void UpdateStatus(string caption, string detail)
		{
			this.caption = caption;
			this.detail = detail;
			OnStatusUpdated();
		}

		/// <summary>
		/// Called when status is updated.
		/// </summary>
		protected virtual void OnStatusUpdated()
		{
		}
	}
}
