using System;
using RenriVel.Storage.Query;
using RenriVel.Storage.Query.TextConversion;

namespace RenriVel.Storage.Application.Schedule
{
    static class ScheduleQueries
    {
        public static QueryDefinition HideDeclined
        {
            get
            {
                // Keeps only entries that do not have the Declined flag.
                return new QueryDefinition(new NotQuery(new FlagsQuery(PartialStatusFlags.Declined)));
            }
        }

        public static QueryDefinition HideCancelled
        {
            get
            {
                // Keeps only entries whose status is not Cancelled; the cast matches the unsigned
                // status field.
                return new QueryDefinition(new NotQuery(new FieldQuery("status", (uint) InvitationStatus.Cancelled)));
            }
        }

        public static QueryDefinition HidePast
        {
            get
            {
                // Keeps entries ending today or later, with the end time read in its own time zone
                // from endTzId. DateTime.Today is read when the property is accessed, so save no
                // result across days.
                return new QueryDefinition(QueryTextConverter.BuildDateSubquery("end", DateConditionValueSubType.Greater, DateTime.Today, DateConditionValueTag.Inclusive, "endTzId"));
            }
        }
    }
}
