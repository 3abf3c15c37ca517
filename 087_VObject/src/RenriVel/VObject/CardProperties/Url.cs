using System;

using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {

    /// <summary>
    /// Represents a vCard web page property.
    /// </summary>
    public class Url : Properties.UrlProperty {

        #region Initialization

        /// <summary>
        /// Instantiates a new web page property, based on given uri.
        /// </summary>
        public Url(Uri value)
            : base("URL", value) {
        }

        /// <summary>
        /// Instantiates a new web page property, based on given parameters and
        /// uri.
        /// </summary>
        public Url(ParameterCollection parameters, Uri value)
            : base("URL", parameters, value) {
        }


        /// <summary>
        /// Instantiates a new web page property, based on given parameters and
        /// value.
        /// </summary>
        public Url(ParameterCollection parameters, Value value)
            : base("URL", parameters, value) {
        }
        #endregion
    }
}
