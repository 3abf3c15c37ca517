using System;

using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {

    /// <summary>
    /// Represents a vCard related property.
    /// </summary>
    public class Related : Property {

        #region Initialization

        /// <summary>
        /// Instantiates a new related property, based on given uri.
        /// </summary>
        public Related(Uri value)
            : base("RELATED", new Values.Uri(value)) {
        }

        /// <summary>
        /// Instantiates a new related property, based on given text.
        /// </summary>
        public Related(string value)
            : base("RELATED", new Values.Text(value)) {
        }

        /// <summary>
        /// Instantiates a new related property, based on given parameters
        /// and uri.
        /// </summary>
        public Related(ParameterCollection parameters, Uri value)
            : base("RELATED", parameters, new Values.Uri(value)) {
        }

        /// <summary>
        /// Instantiates a new related property, based on given parameters
        /// and text.
        /// </summary>
        public Related(ParameterCollection parameters, string value)
            : base("RELATED", parameters, new Values.Text(value)) {
        }

        /// <summary>
        /// Instantiates a new related property, based on given parameters
        /// and value.
        /// </summary>
        public Related(ParameterCollection parameters, Value value)
            : base("RELATED", parameters, value) {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Only text or URI values are accepted; binary and date values are rejected.
        /// </summary>
        protected override bool IsAllowedValue(Value value) {
            return value is Values.Text || value is Values.Uri;
        }
        #endregion

        #region Properties

        /// <summary>
        /// The type of related component for this property.
        /// </summary>
        public CardParameters.Type Type {
            // Looked up and replaced under the name TYPE, so setting a value overwrites any
            // existing TYPE parameter.
            get { return Parameters.Find<CardParameters.Type>("TYPE"); }
            set { Parameters.Replace("TYPE", value); }
        }
        #endregion
    }
}
