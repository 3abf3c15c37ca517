/*
 * Represents the LANGUAGE card parameter as a single stored string, with implicit conversions from
 * and to string.
 */
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.VObject.CardParameters
{
    public class Language : Parameter
    {
        private string value;
        public Language(string value) : base("LANGUAGE")
        {
            this.value = value;
        }

        /// <summary>
        /// A null string converts to null rather than to a Language that holds null. The attribute
        /// tells nullable analysis that the result is non-null whenever the input is.
        /// </summary>
        [return: NotNullIfNotNull("value")]
        public static implicit operator Language(string value)
        {
            if (value == null) return null;
            return new Language(value);
        }

        [return: NotNullIfNotNull("language")]
        public static implicit operator string(Language language)
        {
            if (language == null) return null;
            return language.Value;
        }

        public override string Value
        {
            get { return value; }
        }
    }
}
