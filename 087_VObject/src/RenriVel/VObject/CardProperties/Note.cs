/*
 * Text property fixed to the name "NOTE". Its constructors only forward the string or the already
 * built Value, with or without parameters, to the text property base.
 */
using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {
    /// <summary>
    /// Represents a vCard note property.
    /// </summary>
    public class Note : Properties.TextProperty {

        #region Initialization

        public Note(string value)
            : base("NOTE", value) {
        }

        public Note(ParameterCollection parameters, string value)
            : base("NOTE", parameters, value) {
        }

        /// <summary>
        /// Used when the caller already holds a Value object.
        /// </summary>
        public Note(ParameterCollection parameters, Value value)
            : base("NOTE", parameters, value) {
        }
        #endregion
    }
}
