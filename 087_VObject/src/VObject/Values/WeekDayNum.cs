/*
 * Value pair of an order number and a weekday, used in BYDAY lists, with a parser for a
 * semicolon-separated form.
 */
using System;

namespace VObject.Values
{
    public struct WeekDayNum
    {
        private readonly int orderWeek;
        private readonly DayOfWeek day;

        public WeekDayNum(int orderWeek, DayOfWeek day)
        {
            this.orderWeek = orderWeek;
            this.day = day;
        }

        public WeekDayNum(string stringRep)
        {
            // Expects "order;day" with both parts as integers; for example, "-1;5" gives order -1
            // and Friday. A missing part or non-numeric text throws.
            var parts = stringRep.Split(';');
            this.orderWeek = Int32.Parse(parts[0]);
            this.day = (DayOfWeek)Int32.Parse(parts[1]);
        }

        public int OrderWeek
        {
            get
            {
                return orderWeek;
            }
        }

        public DayOfWeek Day
        {
            get
            {
                return day;
            }
        }
    }
}
