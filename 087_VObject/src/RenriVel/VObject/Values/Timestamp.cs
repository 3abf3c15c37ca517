/*
 * Value that wraps a DateTime and supports both equality and ordering.
 */
using System;

namespace RenriVel.VObject.Values
{
    public class Timestamp
        : Value
    {
        readonly System.DateTime value;

        public Timestamp(System.DateTime value)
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
            Timestamp rhs = obj as Timestamp;
            // Equality ignores DateTime.Kind and compares ticks only.
            return rhs != null && rhs.value == this.value;
        }
        #endregion

        /// <summary>
        /// Orders by the virtual Value, while Equals reads the field. An argument of another type
        /// throws ArgumentException naming that type.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null) { return 1; } // CompareTo(null) returns a positive number
            if (!(obj is Timestamp ts))
                throw new ArgumentException("Value was " + obj.GetType().Name);
            return Value.CompareTo(ts.Value);
        }
    }
}
