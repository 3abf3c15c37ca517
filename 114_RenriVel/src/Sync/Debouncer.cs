/*
 * Delays an action per key and restarts the wait whenever the same key is debounced again, so only
 * the last action queued within the delay runs. A concurrent dictionary maps each key to the
 * cancellation source of its pending delay. A later call cancels that source. After an action
 * runs, its key's entry is removed and disposed.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Sync
{
    public class Debouncer<TKey>
    {
        private readonly ConcurrentDictionary<TKey, CancellationTokenSource> tokens = new();

        public void Debounce(TKey uniqueKey, Action action, int seconds)
        {
            Debounce(uniqueKey, action, TimeSpan.FromSeconds(seconds));
        }

        /// <summary>
        /// Debounce action for some time.
        /// </summary>
        public void Debounce(TKey uniqueKey, Action action, TimeSpan delay)
        {
            var cancellationTokenSource = tokens.AddOrUpdate(uniqueKey,
                (_) => new CancellationTokenSource(),
                (_, existingToken) =>
                {
                    // Cancelling stops the earlier delay, so its action is skipped.
                    existingToken.Cancel();
                    return new CancellationTokenSource();
                });

            Task.Delay(delay, cancellationTokenSource.Token)
                .ContinueWith(task =>
                {
                    if (!task.IsCanceled)
                    {
                        action();

                        if (tokens.TryRemove(uniqueKey, out CancellationTokenSource token))
                        {
                            token.Dispose();
                        }
                    }
                }, cancellationTokenSource.Token);
        }
    }
}
