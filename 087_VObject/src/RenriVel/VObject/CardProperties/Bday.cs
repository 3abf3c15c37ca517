using System;

using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {

    /// <summary>
    /// Represents a vCard birthday property.
    /// </summary>
    public class Bday : Properties.DateAndOrTimeOrTextProperty {

        #region Initialization

        /// <summary>
        /// Instantiates a new birthday property, based on given DateTime.
        /// </summary>
        public Bday(DateTime value)
            : base("BDAY", value, true) {
        }

        /// <summary>
        /// Instantiates a new birthday property, based on given text.
        /// </summary>
        public Bday(string value)
            : base("BDAY", value) {
        }

        /// <summary>
        /// Instantiates a new birthday property, based on given parameters
        /// and DateTime.
        /// </summary>
        public Bday(ParameterCollection parameters, DateTime value)
            : base("BDAY", parameters, value, true) {
        }

        /// <summary>
        /// Instantiates a new birthday property, based on given parameters
        /// and text.
        /// </summary>
        public Bday(ParameterCollection parameters, string value)
            : base("BDAY", parameters, value) {
        }

        /// <summary>
        /// Instantiates a new birthday property, based on given parameters
        /// and value.
        /// </summary>
        public Bday(ParameterCollection parameters, Value value)
            : base("BDAY", parameters, value) {
        }
        #endregion
    }
}
