/*
 * Text property fixed to the name "EMAIL". All three constructors pass their arguments unchanged
 * to the text property base and add no checks of their own.
 */
using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {
    /// <summary>
    /// Represents a vCard email address property.
    /// </summary>
    public class Email : Properties.TextProperty {

        #region Initialization

        public Email(string value) : base("EMAIL", value) {
        }

        public Email(ParameterCollection parameters, string value)
            : base("EMAIL", parameters, value) {
        }

        /// <summary>
        /// Takes an already built Value instead of a plain string.
        /// </summary>
        public Email(ParameterCollection parameters, Value value)
            : base("EMAIL", parameters, value) {
        }
        #endregion
    }
}
