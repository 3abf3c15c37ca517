/*
 * Condition on lastMarkAsRead that joins an is-null test with a date-range test in a BooleanQuery
 * created with false. The range runs from the given UTC value up to DateTime.MaxValue.
 */
using System;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query
{
    public class MarkedAsReadAfterQuery : BooleanQuery
    {
        public MarkedAsReadAfterQuery(DateTime utcValue) : base(
            false,
            new LastMarkAsReadNullQuery(),
            new LastMarkAsReadDateQuery(utcValue))
        {
            
        }

        private class LastMarkAsReadNullQuery : IsNullQuery
        {
            public LastMarkAsReadNullQuery() : base("lastMarkAsRead")
            {
                
            }
        }
        
        private class LastMarkAsReadDateQuery : DateQuery
        {
            /// <summary>
            /// Using DateTime.MaxValue as the upper bound leaves the range open-ended.
            /// </summary>
            public LastMarkAsReadDateQuery(DateTime utcValue) : base("lastMarkAsRead", utcValue, DateTime.MaxValue)
            {
                
            }
        }
    }
}
