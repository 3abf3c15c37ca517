using System;
using System.Collections.Generic;

using RenriVel.Storage.Query;

namespace RenriVel.Storage.Schedule.Query
{
    /// <summary>
    /// 	Search for items whose time spans overlap the interval represented by specified DateTimes
    /// </summary>
    /// <param name="intervalStartLocal">
    /// 	Specify DateTime.MinValue to ignore the start date and include all items with a start
    /// 	date earlier than the supplied end time.
    /// </param>
    /// <param name="intervalEndLocal">
    /// 	Specify DateTime.MinValue to ignore the end date and include all items that end after the
    /// 	supplied start time.
    /// </param>
    public class TimeRangeQuery : BooleanQuery
    {
        /// <summary>
        /// All built conditions must match; with both bounds MinValue the query matches every item.
        /// </summary>
        public TimeRangeQuery(DateTime intervalStartLocal, DateTime intervalEndLocal) :
            base(
                true,
                BuildConditions(intervalStartLocal, intervalEndLocal))
        {
        }

        /// <summary>
        /// Matches items that start at or before endValue, with no lower bound.
        /// </summary>
        private class StartUtcQuery : DateQuery
        {
            public StartUtcQuery(DateTime endValue) :
                base(
                    "startUtc",
                    DateTime.MinValue,
                    endValue)
            {
            }
        }

        private class EndUtcQuery : DateQuery
        {
            /// <summary>
            /// With inclusive false the bound moves one second later, so an item ending exactly at
            /// startValue is left out.
            /// </summary>
            public EndUtcQuery(DateTime startValue, bool inclusive = true) :
                base(
                    "endUtc",
                    inclusive ? startValue : startValue.AddSeconds(1),
                    DateTime.MaxValue)
            {
            }
        }

        /// <summary>
        /// Floating items store local wall time in the UTC columns, so they are compared against
        /// the local bound, and zoned items against the bound converted to UTC.
        /// </summary>
        private static QueryCondition[] BuildConditions(DateTime intervalStartLocal, DateTime intervalEndLocal)
        {
            var conditions = new List<QueryCondition>();

            // Item must end after the interval start: strictly after for floating items, at or
            // after for zoned ones.
            if (intervalStartLocal != DateTime.MinValue)
            {
                conditions.Add(
                    MatchAny(
                        MatchAll(
                            // For floating times, check against local time
                            new FloatingEndQuery(),
                            new EndUtcQuery(
                                intervalStartLocal,
                                false)),
                        MatchAll(
                            // For time-zone sensitive times, check against UTC time
                            new NotQuery(
                                new FloatingEndQuery()),
                            new EndUtcQuery(
                                intervalStartLocal.ToUniversalTime(),
                                true))));
            }

            // Item must start no later than the interval end.
            if (intervalEndLocal != DateTime.MinValue)
            {
                conditions.Add(
                    MatchAny(
                        MatchAll(
                            // For floating times, check against local time
                            new FloatingStartQuery(),
                            new StartUtcQuery(
                                intervalEndLocal)),
                        MatchAll(
                            // For time-zone sensitive times, check against UTC time
                            new NotQuery(
                                new FloatingStartQuery()),
                            new StartUtcQuery(
                                intervalEndLocal.ToUniversalTime()))));
            }

            // An empty condition list would leave the BooleanQuery with nothing to match, so
            // TrueQuery stands in.
            if(conditions.Count == 0)
            {
                // No conditions were specified, return all items
                conditions.Add(new TrueQuery());
            }

            return conditions.ToArray();
        }
    }
}
