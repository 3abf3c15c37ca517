/*
 * Builds X-APPLE-STRUCTURED-LOCATION properties on XProperty. The string constructors wrap the
 * string in a Text value, while the third constructor takes any Value as given. Clone copies an
 * instance through that third overload with a new parameter collection.
 */
using RenriVel.VObject.Properties;
using RenriVel.VObject.Values;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents an Apple structured location property.
    /// </summary>
    /// <remarks>
    /// Example: X-APPLE-STRUCTURED-LOCATION;VALUE=URI;X-ADDRESS=the
    ///  address here;X-APPLE-RADIUS=2400;X-TITLE=Some
    /// Location:geo:40.000000,-105.273100
    /// 
    /// Unknown parameters should be ignored.
    /// </remarks>
    public class XAppleStructuredLocation : XProperty
    {
        public XAppleStructuredLocation(string value)
            : base(
                @"X-APPLE-STRUCTURED-LOCATION",
                new Text(value)
                )
        {
        }

        public XAppleStructuredLocation(ParameterCollection parameters, string value)
            : base(
                @"X-APPLE-STRUCTURED-LOCATION",
                parameters,
                new Text(value)
                )
        {
        }

        /// <summary>
        /// This class does not override IsAllowedValue, so the value type is not narrowed here.
        /// </summary>
        public XAppleStructuredLocation(ParameterCollection parameters, Value value)
            : base(
                @"X-APPLE-STRUCTURED-LOCATION",
                parameters,
                value
                )
        {
        }

        public override Property Clone()
        {
            // Builds a new ParameterCollection from Parameters and passes the current Value object
            // to the copy.
            return new XAppleStructuredLocation(
                new ParameterCollection(Parameters),
                Value
                );
        }

    }
}
