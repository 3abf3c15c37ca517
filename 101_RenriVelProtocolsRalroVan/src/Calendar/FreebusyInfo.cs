/*
 * Turns a callback-based free/busy request on the calendar item synchronizer into a blocking call.
 * The query times are converted to UTC and passed to the synchronizer with the attendee list and
 * mask UID. A callback stores the completion arguments and sets a wait handle, and the method
 * waits on that handle before checking the outcome. The synchronizer and attendees are set once in
 * the constructor and used by every query.
 */
using RenriVel.Protocols.Common;
using RenriVel.Schedule.Freebusy;
using RenriVel.Storage.Application;
using System;
using System.Collections.Generic;
using System.Threading;

namespace RenriVel.Protocols.RalroVan.Calendar
{
    internal class FreebusyInfo: IFreebusyInfo
    {
        private readonly RalroVanCalendarItemSynchronizer synchronizer;
        private readonly Uri[] attendees;

        public FreebusyInfo(RalroVanCalendarItemSynchronizer synchronizer, Uri[] attendees)
        {
            this.synchronizer = synchronizer;
            this.attendees = attendees;
        }

        public IEnumerable<IFreebusy> GetFreebusyInformation(DateTime startLocal, DateTime endLocal, string maskUid)
        {
            if (attendees is null)
                throw new OperationException("No data source to obtain freebusy information from");

            var completedEvent = new ManualResetEvent(false);
            FreeBusyCompletionEventArgs? completionEventArgs = null;

            synchronizer.GetFreeBusy(
                startLocal.ToUniversalTime(),
                endLocal.ToUniversalTime(),
                attendees,
                maskUid,
                e =>
                {
                    completionEventArgs = e;
                    completedEvent.Set();
                },
                CancellationToken.None);

            // The wait has no timeout and the request is given CancellationToken.None, so this
            // returns only after the callback has run and set the event.
            completedEvent.WaitOne();

            if (completionEventArgs is null || completionEventArgs.CompletionStatus != Commands.CompletionStatus.RanToCompletion)
                throw new OperationException("Unable to get free/busy information");

            // A successful run that reports null results gives back an empty sequence instead of
            // null.
            return completionEventArgs.FreebusyInfo ?? Array.Empty<IFreebusy>();
        }

    }
}
