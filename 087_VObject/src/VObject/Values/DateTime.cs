/*
 * Immutable date-time value that wraps a System.DateTime. Equality, hashing and ordering follow
 * the wrapped value, and it stays distinct from Date even when both hold the same instant.
 */
using System;

namespace VObject.Values
{
    public class DateTime : Value, IComparable
    {
        private readonly System.DateTime value;

        public DateTime(System.DateTime value)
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
            var time = obj as DateTime;
            // Compares ticks and ignores Kind.
            return time != null && time.value == value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        #endregion

        #region IComparable Members

        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }
            // Only DateTime values can be compared here; passing a Date throws.
            if (!(obj is DateTime))
            {
                throw new ArgumentException();
            }
            return Value.CompareTo(((DateTime)obj).Value);
        }

        #endregion
    }
}
