/*
 * Builds RECURRENCE-ID properties on DateTimeProperty under the fixed name "RECURRENCE-ID", from a
 * date-time with an optional time zone and optional parameters. Clone copies an instance through
 * the Value-based overload.
 */
using RenriVel.Utils.Text;
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a RECURRENCE-ID property.
    /// </summary>
    public class RecurrenceId : DateTimeProperty
    {
        public RecurrenceId(DateTime dateTime)
            : base(@"RECURRENCE-ID", dateTime)
        {
        }

        public RecurrenceId(CalendarComponents.TimeZone timeZone, DateTime dateTime)
            : base(@"RECURRENCE-ID", timeZone, dateTime)
        {
        }

        public RecurrenceId(ParameterCollection parameters, DateTime dateTime)
            : base(@"RECURRENCE-ID", parameters, dateTime)
        {
        }

        public RecurrenceId(ParameterCollection parameters, CalendarComponents.TimeZone timeZone, DateTime dateTime)
            : base(@"RECURRENCE-ID", parameters, timeZone, dateTime)
        {
        }

        /// <summary>
        /// Clone calls this overload. It passes the current value object rather than a DateTime, so
        /// the copy gets the value exactly as held.
        /// </summary>
        public RecurrenceId(ParameterCollection parameters, CalendarComponents.TimeZone timeZone, Value value)
            : base(@"RECURRENCE-ID", parameters, timeZone, value)
        {
        }

        public override Property Clone()
        {
            // A new ParameterCollection keeps the copy from sharing the collection object, and
            // TimeZone is passed so the copy keeps the same zone.
            return new RecurrenceId(
                new ParameterCollection(Parameters),
                TimeZone,
                Value
                );
        }
    }
}
