using System;

using VObject.Threading;

using Values = VObject.Values;

namespace VObject.CardProperties {

    /// <summary>
    /// Represents a vCard unique identifier property.
    /// </summary>
    public class Uid : Property {

        #region Initialization

        /// <summary>
        /// Instantiates a new unique identifier, based on given uri.
        /// </summary>
        public Uid(Uri value)
            : base("UID", new Values.Uri(value)) {
        }

        /// <summary>
        /// Instantiates a new unique identifier, based on given text.
        /// </summary>
        public Uid(string value)
            : base("UID", new Values.Text(value)) {
        }

        /// <summary>
        /// Instantiates a new unique identifier, based on given parameters
        /// and uri.
        /// </summary>
        public Uid(ParameterCollection parameters, Uri value)
            : base("UID", parameters, new Values.Uri(value)) {
        }

        /// <summary>
        /// Instantiates a new unique identifier, based on given parameters
        /// and text.
        /// </summary>
        public Uid(ParameterCollection parameters, string value)
            : base("UID", parameters, new Values.Text(value)) {
        }

        /// <summary>
        /// Instantiates a new unique identifier, based on given parameters
        /// and value.
        /// </summary>
        public Uid(ParameterCollection parameters, Values.Value value)
            : base("UID", parameters, value) {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Text and URI identifiers are both accepted, matching the constructors above.
        /// </summary>
        protected override bool IsAllowedValue(Values.Value value) {
            return value is Values.Text || value is Values.Uri;
        }
        #endregion
    }
}
