using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace RenriVel.Sync;

public static class EmSyncThreadOwnership
{
    /// <summary>
    /// Traces every case where a method meant to run on the account synchronization
    /// queue is entered directly from a foreign thread, and breaks into an attached
    /// debugger. Returns <see langword="true"/> when there is no account or the caller
    /// owns the queue. The direct call is intentionally allowed afterwards; the caller
    /// decides what to do with the result.
    /// </summary>
    public static bool AssertQueueThread(
        IEmSyncAccount? account,
        [CallerMemberName] string caller = "")
    {
        // A null account counts as owning the queue, so callers without an account always pass.
        if (account == null || account.IsQueueThread)
        {
            return true;
        }

        System.Diagnostics.Trace.TraceWarning(
            $"eM Sync: {caller} was entered on thread '{Thread.CurrentThread.Name ?? "<unnamed>"}' " +
            $"({Environment.CurrentManagedThreadId}) which does not own the account synchronization state. " +
            $"The work has to be posted to the account synchronization queue instead.");
        // The break happens only with a debugger attached. Otherwise the warning trace is the only
        // effect.
        if (System.Diagnostics.Debugger.IsAttached)
        {
            System.Diagnostics.Debugger.Break();
        }
        // False only reports the violation. Nothing here stops the caller from continuing on the
        // current thread.
        return false;
    }
}
