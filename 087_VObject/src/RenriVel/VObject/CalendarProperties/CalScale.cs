/*
 * Defines the CALSCALE calendar property as text. It has one shared immutable instance for the
 * GREGORIAN scale, and public constructors make other instances.
 */
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Properties;
using RenriVel.VObject.SharedParameters;

namespace RenriVel.VObject.CalendarProperties
{
    // http://tools.ietf.org/html/rfc5545#section-3.7.1
    public class CalScale : TextProperty
    {
        public static readonly CalScale Gregorian = new ImmutableCalScale("GREGORIAN");

        public CalScale(string scale) : base("CALSCALE", scale) { }
        public CalScale(ParameterCollection parameters, string scale) : base("CALSCALE", parameters, scale) { }
        public CalScale(ParameterCollection parameters, Value value) : base("CALSCALE", parameters, value) { }

        /// <summary>
        /// Returns an ordinary CalScale, so a clone of Gregorian does not keep the immutable
        /// override.
        /// </summary>
        public override Property Clone()
        {
            return new CalScale(new ParameterCollection(Parameters), Value);
        }

        /// <summary>
        /// Overrides IsImmutable to true and is built only by the static field.
        /// </summary>
        class ImmutableCalScale : CalScale
        {
            public ImmutableCalScale(string value) : base(value) { }
            protected override bool IsImmutable { get { return true; } }
        }
    }
}
