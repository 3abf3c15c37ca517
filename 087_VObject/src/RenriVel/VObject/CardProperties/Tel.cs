using System;

using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {

    /// <summary>
    /// Represents a vCard telephone property.
    /// </summary>
    public class Tel : Property {

        #region Initialization

        /// <summary>
        /// Instantiates a new telephone property, based on given phone
        /// number.
        /// </summary>
        public Tel(Uri value)
            : base("TEL", new Values.Uri(value)) {
        }

        /// <summary>
        /// Instantiates a new telephone property, based on given phone
        /// number.
        /// </summary>
        public Tel(string value)
            : base("TEL", new Values.Text(value)) {
        }

        /// <summary>
        /// Instantiates a new telephone property, based on given parameters
        /// and phone number.
        /// </summary>
        public Tel(ParameterCollection parameters, Uri value)
            : base("TEL", parameters, new Values.Uri(value)) {
        }

        /// <summary>
        /// Instantiates a new telephone property, based on given parameters
        /// and phone number.
        /// </summary>
        public Tel(ParameterCollection parameters, string value)
            : base("TEL", parameters, new Values.Text(value)) {
        }

        /// <summary>
        /// Instantiates a new telephone property, based on given parameters
        /// and phone number.
        /// </summary>
        public Tel(ParameterCollection parameters, Value value)
            : base("TEL", parameters, value) {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Plain text and URI numbers are both accepted, which matches the string and Uri
        /// constructors above.
        /// </summary>
        protected override bool IsAllowedValue(Value value) {
            return value is Values.Text || value is Values.Uri;
        }
        #endregion
    }
}
