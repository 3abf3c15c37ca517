/*
 * Builds URL properties on UrlProperty under the fixed name "URL", from a Uri or an existing
 * Value. Clone copies an instance with a new parameter collection.
 */
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a URL property.
    /// </summary>
    public class Url : UrlProperty
    {
        public Url(Uri value)
            : base(@"URL", value)
        {
        }

        public Url(ParameterCollection parameters, Uri value)
            : base(@"URL", parameters, value)
        {
        }

        public Url(ParameterCollection parameters, Value value)
            : base(@"URL", parameters, value)
        {
        }

        public override Property Clone()
        {
            // Passes the current Value object itself to the copy.
            return new Url(
                new ParameterCollection(Parameters),
                Value
                );
        }
    }
}
