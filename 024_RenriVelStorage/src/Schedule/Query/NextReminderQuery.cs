/*
 * Builds date conditions on the stored "nextReminder" field by handing that field name and the
 * caller's dates to DateQuery, which does all of the date matching.
 */
using System;

using RenriVel.Storage.Query;

namespace RenriVel.Storage.Schedule.Query
{
    /// <summary>
    ///     Query item(s) with reminders based on NextReminder property
    /// </summary>
    public class NextReminderQuery : DateQuery
    {
        public NextReminderQuery(DateTime dateTime) :
            base(
                "nextReminder",
                dateTime)
        {
        }

        /// <summary>
        /// Passes min and max through unchanged, so whether the range ends count is left to the
        /// DateQuery default.
        /// </summary>
        public NextReminderQuery(DateTime min, DateTime max) :
            base(
                "nextReminder",
                min,
                max)
        {
        }

        public NextReminderQuery(DateTime min, DateTime max, bool inclusive) :
            base(
                "nextReminder",
                min,
                max,
                inclusive)
        {
        }
    }
}
