using System;

using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {

    /// <summary>
    /// Represents a vCard instant messaging property.
    /// </summary>
    public class Impp : Properties.UrlProperty {

        #region Initialization

        /// <summary>
        /// Instantiates a new instant messaging property, based on given uri.
        /// </summary>
        public Impp(Uri value)
            : base("IMPP", value) {
        }

        /// <summary>
        /// Instantiates a new instant messaging property, based on given
        /// parameters and uri.
        /// </summary>
        public Impp(ParameterCollection parameters, Uri value)
            : base("IMPP", parameters, value) {
        }

        /// <summary>
        /// Instantiates a new instant messaging property, based on given
        /// parameters and value.
        /// </summary>
        public Impp(ParameterCollection parameters, Value value)
            : base("IMPP", parameters, value) {
        }
        #endregion
    }
}
