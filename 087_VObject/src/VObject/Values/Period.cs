/*
 * Immutable time period defined by a start plus either an explicit end or a duration. The
 * constructor used decides which one of End and Duration is set; the other stays null.
 */
using System;

namespace VObject.Values
{
    public class Period : Value
    {
        private readonly System.DateTime start;
        /// <summary>
        /// Null when the period was built from a duration.
        /// </summary>
        private readonly System.DateTime? end;
        /// <summary>
        /// Null when the period was built from an end.
        /// </summary>
        private readonly TimeSpan? duration;

        public Period(System.DateTime start, System.DateTime end)
        {
            this.start = start;
            this.end = end;
        }

        public Period(System.DateTime start, TimeSpan duration)
        {
            this.start = start;
            this.duration = duration;
        }

        public System.DateTime Start
        {
            get
            {
                return start;
            }
        }

        public System.DateTime? End
        {
            get
            {
                return end;
            }
        }

        public TimeSpan? Duration
        {
            get
            {
                return duration;
            }
        }

        #region Object Members

        public override bool Equals(object obj)
        {
            var period = obj as Period;
            // Compares every field, including which form was used, so a start of 10:00 with an end
            // of 11:00 is not equal to a start of 10:00 with a duration of one hour.
            return period != null && period.start == start && period.end == end && period.duration == duration;
        }

        public override int GetHashCode()
        {
            // Nullable GetHashCode yields 0 for the unset member, so only the start and the member
            // that is set contribute to the hash.
            return Start.GetHashCode() ^ End.GetHashCode() ^ Duration.GetHashCode();
        }

        #endregion
    }
}
