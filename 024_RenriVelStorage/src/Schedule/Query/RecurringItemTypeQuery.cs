/*
 * Matches items whose "type" field holds one of the given RecurringItemType values, stored and
 * compared as ulong numbers.
 */
using System.Linq;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Schedule.Query
{
    /// <summary>
    ///     Query for recurring items by their type
    /// </summary>
    public class RecurringItemTypeQuery : ListQuery<ulong>
    {
        /// <summary>
        /// A call with exactly one type binds to the single-value overload below, because C#
        /// prefers the non-expanded form.
        /// </summary>
        public RecurringItemTypeQuery(params RecurringItemType[] types) :
            base(
                "type",
                types.Select(t => (ulong)t).ToArray())
        {
        }

        public RecurringItemTypeQuery(RecurringItemType type) :
            base(
                "type",
                (ulong)type)
        {
        }
    }
}
