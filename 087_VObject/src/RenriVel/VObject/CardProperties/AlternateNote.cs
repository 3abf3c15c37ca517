/*
 * Text property with the extension name "X-ALT-NOTE". Each constructor forwards its arguments
 * unchanged to the text property base.
 */
using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {
    public class AlternateNote : Properties.TextProperty {
        public AlternateNote(string value)
            : base("X-ALT-NOTE", value) {
        }

        public AlternateNote(ParameterCollection parameters, string value)
            : base("X-ALT-NOTE", parameters, value) {
        }

        /// <summary>
        /// Takes an already built Value instead of a plain string.
        /// </summary>
        public AlternateNote(ParameterCollection parameters, Value value)
            : base("X-ALT-NOTE", parameters, value) {
        }
    }
}
