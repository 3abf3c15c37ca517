/*
 * Holds a System.DateTime as an immutable Value. It is equal to another instance of this class
 * only when the wrapped values match, and it is ordered against them through IComparable.
 */
namespace RenriVel.VObject.Values
{
    using System;

    public class DateTime : Value, IComparable
    {
        /// <summary>
        /// The type is fully qualified because this class's own name hides System.DateTime inside
        /// the namespace.
        /// </summary>
        private readonly System.DateTime value;

        public DateTime(System.DateTime value)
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
            var val = obj as DateTime;
            return val != null && val.value == this.value;
        }

        /// <summary>
        /// Null sorts lowest, so the method returns 1; any other type throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }

            var val = obj as DateTime;
            if (val != null)
            {
                return this.Value.CompareTo(val.Value);
            }

            throw new ArgumentException("Value was " + obj.GetType().Name);
        }
    }
}
