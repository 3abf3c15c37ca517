/*
 * Turns the callback-based Synchronize, PrefetchItems and Add operations of an item synchronizer
 * into awaitable tasks. Each method creates a TaskCompletionSource and starts the operation with a
 * callback that maps its completion status onto that task, then awaits or returns the task. The
 * two async methods also complete the task as canceled when their token fires, whichever comes
 * first.
 */
using System.Collections.Generic;
using System.Threading;

using RenriVel.Storage.Application;

namespace RenriVel.Storage.Synchronization;
using Task = System.Threading.Tasks.Task;

/// <summary>
/// Helpers for waiting on cancellable synchronizer callbacks.
/// </summary>
public static class ItemSynchronizerExtensions
{
    public static async Task SynchronizeAsync<T>(
        this IItemSynchronizer<T> synchronizer,
        Folder folder,
        SynchronizationPriority priority,
        CancellationToken cancellationToken = default)
    {
        // RunContinuationsAsynchronously stops the awaiting code from running inline on the thread
        // that invokes the completion callback or cancels the token.
        TaskCompletionSource tcs = new(
            TaskCreationOptions.RunContinuationsAsynchronously);

        // Cancellation only completes the task as canceled, because the token is not handed to
        // Synchronize; the registration is disposed when the method returns.
        using var registration = cancellationToken.Register(() =>
            tcs.TrySetCanceled());

        synchronizer.Synchronize(folder, priority, e =>
        {
            // The Try methods let the first of callback or cancellation win and ignore later ones;
            // a status other than these three leaves the task untouched.
            switch (e.CompletionStatus)
            {
                case RenriVel.Commands.CompletionStatus.RanToCompletion:
                    tcs.TrySetResult();
                    break;
                case RenriVel.Commands.CompletionStatus.Aborted:
                    tcs.TrySetCanceled();
                    break;
                case RenriVel.Commands.CompletionStatus.Faulted:
                    // A fault that carries no exception object still faults the task, with a
                    // generic exception.
                    tcs.TrySetException(e.Exception ?? new Exception("Exception was null"));
                    break;
            }
        });

        await tcs.Task.ConfigureAwait(false);
    }

    public static async Task PrefetchItemsAsync<T>(
        this IItemSynchronizer<T> synchronizer,
        Folder folder,
        IEnumerable<T> items,
        PrefetchType prefetchType,
        SynchronizationPriority priority,
        CancellationToken cancellationToken = default)
    {
        TaskCompletionSource tcs = new(
            TaskCreationOptions.RunContinuationsAsynchronously);

        using var registration = cancellationToken.Register(() =>
            tcs.TrySetCanceled());

        // Here the token is passed to PrefetchItems as well as registered on the task.
        synchronizer.PrefetchItems(
            folder,
            items,
            prefetchType,
            priority,
            cancellationToken,
            e =>
            {
                switch (e.CompletionStatus)
                {
                    case RenriVel.Commands.CompletionStatus.RanToCompletion:
                        tcs.TrySetResult();
                        break;
                    case RenriVel.Commands.CompletionStatus.Aborted:
                        tcs.TrySetCanceled();
                        break;
                    case RenriVel.Commands.CompletionStatus.Faulted:
                        tcs.TrySetException(e.Exception ?? new Exception("Exception was null"));
                        break;
                }
            });

        await tcs.Task.ConfigureAwait(false);
    }

    public static Task AddAsync<T>(
        this IItemSynchronizer<T> synchronizer,
        Folder folder,
        IEnumerable<T> items,
        CancellationToken cancellationToken)
    {
        TaskCompletionSource tcs = new(
            TaskCreationOptions.RunContinuationsAsynchronously);

        // No registration is made here; the token reaches only Add, so the returned task completes
        // only when the callback runs.
        synchronizer.Add(
            folder,
            items,
            e =>
            {
                // An exception faults the task whatever the status; otherwise Aborted cancels it
                // and every other status completes it.
                if (e.Exception is { } exception)
                {
                    tcs.TrySetException(exception);
                    return;
                }

                if (e.CompletionStatus == RenriVel.Commands.CompletionStatus.Aborted)
                {
                    tcs.TrySetCanceled();
                    return;
                }

                tcs.TrySetResult();
            },
            cancellationToken);

        return tcs.Task;
    }
}
