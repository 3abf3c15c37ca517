/*
 * Structured text property fixed to the name "GENDER". Each constructor forwards its jagged string
 * array or Value array, with or without parameters, unchanged to the base.
 */
using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {
    /// <summary>
    /// Represents a vCard gender property.
    /// </summary>
    public class Gender : Properties.StructuredTextProperty {

        #region Initialization

        public Gender(string[][] value)
            : base("GENDER", value) {
        }

        public Gender(ParameterCollection parameters, string[][] value)
            : base("GENDER", parameters, value) {
        }

        /// <summary>
        /// Takes the value as an array of already built Value objects instead of string arrays.
        /// </summary>
        public Gender(ParameterCollection parameters, Value[] values)
            : base("GENDER", parameters, values) {
        }
        #endregion
    }
}
