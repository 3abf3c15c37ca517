/*
 * Represents the ENCODING parameter of card properties as a single string. It offers shared
 * instances for the common encodings, implicit conversions to and from string that map null to
 * null, and equality that ignores letter case.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.VObject.CardParameters
{
    public class Encoding : Parameter
    {
        public static readonly Encoding EightBit = new Encoding("8BIT");
        public static readonly Encoding Base64 = new Encoding("B");
        public static readonly Encoding QuotedPrintable = new Encoding("quoted-printable");
        
        private string value;
        public Encoding(string value) : base("ENCODING")
        {
            this.value = value;
        }

        [return: NotNullIfNotNull("value")]
        public static implicit operator Encoding(string value)
        {
            if (value == null) return null;
            return new Encoding(value);
        }

        [return: NotNullIfNotNull("encoding")]
        public static implicit operator string(Encoding encoding)
        {
            if (encoding == null) return null;
            return encoding.Value;
        }

        public override string Value
        {
            get { return value; }
        }

        /// <summary>
        /// Compares only Value, ordinally and ignoring case, against any Encoding; for example, new
        /// Encoding("b") equals Base64.
        /// </summary>
        public override bool Equals(object obj)
        {
            Encoding encoding = obj as Encoding;
            return encoding != null && string.Equals(Value, encoding.Value, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Lowercases Value so that equal objects hash alike: "B" and "b" both hash as Name
        /// followed by "=b". A null Value makes ToLowerInvariant throw here.
        /// </summary>
        public override int GetHashCode()
        {
            return (Name + "=" + Value.ToLowerInvariant()).GetHashCode();
        }
    }
}
