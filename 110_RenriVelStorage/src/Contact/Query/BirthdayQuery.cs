/*
 * Day-of-year range query on the "birthday" field. Its four constructors take DateTime or long
 * bounds, with or without an inclusive flag, and pass them unchanged to DayOfTheYearQuery.
 */
using RenriVel.Storage.Query;
using System;

namespace RenriVel.Storage.Contact.Query {
    public class BirthdayQuery : DayOfTheYearQuery
    {
        public BirthdayQuery(DateTime start, DateTime end) : base("birthday", start, end)
        {
        }

        public BirthdayQuery(DateTime start, DateTime end, bool inclusive) : base("birthday", start, end, inclusive)
        {
        }

        public BirthdayQuery(long start, long end) : base("birthday", start, end)
        {
        }

        public BirthdayQuery(long start, long end, bool inclusive) : base("birthday", start, end, inclusive)
        {
        }
    }
}
