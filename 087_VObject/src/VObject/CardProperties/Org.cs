using Values = VObject.Values;

namespace VObject.CardProperties {
    /// <summary>
    /// Represents a vCard organization property.
    /// </summary>
    public class Org : Properties.StructuredTextProperty {

        #region Initialization

        /// <summary>
        /// Built on the same structured-text layout as ADR.
        /// </summary>
        public Org(string[][] value)
            : base("ORG", value) {
        }

        public Org(ParameterCollection parameters, string[][] value)
            : base("ORG", parameters, value) {
        }

        public Org(ParameterCollection parameters, Values.Value[] values)
            : base("ORG", parameters, values) {
        }
        #endregion
    }
}
