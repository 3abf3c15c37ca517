namespace RenriVel.VObject.CardParameters {
    /// <summary>
    /// Represents the character set of vCard text value.
    /// </summary>
    public class Charset : Parameter {
        string value;

        /// <summary>
        /// Instantiates a new character set.
        /// </summary>
        /// <param name="value">The character set value.</param>
        public Charset(string value) : base("CHARSET") {
            this.value = value;
        }

        /// <summary>
        /// A null string converts to a null Charset rather than to an empty one.
        /// </summary>
        public static implicit operator Charset(string value) {
            if (value == null)
                return null;

            return new Charset(value);
        }

        /// <summary>
        /// Null converts to null, matching the conversion in the other direction.
        /// </summary>
        public static implicit operator string(Charset encoding) {
            if (encoding == null)
                return null;

            return encoding.Value;
        }

        public override string Value {
            get { return value; }
        }
    }
}
