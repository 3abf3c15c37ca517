/*
 * Carries the result of a free/busy lookup. The array constructor marks the operation as run to
 * completion and exposes the array, while the copying constructor leaves FreebusyInfo null.
 */
using RenriVel.Commands;
using RenriVel.Schedule.Freebusy;

namespace RenriVel.Protocols.Common;

public class FreeBusyCompletionEventArgs : CompletionEventArgs
{
    private readonly IFreebusy[] freebusyInfo;

    public FreeBusyCompletionEventArgs(CompletionEventArgs completionEventArgs) : base(completionEventArgs)
    {
    }

    public FreeBusyCompletionEventArgs(IFreebusy[] freebusyInfo) : base(CompletionStatus.RanToCompletion)
    {
        this.freebusyInfo = freebusyInfo;
    }

    public IFreebusy[] FreebusyInfo
    {
        get => freebusyInfo;
    }
}
