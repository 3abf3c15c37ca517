/*
 * Runs an async action over every item while capping how many actions run at once, using a
 * semaphore created for each call. All item tasks start together, and each one waits for a free
 * slot before it calls the action.
 */
namespace RenriVel.Push.Extensions;

public static class ParallelProcessingExtensions
{
    public static async Task<IEnumerable<TResponse>> ProcessItemsWithDegreeOfParallelismAsync<TItem, TResponse>(this IEnumerable<TItem> items, int maxExecutionThreadsLimit, CancellationToken cancellationToken, Func<TItem, CancellationToken, Task<TResponse>> action)
    {
        // The limit must not be negative, and with 0 no slot ever frees, so every item waits until
        // cancellation. For example, 10 items with a limit of 3 keep at most 3 actions running,
        // and the fourth starts when one of them releases its slot.
        using var semaphore = new SemaphoreSlim(maxExecutionThreadsLimit);

        return await Task.WhenAll(items.Select(async item =>
            {
                await semaphore.WaitAsync(cancellationToken);
                try
                {
                    return await action(item, cancellationToken);
                }
                finally
                {
                    // Releasing in finally means a failing action still frees its slot for the
                    // remaining items.
                    semaphore.Release();
                }
            }))
            .ContinueWith(task =>
                {
                    // Awaiting this continuation rethrows the AggregateException from WhenAll, so
                    // callers see every item failure together rather than only the first.
                    if (task.Exception is not null)
                    {
                        throw task.Exception;
                    }

                    return task.Result.ToList();
                },
                TaskContinuationOptions.ExecuteSynchronously);
    }

    public static async Task ProcessItemsWithDegreeOfParallelismAsync<TItem>(this IEnumerable<TItem> items, int maxExecutionThreadsLimit, CancellationToken cancellationToken, Func<TItem, CancellationToken, Task> action)
    {
        using var semaphore = new SemaphoreSlim(maxExecutionThreadsLimit);

        await Task.WhenAll(items.Select(async item =>
            {
                await semaphore.WaitAsync(cancellationToken);
                try
                {
                    await action(item, cancellationToken);
                }
                finally
                {
                    semaphore.Release();
                }
            }))
            .ContinueWith(task =>
                {
                    if (task.Exception is not null)
                    {
                        throw task.Exception;
                    }
                },
                TaskContinuationOptions.ExecuteSynchronously);
    }
}
