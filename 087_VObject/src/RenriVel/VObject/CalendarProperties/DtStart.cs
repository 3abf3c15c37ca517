/*
 * Builds DTSTART properties on DateTimeProperty under the fixed name "DTSTART", from a date-time
 * with an optional time zone and optional parameters. Clone copies an instance through the
 * overload that takes an existing Value.
 */
using RenriVel.Utils.Text;
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a DTSTART property.
    /// </summary>
    public class DtStart : DateTimeProperty
    {
        public DtStart(DateTime dateTime)
            : base(@"DTSTART", dateTime)
        {
        }

        public DtStart(CalendarComponents.TimeZone timeZone, DateTime dateTime)
            : base(@"DTSTART", timeZone, dateTime)
        {
        }

        public DtStart(ParameterCollection parameters, DateTime dateTime)
            : base(@"DTSTART", parameters, dateTime)
        {
        }

        public DtStart(ParameterCollection parameters, CalendarComponents.TimeZone timeZone, DateTime dateTime)
            : base(@"DTSTART", parameters, timeZone, dateTime)
        {
        }

        /// <summary>
        /// Clone goes through this overload, handing over the current value object instead of
        /// converting a DateTime again.
        /// </summary>
        public DtStart(ParameterCollection parameters, CalendarComponents.TimeZone timeZone, Value value)
            : base(@"DTSTART", parameters, timeZone, value)
        {
        }

        public override Property Clone()
        {
            // The new ParameterCollection keeps the copy from sharing the source's collection
            // object, and TimeZone is passed along so it survives the copy.
            return new DtStart(
                new ParameterCollection(Parameters),
                TimeZone,
                Value
                );
        }

    }
}
