/*
 * Declares an item synchronizer for schedule repository items that also exposes the
 * ScheduleConvertOptions it uses to convert them.
 */
namespace RenriVel.CalDav
{
    using RenriVel.Net;
    using RenriVel.Schedule;
    using RenriVel.Storage.Schedule.Data;
    using RenriVel.iCalendar;
    using RenriVel.Storage.Data;
    using RenriVel.Storage.Application;
    using RenriVel.Storage.Synchronization;

    using Folder = RenriVel.Storage.Application.Folder;
    
    public interface IScheduleItemSynchronizer : IItemSynchronizer<IScheduleRepositoryItem>
    {
        ScheduleConvertOptions GetScheduleConvertOptions();
    }
}
