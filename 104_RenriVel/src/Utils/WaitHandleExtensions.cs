/*
 * Waits until the handle is signalled, throwing OperationCanceledException if the cancellation
 * token fires first.
 */
namespace RenriVel.Utils;

internal static class WaitHandleExtensions
{
    public static void WaitOne(this WaitHandle waitHandle, CancellationToken cancellationToken)
    {
        if (WaitHandle.WaitAny([waitHandle, cancellationToken.WaitHandle]) != 0)
        {
            throw new OperationCanceledException(cancellationToken);
        }
    }
}
