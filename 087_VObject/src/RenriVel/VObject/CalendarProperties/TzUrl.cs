/*
 * Builds TZURL properties on UrlProperty under the fixed name "TZURL", from a Uri or an existing
 * Value. Clone copies an instance with a new parameter collection.
 */
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a TZURL property.
    /// </summary>
    public class TzUrl : UrlProperty
    {
        public TzUrl(Uri value)
            : base(@"TZURL", value)
        {
        }

        public TzUrl(ParameterCollection parameters, Uri value)
            : base(@"TZURL", parameters, value)
        {
        }

        public TzUrl(ParameterCollection parameters, Value value)
            : base(@"TZURL", parameters, value)
        {
        }

        public override Property Clone()
        {
            // Passes the current Value object itself to the copy.
            return new TzUrl(
                new ParameterCollection(Parameters),
                Value
                );
        }
    }
}
