/*
 * Wraps an int as an immutable Value, with equality and hashing taken from the number and a
 * CompareTo that orders Integer instances numerically.
 */
namespace RenriVel.VObject.Values
{
    using System;

    public class Integer : Value
    {
        private readonly int value;

        public Integer(int value)
        {
            this.value = value;
        }

        public int Value => this.value;

        public override int GetHashCode()
        {
            return this.value.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var val = obj as Integer;
            return val != null && val.value == this.value;
        }

        /// <summary>
        /// A null argument sorts first, so the method returns 1. Any object other than an Integer
        /// throws ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }

            var val = obj as Integer;
            if (val != null)
            {
                return this.Value.CompareTo(val.Value);
            }

            throw new ArgumentException("Value was " + obj.GetType().Name);
        }
    }
}
