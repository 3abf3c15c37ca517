using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace RenriVel.Protocols.AirSync
{
    /// <summary>
    /// LINQ batch used to break a source enumrable into chuncks.
    /// </summary>
    internal static class LinqBatch
    {
        /// <summary>
        /// Divide a collection into chuncks.
        /// </summary>
        /// <typeparam name="T">The type of items in the collection.</typeparam>
        /// <param name="source">The source collection.</param>
        /// <param name="batchSize">The maximum size of a single chunk.</param>
        /// <returns>A collection of chuncks.</returns>
        public static IEnumerable<IEnumerable<T>> Batch<T>(this IEnumerable<T> source, int batchSize)
        {
            // The batches share one enumerator, so each batch must be fully enumerated before the
            // next is requested. Otherwise the next MoveNext starts the following batch partway
            // through, and batch sizes drift.
            using (var enumerator = source.GetEnumerator())
                while (enumerator.MoveNext())
                    yield return YieldBatchElements(enumerator, batchSize - 1);
        }

        /// <summary>
        /// Yields the specified number of items from the enumerator.
        /// </summary>
        /// <typeparam name="T">The type of items to yield.</typeparam>
        /// <param name="source">The enumerator.</param>
        /// <param name="batchSize">The maximum number of items to enumerate.</param>
        /// <returns>A collection of enumerated items.</returns>
        private static IEnumerable<T> YieldBatchElements<T>(IEnumerator<T> source, int batchSize)
        {
            // The first item was consumed by the caller's MoveNext, so it is yielded without
            // advancing.
            yield return source.Current;
            // The count check comes before MoveNext so the enumerator is not advanced past the
            // last item of this batch.
            for (int i = 0; i < batchSize && source.MoveNext(); i++)
                yield return source.Current;
        }
    }
}
