/*
 * Immutable text value that wraps a non-null string. Equality is ordinal string equality, and
 * ToString returns the raw string.
 */
using System;

namespace VObject.Values
{
    public class Text : Value
    {
        private readonly string value;

        public Text(string value)
        {
            // Rejecting null lets Equals, GetHashCode and ToString use the string without further
            // checks.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            this.value = value;
        }

        public string Value
        {
            get
            {
                return value;
            }
        }

        #region Object Members

        public override bool Equals(object obj)
        {
            var text = obj as Text;
            return text != null && text.value == value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return value;
        }

        #endregion
    }
}
