/*
 * Immutable UTC offset value that holds a TimeSpan. Equality compares ticks, so +01:00 and +60
 * minutes are the same value.
 */
using System;

namespace VObject.Values
{
    public class UtcOffset : Value
    {
        private readonly TimeSpan value;

        public UtcOffset(TimeSpan value)
        {
            this.value = value;
        }

        public TimeSpan Value
        {
            get
            {
                return value;
            }
        }

        #region Object Members

        public override bool Equals(object obj)
        {
            var offset = obj as UtcOffset;
            return offset != null && offset.value == value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        #endregion
    }
}
