/*
 * Schedule item synchronizer that also supplies the options for converting schedule items.
 */
using RenriVel.Schedule;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Application;

namespace RenriVel.Storage.Synchronization;

public interface IScheduleItemSynchronizer : IItemSynchronizer<IScheduleRepositoryItem>, ISyncPriorityItemSynchronizer
{
    ScheduleConvertOptions GetScheduleConvertOptions();
}
