/*
 * Value that wraps a TimeSpan offset from UTC; negative offsets and offsets of any size are
 * accepted without checks.
 */
using System;

namespace RenriVel.VObject.Values
{
    public class UtcOffset
        : Value
    {
        readonly TimeSpan value;

        public UtcOffset(TimeSpan value)
        {
            this.value = value;
        }
        
        public TimeSpan Value { get { return value; } }

        #region Overrides

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            UtcOffset rhs = obj as UtcOffset;
            // Offsets are equal when their tick counts match, so 90 minutes equals 1 hour 30
            // minutes.
            return rhs != null && rhs.value == value;
        }
        #endregion
    }
}
