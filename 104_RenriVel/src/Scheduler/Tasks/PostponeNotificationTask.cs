using System;

namespace RenriVel.Scheduler.Tasks
{
	/// <summary>
	/// Base class for scheduler task that show notification.
	/// </summary>
	public abstract class PostponeNotificationTask : SchedulerTask
	{
		#region Ctor

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="start">The notification time.</param>
		public PostponeNotificationTask(DateTime start)
			: base(start)
		{ 
		}

		#endregion

		#region SchedulerTask Members

		/// <summary>
		/// A value indicating if the task execution should be executed on background.
		/// </summary>
		public override bool ExecuteBackground
		{
			// Notification tasks always run in the background, so the scheduler never waits on
			// them.
			get { return true; }
		}

		/// <summary>
		/// A value indicating if the task being executed can report progress.
		/// </summary>
		public override bool ReportProgress
		{
			// No progress is reported, since showing a notification has no measurable steps.
			get { return false; }
		}

		/// <summary>
		/// A pending notification loses nothing when it is dropped, so the user is not asked.
		/// </summary>
		public override bool AskUserForCancellation(System.Windows.Forms.IWin32Window owner)
		{
			return true;
		}

		#endregion
	}
}
