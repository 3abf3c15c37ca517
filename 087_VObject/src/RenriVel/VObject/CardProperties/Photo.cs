using System;

using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {

    /// <summary>
    /// Represents a vCard photo property.
    /// </summary>
    public class Photo : Properties.UrlOrBinaryProperty {

        #region Initialization

        /// <summary>
        /// Instantiates a new photo property, based on given uri.
        /// </summary>
        public Photo(Uri value)
            : base("PHOTO", value) {
        }

        /// <summary>
        /// Instantiates a new photo property, based on given binary data.
        /// </summary>
        public Photo(byte[] value)
            : base("PHOTO", value) {
        }

        /// <summary>
        /// Instantiates a new photo property, based on given parameters
        /// and binary data.
        /// </summary>
        public Photo(ParameterCollection parameters, byte[] value)
            : base("PHOTO", parameters, value) {
        }


        /// <summary>
        /// Instantiates a new photo property, based on given parameters
        /// and uri.
        /// </summary>
        public Photo(ParameterCollection parameters, Uri value)
            : base("PHOTO", parameters, value) {
        }

        /// <summary>
        /// Instantiates a new photo property, based on given parameters
        /// and value.
        /// </summary>
        public Photo(ParameterCollection parameters, Value value)
            : base("PHOTO", parameters, value) {
        }
        #endregion
    }
}
