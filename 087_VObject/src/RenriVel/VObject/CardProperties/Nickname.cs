/*
 * Multi-text property named "NICKNAME" that forwards to the multi-text base. The single-string
 * constructor wraps its argument in a one-element array first.
 */
using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {
    /// <summary>
    /// Represents a vCard nickname property.
    /// </summary>
    public class Nickname : Properties.MultiTextProperty {

        #region Initialization

        public Nickname(string[] value)
            : base("NICKNAME", value) {
        }

        /// <summary>
        /// A null argument still becomes a one-element array holding null, not a null array.
        /// </summary>
        public Nickname(string value)
            : this(new[] { value }) {
        }

        public Nickname(ParameterCollection parameters, string[] categories)
            : base("NICKNAME", parameters, categories) {
        }

        /// <summary>
        /// Passes already built Value objects straight to the base without wrapping.
        /// </summary>
        public Nickname(ParameterCollection parameters, Value[] values)
            : base("NICKNAME", parameters, values) {
        }
        #endregion
    }
}
