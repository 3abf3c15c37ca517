/*
 * Splits a sequence into consecutive batches that share one enumerator, so 5 items with size 2
 * give [1,2], [3,4], [5]. Each batch must be fully enumerated before the next one is requested, or
 * its remaining items start later batches.
 */
using System.Collections.Generic;

namespace RenriVel.Protocols.AirSync {
    internal static class LinqBatch
    {
            public static IEnumerable<IEnumerable<T>> Batch<T>(this IEnumerable<T> source, int batchSize) {
                    using (var enumerator = source.GetEnumerator())
                            while (enumerator.MoveNext())
                                    yield return YieldBatchElements(enumerator, batchSize - 1);
            }

            private static IEnumerable<T> YieldBatchElements<T>(IEnumerator<T> source, int batchSize) {
                    yield return source.Current;
                    for (int i = 0; i < batchSize && source.MoveNext(); i++)
                            yield return source.Current;
            }
    }
}
