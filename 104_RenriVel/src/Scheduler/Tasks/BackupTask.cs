using System;
using System.Threading;
using System.Windows.Forms;
using RenriVel.UI.Backup;

namespace RenriVel.Scheduler.Tasks
{
	/// <summary>
	/// Backs the database up now: runs the backup tool through the <see cref="BackupManager"/> in the
	/// background and waits for it; cancelling the task stops the tool.
	/// </summary>
	public class BackupTask : SchedulerTask
	{
		private readonly BackupManager backupManager;

		public BackupTask(DateTime startUtc, BackupManager backupManager)
			: base(startUtc)
		{
			this.backupManager = backupManager;
		}

		public override bool ExecuteBackground => true;

		public override bool ReportProgress => true;

		public override string Name => Resources.Scheduler_base.BackupTask;

		/// <summary>
		/// A stopped backup leaves the previous backups as they were, so the user is not asked.
		/// </summary>
		public override bool AskUserForCancellation(IWin32Window owner)
		{
			return true;
		}

		public override void DoWork(IWin32Window owner, CancellationToken token, IScheduler scheduler, ReportProgress progressReporter)
		{
			progressReporter?.Invoke(Resources.Scheduler_base.DatabaseBackupInProgress, 0);
			backupManager.ExecuteBackup(token);
			progressReporter?.Invoke(token.IsCancellationRequested ? Resources.Scheduler_base.Cancelled : Resources.Scheduler_base.Completed, 100);
		}
	}
}
