/*
 * Opens or creates a named manual-reset event. IsFirst is true only when this call created it, and
 * the name stays claimed until Dispose.
 */
using System.Threading;

namespace RenriVel.Indexer.Server;

/// <summary>
/// Limit single instance application.
/// </summary>
public class SingleInstanceGuard : IDisposable
{
    private readonly EventWaitHandle handle;

    public bool IsFirst { get; }

    public SingleInstanceGuard(string multiInstanceGuardName)
    {
        handle = new EventWaitHandle(false, EventResetMode.ManualReset, multiInstanceGuardName, out bool createdNew);
        IsFirst = createdNew;
    }

    public void Dispose() =>
        handle.Dispose();
}
