/*
 * Looks up free/busy data for a fixed list of attendees through CalendarItemSynchronizer. The
 * synchronizer's asynchronous callback is turned into a blocking call. Local start and end times
 * are converted to UTC before the request. The calling thread then waits on a ManualResetEvent
 * until the callback has stored its result.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Schedule.Freebusy;
using MailExceptions;
using Google.GData.Client;

namespace RenriVel.Protocols.Gdata {
	class FreebusyInfo: IFreebusyInfo {
		readonly CalendarItemSynchronizer synchronizer;
		readonly Uri[] attendees;

		public FreebusyInfo(CalendarItemSynchronizer synchronizer, Uri[] attendees) {
			this.synchronizer = synchronizer;
			this.attendees = attendees;
		}

    #region IFreebusyInfo Members
    /// <summary>
    /// Gets a free/busy information between given start and end.
    /// </summary>
    /// <param name="startLocal">Start time (DateTime.Kind must be Local).</param>
    /// <param name="endLocal">End time (DateTime.Kind must be Local).</param>
    /// <returns>List of free/busy information.</returns>
    public IEnumerable<IFreebusy> GetFreebusyInformation(DateTime startLocal, DateTime endLocal, string maskUid) {
			// A null attendee array means there is nowhere to ask, so the call fails before any
			// request is made.
			if(attendees == null)
				throw new OperationException("No data source to obtain freebusy information from");

			FreeBusyCompletionEventArgs completionEventArgs = null;
			var completedEvent = new ManualResetEvent(false);
			synchronizer.GetFreeBusy(startLocal.ToUniversalTime(), endLocal.ToUniversalTime(), attendees, maskUid, CancellationToken.None, 
				e => { completionEventArgs = e; completedEvent.Set(); });
			// There is no timeout and the token is None, so this blocks until the callback fires.
			completedEvent.WaitOne();

			if(completionEventArgs.CompletionStatus != CompletionStatus.RanToCompletion)
				throw new OperationException("Unable to get free/busy information");
			return completionEventArgs.FreebusyInfo;
		}
    #endregion
	}
}
