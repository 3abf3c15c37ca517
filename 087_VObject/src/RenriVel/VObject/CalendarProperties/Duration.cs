/*
 * Wraps a TimeSpan in a Values.Duration under the name "DURATION". IsAllowedValue limits the held
 * value to that type, and DurationValue exposes it again as a TimeSpan.
 */
using RenriVel.VObject.Values;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a DURATION property.
    /// </summary>
    public class Duration : Property
    {
        public Duration(TimeSpan duration)
            : base(
                @"DURATION",
                new Values.Duration(duration)
                )
        {
        }

        public Duration(ParameterCollection parameters, TimeSpan duration)
            : base(
                @"DURATION",
                parameters,
                new Values.Duration(duration)
                )
        {
        }

        public Duration(ParameterCollection parameters, Value value)
            : base(
                @"DURATION",
                parameters,
                value
                )
        {
        }

        public override Property Clone()
        {
            return new Duration(
                new ParameterCollection(Parameters),
                Value
                );
        }

        /// <summary>
        /// Returns true only for a Values.Duration; any other value type, and null, gives false.
        /// </summary>
        protected override bool IsAllowedValue(Value value)
        {
            return value is Values.Duration;
        }

        /// <summary>
        /// Gets the duration.
        /// </summary>
        public TimeSpan DurationValue
        {
            get
            {
                // The cast throws InvalidCastException if Value holds some other type.
                return ((Values.Duration)Value).Value;
            }
            set
            {
                // Replaces the value object with a new Values.Duration instead of changing the
                // current one.
                Value = new Values.Duration(value);
            }
        }
    }
}
