using System;
using System.Linq;

using Values = RenriVel.VObject.Values;

namespace RenriVel.VObject.CardProperties {

    /// <summary>
    /// Represent a vCard version property.
    /// </summary>
    public class Version : Properties.TextProperty {

        #region Static

        /// <summary>
        /// Represents a constant v2.1 version instance.
        /// </summary>
        public static readonly Version TwoPointOne = new ImmutableVersion("2.1");

        /// <summary>
        /// Represents a contant v3.0 version instance.
        /// </summary>
        public static readonly Version ThreePointZero = new ImmutableVersion("3.0");

        /// <summary>
        /// Represents a contant v4.0 version instance.
        /// </summary>
        public static readonly Version FourPointZero = new ImmutableVersion("4.0");
        #endregion

        #region Initialization

        /// <summary>
        /// Instantiates a new version property, based on given version.
        /// </summary>
        public Version(string value) : base("VERSION", value) {
        }

        /// <summary>
        /// Instantiates a new version property, based on given parameters and
        /// version.
        /// </summary>
        public Version(ParameterCollection parameters, string value)
            : base("VERSION", parameters, value) {
        }

        /// <summary>
        /// Instantiates a new version property, based on given parameters and
        /// value.
        /// </summary>
        public Version(ParameterCollection parameters, Value value)
            : base("VERSION", parameters, value) {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Converts this version to an actual <see cref="System.Version"/>
        /// instance.
        /// </summary>
        public System.Version ToVersion() {
            // Text without a dot becomes a major version only, so "4" gives 4.0. Text that is not
            // numeric makes either branch throw.
            return Text.Contains(".") ? new System.Version(Text) : new System.Version(Int32.Parse(Text), 0);
        }
        #endregion

        #region Types

        /// <summary>
        /// Immutable so the shared TwoPointOne, ThreePointZero and FourPointZero instances cannot
        /// be changed by callers.
        /// </summary>
        private class ImmutableVersion : Version {

            public ImmutableVersion(string value)
                : base(value) {
            }

            protected override bool IsImmutable {
                get { return true; }
            }
        }
        #endregion
    }
}
