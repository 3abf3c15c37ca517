/*
 * Immutable wrapper around a non-null string, used as the Text value of properties.
 */
using System;

namespace RenriVel.VObject.Values
{
    public class Text
        : Value
    {
        readonly string value;

        public Text(string value)
        {
            // Rejecting null here lets GetHashCode and ToString use the field without a check.
            if (value == null) { throw new ArgumentNullException(nameof(value)); }
            this.value = value;
        }
        
        public string Value { get { return value; } }

        #region Overrides

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            Text rhs = obj as Text;   
            // Uses string ==, an ordinal and case-sensitive comparison, so "Note" and "note" are
            // not equal.
            return rhs != null && rhs.value == this.value;
        }

        public override string ToString()
        {
            return value;
        }
        #endregion
    }
}
