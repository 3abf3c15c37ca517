using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a PRODID property.
    /// </summary>
    public class ProdId : TextProperty
    {
        /// <summary>
        /// Gets an immutable <see cref="ProdId"/> for RenriVel.VObject.
        /// </summary>
        public static readonly ProdId RenriVelVObject = new ImmutableProdId(
            string.Format(@"-//{0}/{1}",
                        @"RenriVel.VObject",
                        @"11.0.1725.0"
                        )
            );

        /// <summary>
        /// Lets other code look up PRODID by name without repeating the literal.
        /// </summary>
        internal const string PropertyName = @"PRODID";

        /// <summary>
        /// Backs the shared static product id, which must not change because every caller holds the
        /// same instance.
        /// </summary>
        private class ImmutableProdId : ProdId
        {
            public ImmutableProdId(string value) : base(value)
            {
            }

            /// <summary>
            /// Makes the base class reject changes to the shared instance.
            /// </summary>
            protected override bool IsImmutable
            {
                get
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProdId"/> class.
        /// </summary>
        /// <param name="productId">Product ID to assign.</param>
        public ProdId(string productId) : base(@"PRODID", productId)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProdId"/> class.
        /// </summary>
        /// <param name="parameters">Parameters to assign to the property.</param>
        /// <param name="productId">Product ID to assign.</param>
        public ProdId(ParameterCollection parameters, string productId) : base(@"PRODID", parameters, productId)
        {
        }

        /// <summary>
        /// Used for parsed input; the text base class checks the value type.
        /// </summary>
        public ProdId(ParameterCollection parameters, Value value) : base(@"PRODID", parameters, value)
        {
        }

        /// <summary>
        /// Always builds a plain, mutable ProdId, so cloning the shared instance yields an editable
        /// copy.
        /// </summary>
        public override Property Clone()
        {
            return new ProdId(
                new ParameterCollection(Parameters),
                Value
                );
        }
    }
}
