using RenriVel.Mail;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query
{
    /// <summary>
    /// Negates the Read flag query and excludes snoozed items. Built once and shared.
    /// </summary>
    public static class UnreadAndNotSnoozedQuery
    {
        public static QueryCondition Query { get; private set; }

        static UnreadAndNotSnoozedQuery()
        {
            Query = BooleanQuery.MatchAll(new NotQuery(new ItemFlagsQuery(ItemFlags.Read)),
                new NotQuery(new SnoozedQuery()));
        }
    }
}
