namespace VObject.CardParameters {
    /// <summary>
    /// Represents the format type of a vCard binary property.
    /// </summary>
    /// <remarks>
    /// See http://www.iana.org/assignments/media-types/media-types.xml for the
    /// media types available.
    /// </remarks>
    public class FmtType : Parameter {
        readonly string value;

        /// <summary>
        /// Instantiates a new format type.
        /// </summary>
        /// <param name="value">The format type value.</param>
        public FmtType(string value) : base("FMTTYPE") {
            this.value = value;
        }

        /// <summary>
        /// A null string converts to a null parameter rather than to a FmtType holding null.
        /// </summary>
        public static implicit operator FmtType(string value) {
            if (value == null)
                return null;

            return new FmtType(value);
        }

        /// <summary>
        /// Null converts to null, so callers can cast a missing parameter without checking it
        /// first.
        /// </summary>
        public static implicit operator string(FmtType fmtType) {
            if (fmtType == null)
                return null;

            return fmtType.Value;
        }

        public override string Value {
            get { return value; }
        }
    }
}
