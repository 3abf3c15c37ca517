/*
 * Builds TZNAME text properties on TextProperty under the fixed name "TZNAME", from a string or an
 * existing Value. Clone copies an instance with a new parameter collection.
 */
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a TZNAME property.
    /// </summary>
    public class TzName : TextProperty
    {
        public TzName(string value)
            : base(@"TZNAME", value)
        {
        }

        public TzName(ParameterCollection parameters, string value)
            : base(@"TZNAME", parameters, value)
        {
        }

        public TzName(ParameterCollection parameters, Value value)
            : base(@"TZNAME", parameters, value)
        {
        }

        public override Property Clone()
        {
            // Passes the current Value object itself to the copy.
            return new TzName(
                new ParameterCollection(Parameters),
                Value
                );
        }
    }
}
