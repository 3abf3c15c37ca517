/*
 * Event data that carries the history request that has completed.
 */
using System;

namespace RenriVel.UI.History.Provider
{
	public class HistoryCompletedEventArgs<TItem> : EventArgs
	{
		private HistoryRequest<TItem> request;

		public HistoryCompletedEventArgs(HistoryRequest<TItem> request)
		{
			this.request = request;
		}

		public HistoryRequest<TItem> Request => request;
	}
}
