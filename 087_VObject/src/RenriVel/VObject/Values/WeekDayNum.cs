/*
 * Pairs a week order number with a day of the week.
 */
using System;

namespace RenriVel.VObject.Values
{
    public struct WeekDayNum
    {
        readonly int orderWeek;
        readonly DayOfWeek day;

        public WeekDayNum(int orderWeek, DayOfWeek day)
        {
            this.orderWeek = orderWeek;
            this.day = day;
        }

        /// <summary>
        /// Expects "order;day" with the day given as a number, so "2;1" gives order 2 and Monday.
        /// Non-numeric parts throw FormatException, and a missing part throws
        /// IndexOutOfRangeException.
        /// </summary>
        public WeekDayNum(string stringRep)
        {
            string[] s = stringRep.Split(';');
            orderWeek = int.Parse(s[0]);
            day = (DayOfWeek) (int.Parse(s[1]));
        }
        
        public int OrderWeek { get { return orderWeek; } }

        public DayOfWeek Day { get { return day; } }
    }
}
