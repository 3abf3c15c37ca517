/*
 * Immutable duration value that holds a TimeSpan. Two values are equal when their spans have the
 * same ticks, and negative spans are stored as given.
 */
using System;

namespace VObject.Values
{
    public class Duration : Value
    {
        private readonly TimeSpan value;

        public Duration(TimeSpan value)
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
            var d = obj as Duration;
            return d != null && d.value == value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        #endregion
    }
}
