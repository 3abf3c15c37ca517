using RenriVel.Schedule;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Schedule.Query
{
    /// <summary>
    ///     Query for schedule item by it's status.
    /// </summary>
    public class StatusQuery(ScheduleStatus status) : FieldQuery<ulong>("status", (ulong)status)
    {
        /// <summary>
        /// Keeps the enum value readable, since the base holds only the ulong form.
        /// </summary>
        public ScheduleStatus Status { get; init; } = status;
    }
}
