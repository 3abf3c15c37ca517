using RenriVel.Storage.Query;

namespace RenriVel.Storage.Schedule.Query
{
    /// <summary>
    ///     Query for items that are not declined.
    /// </summary>
    public class NonDeclinedQuery() : NotQuery(new FlagsQuery((ulong)ScheduleObjectFlags.Declined))
    {
    }
}
