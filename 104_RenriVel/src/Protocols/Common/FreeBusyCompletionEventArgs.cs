/*
 * Wraps the outcome of a free/busy lookup: either a successful run that carries the fetched
 * entries, or another completion's status copied over with no entries.
 */
using RenriVel.Commands;
using RenriVel.Schedule.Freebusy;

namespace RenriVel.Protocols.Common
{
    public class FreeBusyCompletionEventArgs : CompletionEventArgs
    {
        private readonly IFreebusy[] freebusyInfo;

        /// <summary>
        /// Through this path freebusyInfo is never set, so FreebusyInfo returns null.
        /// </summary>
        public FreeBusyCompletionEventArgs(CompletionEventArgs completionEventArgs)
            : base(completionEventArgs)
        {
        }

        public FreeBusyCompletionEventArgs(IFreebusy[] freebusyInfo)
            : base(CompletionStatus.RanToCompletion)
        {
            this.freebusyInfo = freebusyInfo;
        }

        public IFreebusy[] FreebusyInfo { get { return freebusyInfo; } }
    }
}
