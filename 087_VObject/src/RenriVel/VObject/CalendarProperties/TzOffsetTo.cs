/*
 * Builds TZOFFSETTO properties on UtcOffsetProperty under the fixed name "TZOFFSETTO", from a
 * TimeSpan offset or an existing Value. Clone copies an instance through the Value overload.
 */
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a TZOFFSETTO property.
    /// </summary>
    public class TzOffsetTo : UtcOffsetProperty
    {
        public TzOffsetTo(TimeSpan utcOffset)
            : base(@"TZOFFSETTO", utcOffset)
        {
        }

        public TzOffsetTo(ParameterCollection parameters, TimeSpan utcOffset)
            : base(@"TZOFFSETTO", parameters, utcOffset)
        {
        }

        public TzOffsetTo(ParameterCollection parameters, Value value)
            : base(@"TZOFFSETTO", parameters, value)
        {
        }

        public override Property Clone()
        {
            // Builds a new ParameterCollection from Parameters so the copy does not share the
            // collection object.
            return new TzOffsetTo(
                new ParameterCollection(Parameters),
                Value
                );
        }
    }
}
