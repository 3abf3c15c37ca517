/*
 * Immutable integer value whose equality, hashing and ordering follow the wrapped int.
 */
using System;

namespace VObject.Values
{
    public class Integer : Value
    {
        private readonly int value;

        public Integer(int value)
        {
            this.value = value;
        }

        public int Value
        {
            get
            {
                return value;
            }
        }

        #region Object Members

        public override bool Equals(object obj)
        {
            var integer = obj as Integer;
            return integer != null && integer.value == value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Null sorts first and a non-Integer argument throws ArgumentException; otherwise, for
        /// example, 3 compared with 5 gives a negative result.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }
            if (!(obj is Integer))
            {
                throw new ArgumentException();
            }
            return Value.CompareTo(((Integer)obj).Value);
        }

        #endregion
    }
}
