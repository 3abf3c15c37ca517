using System.Threading;

namespace RenriVel.Utils.Threading;

/// <summary>
/// Cancels a CancellationTokenSource that another thread may have disposed meanwhile: a source
/// already disposed counts as cancelled.
/// </summary>
public static class CancellationTokenSourceExtensions
{
    public static void CancelSafely(this CancellationTokenSource source)
    {
        try
        {
            source.Cancel();
        }
        catch (ObjectDisposedException)
        {
        }
    }

    public static void CancelSafelyAndDispose(this CancellationTokenSource source)
    {
        source.CancelSafely();
        source.Dispose();
    }
}
