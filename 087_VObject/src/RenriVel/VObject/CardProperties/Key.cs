using System;

using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {

    /// <summary>
    /// Represents a vCard public key property.
    /// </summary>
    public class Key : Property {

        #region Initialization

        /// <summary>
        /// Instantiates a new key property, based on given uri.
        /// </summary>
        public Key(Uri value)
            : base("KEY", new Values.Uri(value)) {
        }

        /// <summary>
        /// Instantiates a new key property, based on given text.
        /// </summary>
        public Key(string value)
            : base("KEY", new Values.Text(value)) {
        }

        /// <summary>
        /// Instantiates a new key property, based on given binary data.
        /// </summary>
        public Key(byte[] value)
            : base("KEY", new Values.Binary(value)) {
        }

        /// <summary>
        /// Instantiates a new key property, based on given parameters
        /// and uri.
        /// </summary>
        public Key(ParameterCollection parameters, Uri value)
            : base("KEY", parameters, new Values.Uri(value)) {
        }

        /// <summary>
        /// Instantiates a new key property, based on given parameters
        /// and text.
        /// </summary>
        public Key(ParameterCollection parameters, string value)
            : base("KEY", parameters, new Values.Text(value)) {
        }

        /// <summary>
        /// Instantiates a new key property, based on given parameters
        /// and binary data.
        /// </summary>
        public Key(ParameterCollection parameters, byte[] value)
            : base("KEY", parameters, new Values.Binary(value)) {
        }

        /// <summary>
        /// Instantiates a new key property, based on given parameters
        /// and value.
        /// </summary>
        public Key(ParameterCollection parameters, Value value)
            : base("KEY", parameters, value) {
        }
        #endregion

        #region Methods

        /// <summary>
        /// The only vCard property shown that also accepts binary, to match the byte[]
        /// constructors.
        /// </summary>
        protected override bool IsAllowedValue(Value value) {
            return value is Values.Text || value is Values.Uri || value is Values.Binary;
        }
        #endregion
    }
}
