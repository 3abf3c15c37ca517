/*
 * Builds a task query on the "endUtc" column whose cut-off value depends on whether the item's end
 * is floating, plus a branch for recurring occurrences.
 */
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule.Query;
using System;

namespace RenriVel.Storage.Task.Query
{
    public class DueBeforeQuery : BooleanQuery
    {
        public DateTime EndLocal { get; init; }

        private class EndUtcQuery : DateQuery
        {
            public EndUtcQuery(DateTime endValue)
                : base("endUtc", DateTime.MinValue, endValue)
            {
            }
        }

        /// <summary>
        /// The three MatchAll branches go to BooleanQuery with false. A floating end is compared
        /// with endLocal unchanged, and other ends with endLocal.ToUniversalTime(). Occurrences use
        /// DateTime.MaxValue as the upper bound. Each branch's range starts at DateTime.MinValue.
        /// </summary>
        public DueBeforeQuery(DateTime endLocal)
            : base(false, new QueryCondition[]
            {
                MatchAll(
                    new FloatingEndQuery(),
                    new EndUtcQuery(endLocal)),
                MatchAll(
                    new NotQuery(new FloatingEndQuery()),
                    new EndUtcQuery(endLocal.ToUniversalTime())),
                MatchAll(
                    new RecurringItemTypeQuery(RecurringItemType.Occurrence),
                    new EndUtcQuery(DateTime.MaxValue))
            })
        {
            EndLocal = endLocal;
        }
    }
}
