/*
 * Builds DTEND properties by passing the fixed name "DTEND" to DateTimeProperty, together with the
 * caller's date-time, an optional time zone and optional parameters. Clone copies an instance
 * through the Value-based overload.
 */
using RenriVel.Utils.Text;
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a DTEND property.
    /// </summary>
    public class DtEnd : DateTimeProperty
    {
        public DtEnd(DateTime dateTime)
            : base(@"DTEND", dateTime)
        {
        }

        public DtEnd(CalendarComponents.TimeZone timeZone, DateTime dateTime)
            : base(@"DTEND", timeZone, dateTime)
        {
        }

        public DtEnd(ParameterCollection parameters, DateTime dateTime)
            : base(@"DTEND", parameters, dateTime)
        {
        }

        public DtEnd(ParameterCollection parameters, CalendarComponents.TimeZone timeZone, DateTime dateTime)
            : base(@"DTEND", parameters, timeZone, dateTime)
        {
        }

        /// <summary>
        /// Clone calls this overload. It takes an existing Value instead of a DateTime, so the copy
        /// receives the current value object rather than a newly built one.
        /// </summary>
        public DtEnd(ParameterCollection parameters, CalendarComponents.TimeZone timeZone, Value value)
            : base(@"DTEND", parameters, timeZone, value)
        {
        }

        public override Property Clone()
        {
            // Builds a new ParameterCollection from Parameters so the copy does not share the
            // collection object, and passes TimeZone so the copy keeps the same time zone.
            return new DtEnd(
                new ParameterCollection(Parameters),
                TimeZone,
                Value
                );
        }
    }
}
