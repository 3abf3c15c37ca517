using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {
    /// <summary>
    /// Represents a vCard role property.
    /// </summary>
    public class Role : Properties.TextProperty {

        #region Initialization

        /// <summary>
        /// Instantiates a new role property, based on given value.
        /// </summary>
        public Role(string value) : base("ROLE", value) {
        }

        /// <summary>
        /// Instantiates a new role property, based on given parameters
        /// and value.
        /// </summary>
        public Role(ParameterCollection parameters, string value)
            : base("ROLE", parameters, value) {
        }

        /// <summary>
        /// Instantiates a new role property, based on given parameters
        /// and value.
        /// </summary>
        public Role(ParameterCollection parameters, Value value)
            : base("ROLE", parameters, value) {
        }
        #endregion
    }
}
