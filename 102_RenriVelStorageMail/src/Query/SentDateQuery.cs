/*
 * Date condition on the date column that takes one value, a min-to-max range, or a range with an
 * explicit inclusive flag, each passed on to DateQuery.
 */
using System;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query
{
    public class SentDateQuery : DateQuery
    {
        public SentDateQuery(DateTime dateTime) : base("date", dateTime)
        {
        }
        
        public SentDateQuery(DateTime min, DateTime max) : base("date", min, max)
        {
        }

        public SentDateQuery(DateTime min, DateTime max, bool inclusive) : base("date", min, max, inclusive)
        {
        }
    }
}
