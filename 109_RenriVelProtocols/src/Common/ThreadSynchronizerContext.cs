namespace RenriVel.Storage.Application;

/// <summary>
/// Marks the storage changes made on the current thread while it is alive. With no argument it
/// tells the synchronizers to skip the changes (they come from the server or need no upload);
/// given only options, the changes still reach the synchronizers and the options apply. Options
/// left null are taken from the enclosing context. Contexts nest and must be disposed in reverse
/// order on the thread that created them.
/// </summary>
public sealed class ThreadSynchronizerContext : IDisposable
{
    [ThreadStatic]
    private static ThreadSynchronizerContext currentContext;

    private readonly ThreadSynchronizerContext previous;
    private bool disposed;

    public ThreadSynchronizerContext(bool? skipSynchronizer = null, bool? waitForComplete = null, bool? updateInEditOnly = null, bool? runInPlace = null)
    {
        previous = currentContext;
        SkipSynchronizer = skipSynchronizer ?? (waitForComplete == null && updateInEditOnly == null && runInPlace == null);
        WaitForComplete = waitForComplete ?? previous?.WaitForComplete ?? true;
        UpdateInEditOnly = updateInEditOnly ?? previous?.UpdateInEditOnly ?? false;
        RunUploadInPlace = runInPlace ?? previous?.RunUploadInPlace;
        currentContext = this;
    }

    /// <summary>
    /// The innermost context of the current thread, or null.
    /// </summary>
    public static ThreadSynchronizerContext CurrentContext => currentContext;

    /// <summary>
    /// True when the changes made on this thread must not be passed to the synchronizers.
    /// </summary>
    public bool SkipSynchronizer { get; }

    /// <summary>
    /// True when a change waits for its storage events to complete.
    /// </summary>
    public bool WaitForComplete { get; }

    /// <summary>
    /// True when only items that are being edited are updated.
    /// </summary>
    public bool UpdateInEditOnly { get; }

    /// <summary>
    /// Whether uploads, deletes and moves run in place on this thread instead of being queued;
    /// null leaves it to the request.
    /// </summary>
    public bool? RunUploadInPlace { get; }

    public void Dispose()
    {
        if (disposed)
        {
            return;
        }

        disposed = true;
        if (currentContext == this)
        {
            currentContext = previous;
        }
    }
}
