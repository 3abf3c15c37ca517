/*
 * Holds a single Text value under the name "TRANSP". Two shared static instances, Opaque and
 * Transparent, are built as ImmutableTransp, and IsAllowedValue admits only Values.Text.
 */
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a TRANSP property.
    /// </summary>
    public class Transp : TextProperty
    {
        /// <summary>
        /// Gets an immutable @"OPAQUE" transparency.
        /// </summary>
        public static readonly Transp Opaque = new ImmutableTransp(@"OPAQUE");

        /// <summary>
        /// Gets an immutable @"TRANSPARENT" transparency.
        /// </summary>
        public static readonly Transp Transparent = new ImmutableTransp(@"TRANSPARENT");

        /// <summary>
        /// Differs from Transp only in returning true from IsImmutable.
        /// </summary>
        private class ImmutableTransp : Transp
        {
            public ImmutableTransp(string value) : base(value)
            {
            }

            protected override bool IsImmutable
            {
                get
                {
                    return true;
                }
            }
        }

        public Transp(string value) : base(@"TRANSP", value)
        {
        }

        public Transp(ParameterCollection parameters, string value)
            : base(@"TRANSP", parameters, value)
        {
        }

        public Transp(ParameterCollection parameters, Value value)
            : base(@"TRANSP", parameters, value)
        {
        }

        public override Property Clone()
        {
            // Always builds a plain Transp, so cloning Opaque or Transparent yields an instance
            // whose IsImmutable is not overridden.
            return new Transp(
                new ParameterCollection(Parameters),
                Value
                );
        }

        protected override bool IsAllowedValue(Value value)
        {
            // Returns true only for Values.Text; null gives false.
            return value is Values.Text;
        }
    }
}
