/*
 * Finds schedule items by component uid, optionally narrowed to one recurrence. Every constructor
 * hands its inner conditions to a BooleanQuery. With a recurrence id, the uid match and the
 * recurrence-id match are passed together.
 */
using System;
using System.Collections.Generic;

using RenriVel.Storage.Query;

namespace RenriVel.Storage.Schedule.Query
{
    /// <summary>
    ///     Query for schedule item by their component uid.
    /// </summary>
    public class UidQuery : BooleanQuery
    {
        /// <summary>
        /// The single uid is wrapped in a one-element collection, so the same list match serves one
        /// uid or many.
        /// </summary>
        public UidQuery(string componentUid) : 
            base(
                true,
                new UidQueryInternal([componentUid]))
        {
        }

        public UidQuery(string componentUid, DateTime recurrenceIdUtc) :
            base(
                true,
                new UidQueryInternal([componentUid]),
                new RecurrenceIdQueryInternal(recurrenceIdUtc))
        {
        }

        public UidQuery(IReadOnlyCollection<string> componentUids) :
            base(
                true,
                new UidQueryInternal(componentUids))
        {
        }

        protected class UidQueryInternal : ListQuery<string>
        {
            public UidQueryInternal(IReadOnlyCollection<string> uids) :
                base(
                    "componentUid",
                    uids)
            {
            }
        }

        /// <summary>
        /// 	Query for schedule items recurrence ID
        /// </summary>
        protected class RecurrenceIdQueryInternal : DateQuery
        {
            /// <summary>
            /// Matches "recurrenceIdUtc", the field ScheduleSort.RecurrenceId orders by; nothing
            /// here converts the value to UTC.
            /// </summary>
            public RecurrenceIdQueryInternal(DateTime recurrenceIdUtc) :
                base(
                    "recurrenceIdUtc",
                    recurrenceIdUtc)
            {
            }
        }
    }
}
