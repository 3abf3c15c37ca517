using System;
using RenriVel.Storage.Query;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.Storage.Schedule.Query;

namespace RenriVel.Storage.Application.Schedule
{
    static class ScheduleQueries
    {
        public static QueryDefinition HideDeclined
        {
            get
            {
                // Keeps only entries that do not have the Declined flag.
                return new QueryDefinition(new NonDeclinedQuery());
            }
        }

        public static QueryDefinition HideCancelled
        {
            get
            {
                // Keeps only entries whose status is not Cancelled.
                return new QueryDefinition(new NonCancelledQuery());
            }
        }

        public static QueryDefinition HidePast
        {
            get
            {
                // Keeps entries ending today or later (local time). DateTime.Today is read when the
                // property is accessed, so save no result across days.
                return new QueryDefinition(QueryTextConverter.BuildDateSubquery("endUtc", DateConditionValueSubType.Greater, DateTime.Today, DateConditionValueTag.Inclusive));
            }
        }
    }
}
