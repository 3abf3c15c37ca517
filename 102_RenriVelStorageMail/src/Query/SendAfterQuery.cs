/*
 * Range condition on the sendAfter field, with inclusiveness either given explicitly or left to
 * DateQuery's default.
 */
using System;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query
{
    public class SendAfterQuery : DateQuery
    {
        public SendAfterQuery(DateTime min, DateTime max) : base("sendAfter", min, max)
        {
        }

        public SendAfterQuery(DateTime min, DateTime max, bool inclusive) : base("sendAfter", min, max, inclusive)
        {
        }
    }
}
