using RenriVel.Schedule;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Schedule.Query
{
    /// <summary>
    ///     Query for schedule item by it's class.
    /// </summary>
    public class ScheduleClassQuery(ScheduleClass scheduleClass) : FieldQuery<string>("scheduleClass", scheduleClass.ToString())
    {
    }
}
