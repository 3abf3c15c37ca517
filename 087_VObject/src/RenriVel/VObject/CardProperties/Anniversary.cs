using System;

using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {

    /// <summary>
    /// Represents a vCard anniversary property.
    /// </summary>
    public class Anniversary : Properties.DateAndOrTimeOrTextProperty {

        #region Initialization

        /// <summary>
        /// Instantiates a new anniversary property, based on given DateTime.
        /// </summary>
        public Anniversary(DateTime value)
            : base("ANNIVERSARY", value, false) {
        }

        /// <summary>
        /// Instantiates a new anniversary property, based on given text.
        /// </summary>
        public Anniversary(string value)
            : base("ANNIVERSARY", value) {
        }

        /// <summary>
        /// Instantiates a new anniversary property, based on given parameters
        /// and DateTime.
        /// </summary>
        public Anniversary(ParameterCollection parameters, DateTime value)
            : base("ANNIVERSARY", parameters, value, false) {
        }

        /// <summary>
        /// Instantiates a new anniversary property, based on given parameters
        /// and text.
        /// </summary>
        public Anniversary(ParameterCollection parameters, string value)
            : base("ANNIVERSARY", parameters, value) {
        }

        /// <summary>
        /// Instantiates a new anniversary property, based on given parameters
        /// and value.
        /// </summary>
        public Anniversary(ParameterCollection parameters, Value value)
            : base("ANNIVERSARY", parameters, value) {
        }
        #endregion
    }
}
