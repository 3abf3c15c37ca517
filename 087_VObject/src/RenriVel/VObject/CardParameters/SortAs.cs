/*
 * Represents the SORT-AS card parameter as one stored string that converts implicitly to and from
 * string.
 */
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.VObject.CardParameters
{
    public class SortAs : Parameter
    {
        private string value;
        public SortAs(string value) : base("SORT-AS")
        {
            this.value = value;
        }

        [return: NotNullIfNotNull("value")]
        public static implicit operator SortAs(string value)
        {
            if (value == null) return null;
            return new SortAs(value);
        }

        /// <summary>
        /// Returns null for a null SortAs and otherwise its Value; the conversion from string
        /// likewise maps null to null.
        /// </summary>
        [return: NotNullIfNotNull("sortAs")]
        public static implicit operator string(SortAs sortAs)
        {
            if (sortAs == null) return null;
            return sortAs.Value;
        }

        public override string Value
        {
            get { return value; }
        }
    }
}
