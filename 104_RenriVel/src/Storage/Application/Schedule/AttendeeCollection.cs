/*
 * Exposes a schedule item's attendees as IAttendee wrappers. When the item has a parent item but
 * no data object of its own, the attendees come from the parent; otherwise they come from the
 * item's own data object. Enumeration first snapshots the attendee list. It then creates or reuses
 * a cached Attendee<TItem> wrapper for each entry under an instance lock and yields the wrappers
 * in list order. SetupRepository repoints cached wrappers at replacement attendee records.
 */
using System.Collections.Generic;

namespace RenriVel.Storage.Application.Schedule
{
    using RenriVel.Storage.Data;
    using RenriVel.Schedule.Attendee;
    using RenriVel.Storage.Schedule.Data;

    public class AttendeeCollection<TItem> : DependentItemCollection<IAttendee, TItem, IScheduleRepositoryItem> where TItem : ScheduleItem<TItem>, IItemCreation<TItem, RenriVel.Storage.Schedule.Data.IScheduleRepositoryItem>, new()
    {
        public AttendeeCollection(TItem parentItem)
            : base(parentItem)
        {
        }

        public override int Count
        {
            get { return (parentItem.parentItem != null && parentItem.DataObject == null) ? parentItem.parentItem.Attendees.Count : parentItem.DataObject.Attendees.Count; }
        }

        public override IEnumerator<IAttendee> GetEnumerator()
        {
            ICollection<Attendee> attendees;

            // Copying into a new List snapshots the attendees, so later changes to the source do
            // not disturb this enumeration.
            if (parentItem.parentItem != null && parentItem.DataObject == null)
            {
                attendees = new List<Attendee>(parentItem.parentItem.DataObject.Attendees);
            }
            else
            {
                attendees = new List<Attendee>(parentItem.DataObject.Attendees);
            }

            foreach (var attendee in attendees)
            {
                // The parent item's data object lock is used whenever a parent item exists, even
                // if this item has its own data object.
                lock ((parentItem.parentItem == null) ? parentItem.DataObject.InstanceLock : parentItem.parentItem.DataObject.InstanceLock)
                {
                    if (!items.TryGetValue(attendee, out IAttendee item))
                    {
                        item = new Attendee<TItem>(attendee, parentItem);

                        items[attendee] = item;
                    }
                }
            }

            // Yields the wrappers in snapshot order by looking up the ones cached by the loop
            // above.
            foreach (var item in attendees)
            {
                yield return items[item];
            }
        }

        protected override IAttendee CreateApplicationItem(IAttendee item)
        {
            return new Attendee<TItem>(item, parentItem);
        }

        internal void SetupRepository(IEnumerable<Attendee> oldAttendees, IEnumerable<Attendee> newAttendees)
        {
            // Pairs old and new attendees by position: the n-th new record becomes the data of the
            // n-th old attendee's wrapper. For example, with old [A, B] and new [A2, B2], B's
            // wrapper ends up on B2.
            using (var nawEnumerator = newAttendees.GetEnumerator())
            {
                foreach (var oldAttendee in oldAttendees)
                {
                    nawEnumerator.MoveNext();

                    // An old attendee without a cached wrapper is skipped, but it still consumes
                    // one new record, which keeps the positions aligned.
                    if (items.TryGetValue(oldAttendee, out IAttendee item))
                    {
                        (item as Attendee<TItem>).dataObject = nawEnumerator.Current;
                    }
                }
            }
        }
    }
}
