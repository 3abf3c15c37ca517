using RenriVel.Schedule;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Schedule.Query
{
    /// <summary>
    ///     Query for items that are not cancelled.
    /// </summary>
    public class NonCancelledQuery() : NotQuery(
        new StatusQuery(
            ScheduleStatus.Cancelled))
    {
    }
}
