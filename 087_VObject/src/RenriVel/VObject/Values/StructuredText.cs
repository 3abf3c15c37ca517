/*
 * Value that holds text as an array of string arrays; equality compares the inner arrays in order.
 */
using System;

namespace RenriVel.VObject.Values
{
    public class StructuredText
        : Value
    {
        readonly string[][] value;

        public StructuredText(string[][] value)
        {
            if (value == null) { throw new ArgumentNullException(nameof(value)); }
            this.value = value;
        }
        
        public string[][] Value { get { return value; } }

        #region Overrides

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            StructuredText rhs = obj as StructuredText;
            // A difference in outer length ends the check at once. Otherwise each inner pair must
            // match item by item, so {{"a"},{"b","c"}} and {{"a"},{"b"}} differ at index 1.
            if (rhs == null || rhs.value.Length != value.Length) { return false; }
            
            for (int i = 0; i < value.Length; i++)
            {
                if (!rhs.value[i].SequenceEqual(value[i]))
                {
                    return false;
                }
            }

            return true;
        }
        #endregion
    }
}
