using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {
    /// <summary>
    /// Representa a vCard XML property.
    /// </summary>
    public class Xml : Properties.TextProperty {

        #region Initialization

        /// <summary>
        /// Instantiates a new XML property, based on given XML.
        /// </summary>
        public Xml(string value)
            : base("XML", value) {
        }

        /// <summary>
        /// Instantiates a new XML property, based on given parameters and XML.
        /// </summary>
        public Xml(ParameterCollection parameters, string value)
            : base("XML", parameters, value) {
        }

        /// <summary>
        /// Instantiates a new XML property, based on given parameters and
        /// value.
        /// </summary>
        public Xml(ParameterCollection parameters, Value value)
            : base("XML", parameters, value) {
        }
        #endregion
    }
}
