using System;

using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {

    /// <summary>
    /// Represents a vCard logo property.
    /// </summary>
    public class Logo : Properties.UrlOrBinaryProperty {

        #region Initialization

        /// <summary>
        /// Instantiates a new logo property, based on given uri.
        /// </summary>
        public Logo(Uri value)
            : base("LOGO", value) {
        }

        /// <summary>
        /// Instantiates a new logo property, based on given binary data.
        /// </summary>
        public Logo(byte[] value)
            : base("LOGO", value) {
        }

        /// <summary>
        /// Instantiates a new logo property, based on given parameters
        /// and uri.
        /// </summary>
        public Logo(ParameterCollection parameters, Uri value)
            : base("LOGO", parameters, value) {
        }

        /// <summary>
        /// Instantiates a new logo property, based on given parameters
        /// and binary data.
        /// </summary>
        public Logo(ParameterCollection parameters, byte[] value)
            : base("LOGO", parameters, value) {
        }

        /// <summary>
        /// Instantiates a new logo property, based on given parameters
        /// and value.
        /// </summary>
        public Logo(ParameterCollection parameters, Value value)
            : base("LOGO", parameters, value) {
        }
        #endregion
    }
}
