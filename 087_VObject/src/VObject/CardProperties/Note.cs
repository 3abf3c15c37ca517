using Values = VObject.Values;

namespace VObject.CardProperties {
    /// <summary>
    /// Represents a vCard note property.
    /// </summary>
    public class Note : Properties.TextProperty {

        #region Initialization

        public Note(string value)
            : base("NOTE", value) {
        }

        /// <summary>
        /// The parameters are passed through unchanged.
        /// </summary>
        public Note(ParameterCollection parameters, string value)
            : base("NOTE", parameters, value) {
        }

        public Note(ParameterCollection parameters, Values.Value value)
            : base("NOTE", parameters, value) {
        }
        #endregion
    }
}
