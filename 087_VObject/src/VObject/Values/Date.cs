/*
 * Immutable date value that wraps a System.DateTime; equality, hashing and ordering all follow
 * that DateTime.
 */
using System;

namespace VObject.Values
{
    public class Date : Value, IComparable
    {
        private readonly System.DateTime value;

        public Date(System.DateTime value)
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
            var date = obj as Date;
            // System.DateTime equality compares ticks only, so two values that differ only in Kind
            // count as equal.
            return date != null && date.value == value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        #endregion

        #region IComparable Members

        public int CompareTo(object obj)
        {
            // Null sorts before any Date, so a non-null instance compares greater.
            if (obj == null)
            {
                return 1;
            }
            // Comparing with any other type throws, including the DateTime value class.
            if (!(obj is Date))
            {
                throw new ArgumentException();
            }
            return Value.CompareTo(((Date)obj).Value);
        }

        #endregion
    }
}
