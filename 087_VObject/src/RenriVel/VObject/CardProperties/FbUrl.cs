using System;

using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {

    /// <summary>
    /// Represents a vCard free/busy uri property.
    /// </summary>
    public class FbUrl : Properties.UrlProperty {

        #region Initialization

        /// <summary>
        /// Instantiates a new free/busy uri property, based on given uri.
        /// </summary>
        public FbUrl(Uri value)
            : base("FBURL", value) {
        }

        /// <summary>
        /// Instantiates a new free/busy uri property, based on given parameters
        /// and uri.
        /// </summary>
        public FbUrl(ParameterCollection parameters, Uri value)
            : base("FBURL", parameters, value) {
        }

        /// <summary>
        /// Instantiates a new free/busy uri property, based on given parameters
        /// and value.
        /// </summary>
        public FbUrl(ParameterCollection parameters, Value value)
            : base("FBURL", parameters, value) {
        }
        #endregion
    }
}
