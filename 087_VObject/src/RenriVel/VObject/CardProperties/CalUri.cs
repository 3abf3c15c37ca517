using System;

using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {

    /// <summary>
    /// Represents a vCard calendar request uri property.
    /// </summary>
    public class CalUri : Properties.UrlProperty {

        #region Initialization

        /// <summary>
        /// Instantiates a new calendar request uri property, based on given
        /// uri.
        /// </summary>
        public CalUri(Uri value)
            : base("CALURI", value) {
        }

        /// <summary>
        /// Instantiates a new calendar request uri property, based on given
        /// parameters and uri.
        /// </summary>
        public CalUri(ParameterCollection parameters, Uri value)
            : base("CALURI", parameters, value) {
        }

        /// <summary>
        /// Instantiates a new calendar request uri property, based on given
        /// parameters and value.
        /// </summary>
        public CalUri(ParameterCollection parameters, Value value)
            : base("CALURI", parameters, value) {
        }
        #endregion
    }
}
