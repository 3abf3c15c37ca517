/*
 * Day-of-year range query on the "anniversary" field. Its four constructors take DateTime or long
 * bounds, with or without an inclusive flag, and pass them unchanged to DayOfTheYearQuery.
 */
using RenriVel.Storage.Query;
using System;

namespace RenriVel.Storage.Contact.Query {
    public class AnniversaryQuery : DayOfTheYearQuery
    {
        public AnniversaryQuery(DateTime start, DateTime end) : base("anniversary", start, end)
        {
        }

        public AnniversaryQuery(DateTime start, DateTime end, bool inclusive) : base("anniversary", start, end, inclusive)
        {
        }

        public AnniversaryQuery(long start, long end) : base("anniversary", start, end)
        {
        }

        public AnniversaryQuery(long start, long end, bool inclusive) : base("anniversary", start, end, inclusive)
        {
        }
    }
}
