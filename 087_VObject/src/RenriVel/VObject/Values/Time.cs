/*
 * Value that wraps a DateTime; DateAndOrTimeOrTextProperty picks it when the date part is
 * DateTime.MinValue.
 */
using System;

namespace RenriVel.VObject.Values
{
    public class Time
        : Value
    {
        readonly System.DateTime value;

        public Time(System.DateTime value)
        {
            this.value = value;
        }

        public virtual System.DateTime Value => value;

        #region Overrides

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            Time rhs = obj as Time;
            // DateTime == compares ticks and ignores Kind. It reads the field, not the virtual
            // Value, so overrides do not change equality.
            return rhs != null && rhs.value == this.value;
        }
        #endregion
    }
}
