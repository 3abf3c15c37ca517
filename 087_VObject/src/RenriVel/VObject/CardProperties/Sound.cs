using System;

using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {

    /// <summary>
    /// Represents a vCard sound property.
    /// </summary>
    public class Sound : Properties.UrlProperty {

        #region Initialization

        /// <summary>
        /// Instantiates a new sound property, based on given uri.
        /// </summary>
        public Sound(Uri value)
            : base("SOUND", value) {
        }

        /// <summary>
        /// Instantiates a new sound property, based on given parameters and
        /// uri.
        /// </summary>
        public Sound(ParameterCollection parameters, Uri value)
            : base("SOUND", parameters, value) {
        }

        /// <summary>
        /// Instantiates a new sound property, based on given parameters and
        /// value.
        /// </summary>
        public Sound(ParameterCollection parameters, Value value)
            : base("SOUND", parameters, value) {
        }
        #endregion
    }
}
