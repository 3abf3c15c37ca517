/*
 * Immutable value made of a list of components, each holding one or more strings, compared
 * component by component.
 */
using System;
using System.Linq;

namespace VObject.Values
{
    public class StructuredText : Value
    {
        private readonly string[][] value;

        public StructuredText(string[][] value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            this.value = value;
        }

        public string[][] Value
        {
            get
            {
                return value;
            }
        }

        #region Object Members

        public override bool Equals(object obj)
        {
            var text = obj as StructuredText;
            // Unequal outer lengths fail at once. After that, each component must match in length,
            // order and content; for example, {{"a"},{"b","c"}} equals another value with the same
            // nesting but not {{"a","b"},{"c"}}.
            if (text != null && text.value.Length == value.Length)
            {
                for (int i = 0; i < value.Length; i++)
                {
                    if (!text.value[i].SequenceEqual(value[i]))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        #endregion
    }
}
