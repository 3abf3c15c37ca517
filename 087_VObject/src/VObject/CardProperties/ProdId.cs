using System;
using System.Reflection;

using Values = VObject.Values;

namespace VObject.CardProperties {

    /// <summary>
    /// Represents a vCard product identification property.
    /// </summary>
    public class ProdId : Properties.TextProperty {

        #region Static

        /// <summary>
        /// A constant product identifier property instance.
        /// </summary>
        /// <remarks>
        /// Based on VObject's assembly information.
        /// </remarks>
        public static readonly ProdId RenriVelVObject;

        static ProdId() {
            // Parses the assembly's full name to read its simple name and version.
            AssemblyName assemblyName = new AssemblyName(typeof(ProdId).Assembly.FullName);

            RenriVelVObject = new ImmutableProdId(
                String.Format("-//{0}/{1}",
                    assemblyName.Name,
                    assemblyName.Version));
        }
        #endregion

        #region Initialization

        /// <summary>
        /// Instantiates a new product ID property.
        /// </summary>
        public ProdId(string value) : base("PRODID", value) {
        }

        /// <summary>
        /// Instantiates a new product ID property, based on given parameters
        /// and value.
        /// </summary>
        public ProdId(ParameterCollection parameters, string value)
            : base("PRODID", parameters, value) {
        }

        /// <summary>
        /// Instantiates a new product ID property, based on given parameters
        /// and value.
        /// </summary>
        public ProdId(ParameterCollection parameters, Values.Value value)
            : base("PRODID", parameters, value) {
        }
        #endregion

        #region Types

        /// <summary>
        /// Locks the shared instance so that one user cannot change the value every other user
        /// sees.
        /// </summary>
        private class ImmutableProdId : ProdId {

            public ImmutableProdId(string value)
                : base(value) {
            }

            protected override bool IsImmutable {
                get { return true; }
            }
        }
        #endregion
    }
}
