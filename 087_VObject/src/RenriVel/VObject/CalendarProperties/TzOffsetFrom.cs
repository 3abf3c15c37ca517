/*
 * Builds TZOFFSETFROM properties on UtcOffsetProperty under the fixed name "TZOFFSETFROM", from a
 * TimeSpan offset or an existing Value. Clone copies an instance through the Value overload.
 */
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a TZOFFSETFROM property.
    /// </summary>
    public class TzOffsetFrom : UtcOffsetProperty
    {
        public TzOffsetFrom(TimeSpan utcOffset)
            : base(@"TZOFFSETFROM", utcOffset)
        {
        }

        public TzOffsetFrom(ParameterCollection parameters, TimeSpan utcOffset)
            : base(@"TZOFFSETFROM", parameters, utcOffset)
        {
        }

        public TzOffsetFrom(ParameterCollection parameters, Value value)
            : base(@"TZOFFSETFROM", parameters, value)
        {
        }

        public override Property Clone()
        {
            // Builds a new ParameterCollection from Parameters so the copy does not share the
            // collection object.
            return new TzOffsetFrom(
                new ParameterCollection(Parameters),
                Value
                );
        }
    }
}
