/*
 * Builds TZID text properties on TextProperty under the fixed name "TZID", from an identifier
 * string or an existing Value. Clone copies an instance with a new parameter collection.
 */
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Identifies a TZID (timezone identifier) property.
    /// </summary>
    public class TzId : TextProperty
    {
        public TzId(string timeZoneId)
            : base(@"TZID", timeZoneId)
        {
        }

        public TzId(ParameterCollection parameters, string timeZoneId)
            : base(@"TZID", parameters, timeZoneId)
        {
        }

        public TzId(ParameterCollection parameters, Value value)
            : base(@"TZID", parameters, value)
        {
        }

        public override Property Clone()
        {
            // Passes the current Value object itself to the copy.
            return new TzId(
                new ParameterCollection(Parameters),
                Value
                );
        }
    }
}
