/*
 * Represents the VALUE card parameter, which names the data type of a property value. It has
 * shared instances for the known type names and a catch-all Unknown. Equality and hashing both
 * ignore letter case, so a parsed parameter can be compared directly with these static instances.
 */
using System;

namespace RenriVel.VObject.CardParameters
{
    public class ValueType : Parameter
    {
        public static readonly ValueType Binary = new ValueType("binary");
        public static readonly ValueType Boolean = new ValueType("boolean");
        public static readonly ValueType Date = new ValueType("date");
        public static readonly ValueType DateTime = new ValueType("date-time");
        public static readonly ValueType DateAndOrTime = new ValueType("date-and-or-time");
        public static readonly ValueType Float = new ValueType("float");
        public static readonly ValueType Integer = new ValueType("integer");
        public static readonly ValueType LanguageTag = new ValueType("language-tag");
        public static readonly ValueType Text = new ValueType("text");
        public static readonly ValueType Time = new ValueType("time");
        public static readonly ValueType Timestamp = new ValueType("timestamp");
        public static readonly ValueType Uri = new ValueType("uri");
        public static readonly ValueType UtcOffset = new ValueType("utc-offset");
        /// <summary>
        /// Unlike the others, this name is upper case; Equals ignores case, so this has no effect
        /// on comparison.
        /// </summary>
        public static readonly ValueType Unknown = new ValueType("UNKNOWN");

        private string value;
        public ValueType(string value) : base("VALUE")
        {
            this.value = value;
        }

        public override string Value
        {
            get { return value; }
        }

        /// <summary>
        /// Compares Value ordinally and ignores case, so new ValueType("TEXT") equals
        /// ValueType.Text; Name is not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            ValueType valueType = obj as ValueType;
            return valueType != null && string.Equals(Value, valueType.Value, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Lowercasing keeps the hash consistent with Equals, since "DATE-TIME" and "date-time"
        /// produce the same string.
        /// </summary>
        public override int GetHashCode()
        {
            return (Name + "=" + Value.ToLowerInvariant()).GetHashCode();
        }
    }
}
