/*
 * Multi-text property fixed to the name "CATEGORIES". Each constructor forwards its string array
 * or Value array, with or without parameters, unchanged to the multi-text base.
 */
using Values = VObject.Values;

namespace VObject.CardProperties {
    /// <summary>
    /// Represents a vCard categories property.
    /// </summary>
    public class Categories : Properties.MultiTextProperty {

        #region Initialization

        /// <summary>
        /// Unlike Nickname, this type has no single-string overload, so a single category must
        /// still be passed as an array.
        /// </summary>
        public Categories(string[] categories) : base("CATEGORIES", categories) {
        }

        public Categories(ParameterCollection parameters, string[] categories)
            : base("CATEGORIES", parameters, categories) {
        }

        public Categories(ParameterCollection parameters, Values.Value[] values)
            : base("CATEGORIES", parameters, values) {
        }
        #endregion
    }
}
