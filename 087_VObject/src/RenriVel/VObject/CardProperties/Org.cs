/*
 * Structured text property fixed to the name "ORG". Each constructor forwards its jagged string
 * array or Value array, with or without parameters, unchanged to the base.
 */
using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {
    /// <summary>
    /// Represents a vCard organization property.
    /// </summary>
    public class Org : Properties.StructuredTextProperty {

        #region Initialization

        public Org(string[][] value)
            : base("ORG", value) {
        }

        public Org(ParameterCollection parameters, string[][] value)
            : base("ORG", parameters, value) {
        }

        /// <summary>
        /// Takes already built Value objects instead of string arrays.
        /// </summary>
        public Org(ParameterCollection parameters, Value[] values)
            : base("ORG", parameters, values) {
        }
        #endregion
    }
}
