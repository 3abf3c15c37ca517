using System.Linq;
using RenriVel.Utils.Text;
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Properties;
using RenriVel.VObject.Values;
using DateTime = System.DateTime;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents an RDATE property.
    /// </summary>
    /// <remarks>
    /// RDATE value types are: <see cref="DateTime"/>, <see cref="Date"/>, <see cref="Period"/>
    /// </remarks>
    public class RDate : MultiDateTimeProperty
    {
        /// <summary>
        /// Each date-time adds one extra occurrence; an empty call gives a property with no values.
        /// </summary>
        public RDate(params DateTime[] dateTimes)
            : base(@"RDATE", dateTimes)
        {
        }

        /// <summary>
        /// All the dates share the one time zone.
        /// </summary>
        public RDate(CalendarComponents.TimeZone timeZone, params DateTime[] dateTimes)
            : base(@"RDATE", timeZone, dateTimes)
        {
        }

        public RDate(ParameterCollection parameters, params DateTime[] dateTimes)
            : base(@"RDATE", parameters, dateTimes)
        {
        }

        public RDate(ParameterCollection parameters, CalendarComponents.TimeZone timeZone, params DateTime[] dateTimes)
            : base(@"RDATE", parameters, timeZone, dateTimes)
        {
        }

        /// <summary>
        /// Used for parsed input; the values may be dates, date-times or periods.
        /// </summary>
        public RDate(ParameterCollection parameters, Value[] values)
            : base(@"RDATE", parameters, values)
        {
        }

        /// <summary>
        /// Copies the parameters; the value array is passed through as it stands.
        /// </summary>
        public override Property Clone()
        {
            return new RDate(
                new ParameterCollection(Parameters),
                Values
                );
        }

        /// <summary>
        /// Adds periods to the date and date-time types the base class accepts.
        /// </summary>
        protected override bool IsAllowedValue(Value value)
        {
            if (value is Period)
            {
                return true;
            }

            return base.IsAllowedValue(value);
        }

        /// <summary>
        /// Returns true if the values are periods (<see cref="Period"/>), otherwise false if
        /// they are dates.
        /// </summary>
        public bool IsPeriods
        {
            get
            {
                // Judged from the single Value rather than every entry.
                return Value is Period;
            }
        }

        /// <summary>
        /// Gets or sets the periods for this property, if it contains periods (<see cref="IsPeriods"/> is
        /// true).
        /// </summary>
        /// <exception cref="NotSupportedException"></exception>
        /// <exception cref="InvalidCastException"></exception>
        public Period[] Periods
        {
            get
            {
                // Reading periods from a date list throws NotSupportedException instead of failing
                // on a cast.
                if (!IsPeriods)
                {
                    throw new NotSupportedException();
                }

                // OfType leaves out any value that is not a period and returns a new array.
                return Values.OfType<Period>().ToArray();
            }
            set
            {
                // Replaces all current values with the given periods.
                Values = value;
            }
        }
    }
}
