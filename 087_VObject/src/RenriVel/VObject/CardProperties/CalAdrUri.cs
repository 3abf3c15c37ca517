using System;

using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {

    /// <summary>
    /// Represents a vCard scheduling uri property.
    /// </summary>
    public class CalAdrUri : Properties.UrlProperty {

        #region Initialization

        /// <summary>
        /// Instantiates a new scheduling uri property, based on given uri.
        /// </summary>
        public CalAdrUri(Uri value)
            : base("CALADRURI", value) {
        }

        /// <summary>
        /// Instantiates a new scheduling uri property, based on given parameters
        /// and uri.
        /// </summary>
        public CalAdrUri(ParameterCollection parameters, Uri value)
            : base("CALADRURI", parameters, value) {
        }

        /// <summary>
        /// Instantiates a new scheduling uri property, based on given
        /// parameters and value.
        /// </summary>
        public CalAdrUri(ParameterCollection parameters, Value value)
            : base("CALADRURI", parameters, value) {
        }
        #endregion
    }
}
