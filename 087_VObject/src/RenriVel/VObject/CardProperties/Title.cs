/*
 * Text property fixed to the name "TITLE". Its constructors only forward the string or the already
 * built Value, with or without parameters, to the text property base.
 */
using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {
    /// <summary>
    /// Represents a vCard title property.
    /// </summary>
    public class Title : Properties.TextProperty {

        #region Initialization

        public Title(string value) : base("TITLE", value) {
        }

        public Title(ParameterCollection parameters, string value)
            : base("TITLE", parameters, value) {
        }

        /// <summary>
        /// Used when the caller already holds a Value object.
        /// </summary>
        public Title(ParameterCollection parameters, Value value)
            : base("TITLE", parameters, value) {
        }
        #endregion
    }
}
