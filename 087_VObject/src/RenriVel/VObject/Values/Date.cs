/*
 * Wraps a System.DateTime as an immutable Value. Two Date instances are equal when their wrapped
 * values are equal, and Date instances can be ordered through IComparable.
 */
namespace RenriVel.VObject.Values
{
    using System;

    public class Date : Value, IComparable
    {
        private readonly System.DateTime value;

        public Date(System.DateTime value)
        {
            this.value = value;
        }

        public virtual System.DateTime Value => this.value;

        public override int GetHashCode()
        {
            return this.value.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var val = obj as Date;
            return val != null && val.value == this.value;
        }

        /// <summary>
        /// A null argument sorts before every Date, so the method returns 1. Any object that is not
        /// a Date throws ArgumentException naming its runtime type.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }

            var val = obj as Date;
            if (val != null)
            {
                return this.Value.CompareTo(val.Value);
            }

            throw new ArgumentException("Value was " + obj.GetType().Name);
        }
    }
}
