using System;

using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {

    /// <summary>
    /// Represents a vCard geographic position property.
    /// </summary>
    public class Geo : Properties.UrlProperty {

        #region Initialization

        /// <summary>
        /// Instantiates a new geographic position property, based on given uri.
        /// </summary>
        public Geo(Uri value)
            : base("GEO", value) {
        }

        /// <summary>
        /// Instantiates a new geographic position property, based on given
        /// parameters and uri.
        /// </summary>
        public Geo(ParameterCollection parameters, Uri value)
            : base("GEO", parameters, value) {
        }

        /// <summary>
        /// Instantiates a new geographic position property, based on given
        /// parameters and value.
        /// </summary>
        public Geo(ParameterCollection parameters, Value value)
            : base("GEO", parameters, value) {
        }
        #endregion
    }
}
