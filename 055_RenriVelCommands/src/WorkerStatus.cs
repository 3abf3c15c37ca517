/*
 * Abstract holder of a worker's progress, caption and detail. Each setter stores its value and
 * goes through a virtual hook that ends in OnStatusUpdated, which subclasses override to publish
 * changes. A thread-static slot lets code on a worker thread find the status that thread
 * registered through AssociateThread. Logging and exception reporting are left to subclasses.
 */
using System;

namespace RenriVel.Commands
{
	public abstract class WorkerStatus
	{
		#region Embedded Types

		public enum WorkerStatusType
		{
			Unknown,
			Error,
			Sync,
			Send,
			Upload,
			Download,
			Move,
			Copy,
			Delete,
			Import,
			Export
		}

		public enum WorkerProgressType
		{
			Percent,
			Infinite
		}

		#endregion

		#region Fields/Properties

		public WorkerStatusType StatusType { get; private set; }

		public WorkerProgressType ProgressType { get; private set; }

		private int progress;
		private int progressMaximum;

		private string caption = "";

		public string Caption { get { return caption; } }

		private string detail = "";

		public string Detail
		{
			get { return detail; }
			set
			{
				detail = value;
				OnDetailUpdated();
			}
		}

		#endregion

		#region Constructor

		protected WorkerStatus()
		{
		}

		#endregion

		/// <summary>
		/// The status of the queue thread running the current command; set by that thread through
		/// AssociateThread.
		/// </summary>
		[ThreadStatic]
		private static WorkerStatus threadInstance;

		/// <summary>
		/// Returns null on any thread that has not called AssociateThread.
		/// </summary>
		public static WorkerStatus ThreadInstance => threadInstance;

		/// <summary>
		/// The slot is per thread, so this must run on the thread that later reads ThreadInstance;
		/// calling it elsewhere leaves that thread's value unchanged.
		/// </summary>
		public void AssociateThread()
		{
			threadInstance = this;
		}

		#region Methods

		/// <summary>
		/// An override that does not call base stops detail changes from reaching OnStatusUpdated.
		/// </summary>
		protected virtual void OnDetailUpdated()
		{
			OnStatusUpdated();
		}

		public int ProgressMaximum
		{
			get { return this.progressMaximum; }
			set
			{
				// Setting a maximum always switches the progress type to Percent, even if it was
				// Infinite before.
				ProgressType = WorkerProgressType.Percent;
				this.progressMaximum = value;
				OnProgressMaximumChanged();
			}
		}

		protected virtual void OnProgressMaximumChanged()
		{
			OnStatusUpdated();
		}

		public int Progress
		{
			get { return this.progress; }
			set
			{
				// Notifies only on a real change: setting Progress to 5 twice raises one update.
				// Detail and ProgressMaximum notify on every set.
				if (progress != value)
				{
					this.progress = value;
					OnProgressChanged();
				}
			}
		}

		protected virtual void OnProgressChanged()
		{
			OnStatusUpdated();
		}

		/// <summary>
		/// Writes the fields directly instead of using the setters, so only one OnStatusUpdated
		/// fires. OnProgressChanged, OnProgressMaximumChanged and OnDetailUpdated are not called,
		/// so overrides of those hooks never see this reset.
		/// </summary>
		public void InitStatus(int progress, int maxProgress, WorkerStatusType statusType, WorkerProgressType progressType, string caption, string detail)
		{
			this.progress = progress;
			this.progressMaximum = maxProgress;
			StatusType = statusType;
			ProgressType = progressType;
			this.caption = caption;
			this.detail = detail;
			OnStatusUpdated();
		}

		/// <summary>As above with an empty detail.</summary>
		public void InitStatus(int progress, int maxProgress, WorkerStatusType statusType, WorkerProgressType progressType, string caption)
			=> InitStatus(progress, maxProgress, statusType, progressType, caption, string.Empty);

		/// <summary>
		/// Leaves progress, maximum and type untouched and raises a single update; per-field hooks
		/// are skipped.
		/// </summary>
		public void UpdateStatus(string caption, string detail)
		{
			this.caption = caption;
			this.detail = detail;
			OnStatusUpdated();
		}

		protected virtual void OnStatusUpdated()
		{
		}

		public abstract void AddCustomLogEntry(string caption, string detail);
		public abstract void ReportException(Exception e);

		/// <summary>
		/// Asks the user a question on the UI thread while the worker waits, and returns the
		/// dialog's result; with no main window to ask on, the answer is "no to all" (2).
		/// </summary>
		public virtual int Ask(RenriVel.Common.UI.TaskDialog.TaskDialog dialog)
		{
			var mainInvokeControl = RenriVel.Common.UI.Marshalling.InvokeForm;
			if (mainInvokeControl == null)
				return 2;

			// The lambda runs through the invoke control, and its boxed result is cast back to
			// int.
			return (int)mainInvokeControl.Invoke(new Func<int>(() => dialog.Show(mainInvokeControl)));
		}

		#endregion
	}
}
