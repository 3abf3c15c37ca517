/*
 * Builds EXDATE properties on MultiDateTimeProperty from a params array of date-times, with an
 * optional time zone and optional parameters. Clone copies an instance through the Value[]
 * overload.
 */
using RenriVel.Utils.Text;
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents an EXDATE property.
    /// </summary>
    public class ExDate : MultiDateTimeProperty
    {
        /// <summary>
        /// Because dateTimes is params, a call with no arguments passes an empty array, not null.
        /// </summary>
        public ExDate(params DateTime[] dateTimes)
            : base(@"EXDATE", dateTimes)
        {
        }

        public ExDate(CalendarComponents.TimeZone timeZone, params DateTime[] dateTimes)
            : base(@"EXDATE", timeZone, dateTimes)
        {
        }

        public ExDate(ParameterCollection parameters, params DateTime[] dateTimes)
            : base(@"EXDATE", parameters, dateTimes)
        {
        }

        public ExDate(ParameterCollection parameters, CalendarComponents.TimeZone timeZone, params DateTime[] dateTimes)
            : base(@"EXDATE", parameters, timeZone, dateTimes)
        {
        }

        public ExDate(ParameterCollection parameters, Value[] values)
            : base(@"EXDATE", parameters, values)
        {
        }

        public override Property Clone()
        {
            // Passes the current Values array and a new parameter collection. This overload takes
            // no time zone argument.
            return new ExDate(
                new ParameterCollection(Parameters),
                Values
                );
        }
    }
}
