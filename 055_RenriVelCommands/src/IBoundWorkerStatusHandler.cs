/*
 * Receives status updates, log entries and exceptions, each together with a bound value of type T;
 * the status arguments mirror WorkerStatus fields.
 */
using System;

namespace RenriVel.Commands
{
	public interface IBoundWorkerStatusHandler<T>
	{
		void OnStatusUpdated(T boundValue, string caption, string detail, int progress, int progressMax, WorkerStatus.WorkerStatusType statusType, bool indeterminate);
		void AddCustomLogEntry(T boundValue, string caption, string detail);
		void ReportException(T boundValue, Exception e);
	}
}
