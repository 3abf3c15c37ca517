/*
 * Extends the generic calendar synchronize context for RalroVan. After the base handling of
 * exception IDs, an item that has exception recurrence IDs and whose calendar holds an Event gets
 * those IDs added to the event as an XRalroVanSynchronizedExDate property. The changed calendar is
 * then stored back on the item's data object.
 */
using RenriVel.Protocols.Common;
using RenriVel.Commands;
using RenriVel.Schedule.Recurrence;
using RenriVel.VObject.CalendarProperties;
using RenriVel.VObject.CalendarComponents;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Schedule.Data;
using System.Linq;

namespace RenriVel.Protocols.RalroVan
{
    /// <summary>
    /// Synchronize context for RalroVan calendar items that also marks an event's exception dates
    /// in a RalroVan-specific property.
    /// </summary>
    internal class RalroVanScheduleItemSynchronizeContext<TItem> : ScheduleItemSynchronizeContext<TItem> where TItem : ScheduleItem<TItem>, IItemCreation<TItem, IScheduleRepositoryItem>, new()
    {
        public RalroVanScheduleItemSynchronizeContext(WorkerStatus workerStatus, RenriVel.Storage.Application.Folder folder) : base(workerStatus, folder)
        {
        }

        protected override void HandleExceptionIDs(TItem item)
        {
            base.HandleExceptionIDs(item);

            var calendar = item.Calendar;
            var evnt = calendar.Components.Find<Event>();

            // Items without an Event component or without exception IDs are left exactly as the
            // base step left them.
            if (evnt != null && item.Recurrence.ExceptionRecurrenceIds.Any())
            {
                evnt.Properties.Add(new XRalroVanSynchronizedExDate(item.Recurrence.ExceptionRecurrenceIds));
                // Assigning the calendar back puts the added property into what the data object
                // holds.
                item.DataObject.Calendar = calendar;
            }
        }
    }
}
