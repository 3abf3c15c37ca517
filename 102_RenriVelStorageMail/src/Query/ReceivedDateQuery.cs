/*
 * Date condition on the receivedDate field that takes a single moment, a min-to-max range, or a
 * range with an explicit inclusive choice. Each form is forwarded unchanged to DateQuery.
 */
using System;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query
{
    public class ReceivedDateQuery : DateQuery
    {
        public ReceivedDateQuery(DateTime dateTime) : base("receivedDate", dateTime)
        {
        }
        
        public ReceivedDateQuery(DateTime min, DateTime max) : base("receivedDate", min, max)
        {
        }

        public ReceivedDateQuery(DateTime min, DateTime max, bool inclusive) : base("receivedDate", min, max, inclusive)
        {
        }
    }
}
