/*
 * Builds DUE properties on DateTimeProperty under the fixed name "DUE", from a date-time with an
 * optional time zone and optional parameters. Clone copies an instance through the Value-based
 * overload.
 */
using RenriVel.Utils.Text;
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a DUE property.
    /// </summary>
    public class Due : DateTimeProperty
    {
        public Due(DateTime dateTime)
            : base(@"DUE", dateTime)
        {
        }

        public Due(CalendarComponents.TimeZone timeZone, DateTime dateTime)
            : base(@"DUE", timeZone, dateTime)
        {
        }

        public Due(ParameterCollection parameters, DateTime dateTime)
            : base(@"DUE", parameters, dateTime)
        {
        }

        public Due(ParameterCollection parameters, CalendarComponents.TimeZone timeZone, DateTime dateTime)
            : base(@"DUE", parameters, timeZone, dateTime)
        {
        }

        /// <summary>
        /// Clone calls this overload. It takes an existing Value rather than a DateTime, so no
        /// conversion from DateTime happens here.
        /// </summary>
        public Due(ParameterCollection parameters, CalendarComponents.TimeZone timeZone, Value value)
            : base(@"DUE", parameters, timeZone, value)
        {
        }

        public override Property Clone()
        {
            // Builds a new ParameterCollection from Parameters and passes TimeZone, so the copy
            // keeps the same time zone without sharing the collection object.
            return new Due(
                new ParameterCollection(Parameters),
                TimeZone,
                Value
                );
        }
    }
}
