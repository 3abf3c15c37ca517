/*
 * A time range from a fixed start, bounded either by an end instant or by a length, depending on
 * which constructor built it.
 */
namespace RenriVel.VObject.Values
{
    using System;

    public class Period : Value
    {
        private readonly System.DateTime start;
        /// <summary>
        /// Each constructor sets only one of end and duration; the other stays null.
        /// </summary>
        private readonly System.DateTime? end;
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

        public System.DateTime Start => this.start;

        public System.DateTime? End => this.end;

        public TimeSpan? Duration => this.duration;

        public override int GetHashCode()
        {
            // A null End or Duration hashes to zero, so only the bound that was set changes the
            // result.
            return this.Start.GetHashCode()
                ^ this.End.GetHashCode()
                ^ this.Duration.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var val = obj as Period;
            if (val != null && val.start == this.start && val.end == this.end)
            {
                var dur = val.duration;
                var oDur = this.duration;

                // Ends already match here, so a differing duration presence, or differing duration
                // values below, still makes the periods unequal.
                if (dur.HasValue != oDur.HasValue)
                {
                    return false;
                }

                if (!dur.HasValue)
                {
                    return true;
                }

                return dur.GetValueOrDefault() == oDur.GetValueOrDefault();
            }

            return false;
        }
    }
}
