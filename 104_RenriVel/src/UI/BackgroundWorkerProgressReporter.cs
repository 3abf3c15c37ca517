using System;
using System.ComponentModel;

namespace RenriVel.UI
{
	/// <summary>
	/// Reports the progress and the end of a <see cref="BackgroundWorker"/> as an
	/// <see cref="IProgressReporter"/>: the worker's events are passed on, and reports go to the
	/// worker.
	/// </summary>
	public sealed class BackgroundWorkerProgressReporter : IProgressReporter
	{
		private readonly BackgroundWorker worker;

		public BackgroundWorkerProgressReporter(BackgroundWorker worker)
		{
			this.worker = worker;
			worker.ProgressChanged += (sender, e) => ProgressChanged?.Invoke(this, e);
			worker.RunWorkerCompleted += (sender, e) => Completed?.Invoke(this, e);
		}

		public event ProgressChangedEventHandler ProgressChanged;

		public event RunWorkerCompletedEventHandler Completed;

		public void ReportProgress(int percentage) => worker.ReportProgress(percentage);

		public void ReportProgress(int percentage, object userState) => worker.ReportProgress(percentage, userState);

		public void ReportCompleted() => ReportCompleted(null, null, false);

		public void ReportCompleted(object result, Exception error, bool cancelled)
		{
			Completed?.Invoke(this, new RunWorkerCompletedEventArgs(result, error, cancelled));
		}
	}
}
