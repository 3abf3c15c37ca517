using System.Threading.Tasks;

namespace RenriVel.Utils.Threading;

/// <summary>
/// Completes a TaskCompletionSource with a failure or a cancellation that nobody may await: the
/// exception is marked observed, so a source whose task is dropped raises no
/// TaskScheduler.UnobservedTaskException.
/// </summary>
public static class TaskCompletionSourceExtensions
{
    public static bool TrySetHandledException<T>(this TaskCompletionSource<T> source, Exception exception)
    {
        if (!source.TrySetException(exception))
            return false;
        _ = source.Task.Exception;
        return true;
    }

    public static bool TrySetHandledCanceled<T>(this TaskCompletionSource<T> source)
    {
        if (!source.TrySetCanceled())
            return false;
        _ = source.Task.Exception;
        return true;
    }

    internal static bool TrySetHandledException(this TaskCompletionSource source, Exception exception)
    {
        if (!source.TrySetException(exception))
            return false;
        _ = source.Task.Exception;
        return true;
    }

    internal static bool TrySetHandledCanceled(this TaskCompletionSource source)
    {
        if (!source.TrySetCanceled())
            return false;
        _ = source.Task.Exception;
        return true;
    }
}
