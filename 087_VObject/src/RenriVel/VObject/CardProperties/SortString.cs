using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {
    /// <summary>
    /// Represents a vCard sort string property.
    /// </summary>
    public class SortString : Properties.TextProperty {

        #region Initialization

        /// <summary>
        /// Instantiates a new sort string property.
        /// </summary>
        public SortString(string value)
            : base("SORT-STRING", value) {
        }

        /// <summary>
        /// Instantiates a new sort string property, based on given parameters
        /// and value.
        /// </summary>
        public SortString(ParameterCollection parameters, string value)
            : base("SORT-STRING", parameters, value) {
        }

        /// <summary>
        /// Instantiates a new sort string property, based on given parameters
        /// and value.
        /// </summary>
        public SortString(ParameterCollection parameters, Value value)
            : base("SORT-STRING", parameters, value) {
        }
        #endregion
    }
}
