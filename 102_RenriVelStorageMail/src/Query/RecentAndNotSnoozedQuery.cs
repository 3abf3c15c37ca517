/*
 * Builds once, in the static constructor, a shared condition that requires the Recent flag and
 * excludes items matching SnoozedQuery.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query
{
    public static class RecentAndNotSnoozedQuery
    {
        public static QueryCondition Query { get; private set; }

        static RecentAndNotSnoozedQuery()
        {
            Query = BooleanQuery.MatchAll(new ItemFlagsQuery(ItemFlags.Recent),
                new NotQuery(new SnoozedQuery()));
        }
    }
}
