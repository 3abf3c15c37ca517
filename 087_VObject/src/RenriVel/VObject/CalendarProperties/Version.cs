using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a VERSION property.
    /// </summary>
    public class Version : TextProperty
    {
        /// <summary>
        /// Gets an immutable VERSION 2.0 text property.
        /// </summary>
        public static readonly Version TwoPointZero = new ImmutableVersion(@"2.0");
        /// <summary>
        /// Lets other code look up VERSION by name without repeating the literal.
        /// </summary>
        internal const string PropertyName = @"VERSION";

        /// <summary>
        /// Backs the shared TwoPointZero instance, which must not change because every caller holds
        /// it.
        /// </summary>
        private class ImmutableVersion : Version
        {
            public ImmutableVersion(string value) : base(value)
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
        /// Initializes a new instance of the <see cref="Version"/> class.
        /// </summary>
        /// <param name="version">Version.</param>
        public Version(string version) : base(@"VERSION", version)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Version"/> class.
        /// </summary>
        /// <param name="parameters">Parameters to assign to the property.</param>
        /// <param name="version">Version.</param>
        public Version(ParameterCollection parameters, string version)
            : base(@"VERSION", parameters, version)
        {
        }

        /// <summary>
        /// Used for parsed input; the text base class checks the value type.
        /// </summary>
        public Version(ParameterCollection parameters, Value value) : base(@"VERSION", parameters, value)
        {
        }

        /// <summary>
        /// Always builds a plain, mutable Version, so cloning the shared instance yields an
        /// editable copy.
        /// </summary>
        public override Property Clone()
        {
            return new Version(
                new ParameterCollection(Parameters),
                Value
                );
        }
    }
}
