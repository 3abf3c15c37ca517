using System;

using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {

    /// <summary>
    /// Represents a vCard source property.
    /// </summary>
    public class Source : Properties.UrlProperty {

        #region Initialization

        /// <summary>
        /// Instantiates a new source property, based on given uri.
        /// </summary>
        public Source(Uri value)
            : base("SOURCE", value) {
        }

        /// <summary>
        /// Instantiates a new source property, based on given parameters and
        /// uri.
        /// </summary>
        public Source(ParameterCollection parameters, Uri value)
            : base("SOURCE", parameters, value) {
        }

        /// <summary>
        /// Instantiates a new source property, based on given parameters and
        /// value.
        /// </summary>
        public Source(ParameterCollection parameters, Value value)
            : base("SOURCE", parameters, value) {
        }
        #endregion
    }
}
