/*
 * Immutable time value stored as a full System.DateTime. Equality compares the whole DateTime, so
 * two values with the same clock time but different dates are unequal.
 */
using System;

namespace VObject.Values
{
    public class Time : Value
    {
        private readonly System.DateTime value;

        public Time(System.DateTime value)
        {
            this.value = value;
        }

        public virtual System.DateTime Value
        {
            get
            {
                return value;
            }
        }

        #region Object Members

        public override bool Equals(object obj)
        {
            var time = obj as Time;
            return time != null && time.value == value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        #endregion
    }
}
