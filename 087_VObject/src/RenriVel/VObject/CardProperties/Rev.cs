using System;

using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {

    /// <summary>
    /// Represents a vCard revision property.
    /// </summary>
    public class Rev : Property {

        #region Initialization

        /// <summary>
        /// Instantiates a new revision property, based on given revision
        /// timestamp.
        /// </summary>
        public Rev(DateTime time)
            : base("REV", new Values.Timestamp(time.ToUniversalTime())) {
        }

        /// <summary>
        /// Instantiates a new revision property, based on given parameters
        /// and revision timestamp.
        /// </summary>
        public Rev(ParameterCollection parameters, DateTime value)
            : base("REV", parameters, new Values.Timestamp(value)) {
        }

        /// <summary>
        /// Instantiates a new revision property, based on given parameters
        /// and value.
        /// </summary>
        public Rev(ParameterCollection parameters, Value value)
            : base("REV", parameters, value) {
        }
        #endregion

        #region Methods

        /// <summary>
        /// A null Rev converts to DateTime.MinValue, so it cannot be told apart from a real
        /// MinValue; use the nullable conversion when that matters.
        /// </summary>
        public static implicit operator DateTime(Rev property) {
            if (property == null)
                return DateTime.MinValue;

            return property.DateTime;
        }

        /// <summary>
        /// The explicit space lets this declare a nullable conversion; a null Rev becomes null.
        /// </summary>
        public static implicit operator DateTime? (Rev property) {
            if (property == null)
                return null;

            return property.DateTime;
        }

        /// <summary>
        /// DateTime values are allowed alongside Timestamp, so values parsed in either form are
        /// accepted.
        /// </summary>
        protected override bool IsAllowedValue(Value value) {
            return value is Values.Timestamp || value is Values.DateTime;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the time of this revision property instance.
        /// </summary>
        public DateTime DateTime {
            get {
                // Any value that is not a Timestamp is cast to DateTime, which only holds because
                // IsAllowedValue admits just those two types.
                return this.Value is Values.Timestamp
                    ? ((Values.Timestamp)Value).Value
                    : ((Values.DateTime)Value).Value;
            }

            set {
                // The setter always stores a Timestamp and never converts to universal time,
                // unlike the single-argument constructor.
                this.Value = new Values.Timestamp(value);
            }
        }
        #endregion
    }
}
