using System;

using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {

    /// <summary>
    /// Represents a vCard group member property.
    /// </summary>
    public class Member : Properties.UrlProperty {

        #region Initialization

        /// <summary>
        /// Instantiates a new group member property, based on given uri.
        /// </summary>
        public Member(Uri value)
            : base("MEMBER", value) {
        }

        /// <summary>
        /// Instantiates a new group member property, based on given
        /// parameters and uri.
        /// </summary>
        public Member(ParameterCollection parameters, Uri value)
            : base("MEMBER", parameters, value) {
        }


        /// <summary>
        /// Instantiates a new group member property, based on given
        /// parameters and value.
        /// </summary>
        public Member(ParameterCollection parameters, Value value)
            : base("MEMBER", parameters, value) {
        }
        #endregion
    }
}
