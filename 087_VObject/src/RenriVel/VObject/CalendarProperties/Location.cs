/*
 * Builds LOCATION text properties on TextProperty under the fixed name "LOCATION", from either a
 * string or an existing Value. Clone copies an instance with a new parameter collection.
 */
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a LOCATION property.
    /// </summary>
    public class Location : TextProperty
    {
        public Location(string value)
            : base(@"LOCATION", value)
        {
        }

        public Location(ParameterCollection parameters, string value)
            : base(@"LOCATION", parameters, value)
        {
        }

        public Location(ParameterCollection parameters, Value value)
            : base(@"LOCATION", parameters, value)
        {
        }

        public override Property Clone()
        {
            // Passes the current Value object itself to the copy.
            return new Location(
                new ParameterCollection(Parameters),
                Value
                );
        }
    }
}
