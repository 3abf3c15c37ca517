/*
 * Forwards status updates, custom log entries and reported exceptions to one handler, passing the
 * value given at construction along with each call.
 */
namespace RenriVel.Commands
{
	public class BoundWorkerStatus<T> : WorkerStatus
	{
		readonly IBoundWorkerStatusHandler<T> handler;

		public T BoundValue { get; }

		public BoundWorkerStatus( IBoundWorkerStatusHandler<T> handler, T boundValue )
		{
			this.handler = handler;
			this.BoundValue = boundValue;
		}

		protected override void OnStatusUpdated()
		{
			// The handler gets the progress type only as a flag, which is true just when the type
			// is Infinite.
			handler.OnStatusUpdated(BoundValue, Caption, Detail, Progress, ProgressMaximum, StatusType, ProgressType == WorkerProgressType.Infinite);
		}

		public override void AddCustomLogEntry( string caption, string detail )
		{
			handler.AddCustomLogEntry(BoundValue, caption, detail);
		}

		public override void ReportException( Exception e )
		{
			handler.ReportException(BoundValue, e);
		}
	}
}
