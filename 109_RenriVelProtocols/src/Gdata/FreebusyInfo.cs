/*
 * Supplies free/busy data for a fixed set of attendees by running the calendar synchronizer's
 * callback-based query and blocking until it reports. Start and end are converted from local time
 * to UTC before the call, and any result other than RanToCompletion becomes an OperationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Schedule.Freebusy;
using RenriVel.Storage.Application;
using RenriVel.Protocols.Common;
using System.Threading;
using RenriVel.Commands;

namespace RenriVel.Protocols.Gdata
{
    internal class FreebusyInfo : IFreebusyInfo
    {
        readonly CalendarItemSynchronizer synchronizer;
        readonly Uri[] attendees;

        public FreebusyInfo(CalendarItemSynchronizer synchronizer, Uri[] attendees)
        {
            this.synchronizer = synchronizer;
            this.attendees = attendees;
        }

        public IEnumerable<IFreebusy> GetFreebusyInformation(DateTime startLocal, DateTime endLocal, string maskUid)
        {
            if (attendees == null)
                throw new OperationException("No data source to obtain freebusy information from");

            FreeBusyCompletionEventArgs completionEventArgs = null;
            ManualResetEvent completedEvent = new ManualResetEvent(false);
            // The callback stores its result before it sets the event. WaitOne has no timeout and
            // the token is None, so the calling thread blocks until the callback runs.
            synchronizer.GetFreeBusy(startLocal.ToUniversalTime(), endLocal.ToUniversalTime(), attendees, maskUid, CancellationToken.None, e =>
            {
                completionEventArgs = e;
                completedEvent.Set();
            });

            completedEvent.WaitOne();

            if(completionEventArgs.CompletionStatus != CompletionStatus.RanToCompletion) 
                throw new OperationException("Unable to get free/busy information");

            return completionEventArgs.FreebusyInfo;
        }

    }
}
