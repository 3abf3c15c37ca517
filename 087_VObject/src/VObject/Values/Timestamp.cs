using System;

namespace VObject.Values
{
    /// <summary>
    /// Specifies that a property value contains an instance in time such as time when event was created,
    /// time when the calendar entry was last modified, and time when revision time is created.
    /// This value also adds support for the UTC time zone which is used for such properties as COMPLETED and CREATED.
    /// </summary>
    public class Timestamp : Value
    {
        private readonly System.DateTime value;

        /// <summary>
        /// Initializes a new instance of the Timestamp class with the specified value.
        /// </summary>
        /// <param name="value">Instance in time.</param>
        public Timestamp(System.DateTime value)
        {
            this.value = value;
        }

        /// <summary>
        /// Gets the value of the timestamp.
        /// </summary>
        public virtual System.DateTime Value
        {
            get { return value; }
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        /// <summary>
        /// Equal only to another Timestamp with the same DateTime; DateTime equality compares ticks
        /// and ignores Kind, so UTC and local values with the same ticks are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var value = obj as Timestamp;
            return value != null && value.value == this.value;
        }

        /// <summary>
        /// Compares this instance to a specified object and returns an indication of their relative values.
        /// </summary>
        /// <param name="obj">An object to compare, or null.</param>
        /// <returns>
        /// A signed number indicating the relative values of this instance and value.
        /// Less than zero - This instance is earlier than value.
        /// Zero - This instance is the same as value.
        /// Greater than zero - This instance is later than value, or value is null.
        /// </returns>
        public int CompareTo(object obj)
        {
            // Null sorts before every timestamp, so any instance compares greater than null.
            if (obj == null)
            {
                return 1;
            }
            if (!(obj is Timestamp))
            {
                // Comparing against a non-Timestamp is rejected rather than ordered.
                throw new ArgumentException();
            }
            // Uses the virtual Value on both sides, so subclasses that override it compare by
            // their own value.
            return Value.CompareTo(((Timestamp)obj).Value);
        }
    }
}
