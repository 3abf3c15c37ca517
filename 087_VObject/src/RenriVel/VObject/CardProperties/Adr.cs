/*
 * Fixes the property name to "ADR" and hands each constructor's arguments unchanged to the
 * structured text base, adding no behaviour of its own.
 */
using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {
    /// <summary>
    /// Represents a vCard address property.
    /// </summary>
    public class Adr : Properties.StructuredTextProperty {

        #region Initialization

        public Adr(string[][] value)
            : base("ADR", value) {
        }

        /// <summary>
        /// Like the first constructor, but also passes the given parameters to the base.
        /// </summary>
        public Adr(ParameterCollection parameters, string[][] value)
            : base("ADR", parameters, value) {
        }

        public Adr(ParameterCollection parameters, Value[] values)
            : base("ADR", parameters, values) {
        }
        #endregion
    }
}
