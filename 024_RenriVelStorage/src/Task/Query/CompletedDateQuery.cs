/*
 * Narrows task items by the "completed" date column, passing a single date, a min–max range, or a
 * range with an inclusive flag straight to DateQuery.
 */
using RenriVel.Storage.Query;

using System;

namespace RenriVel.Storage.Task.Query
{
    public class CompletedDateQuery : DateQuery
    {
        public CompletedDateQuery(DateTime dateTime) : base("completed", dateTime)
        {
        }

        public CompletedDateQuery(DateTime min, DateTime max)
            : base("completed", min, max)
        {
        }

        public CompletedDateQuery(DateTime min, DateTime max, bool inclusive)
            : base("completed", min, max, inclusive)
        {
        }
    }
}
