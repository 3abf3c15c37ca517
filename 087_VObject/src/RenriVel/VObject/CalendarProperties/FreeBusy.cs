/*
 * Holds one or more Period values under the name "FREEBUSY", each built from a start plus either
 * an end or a duration. IsAllowedValue admits only Period and IsMultiValued reports true. Periods
 * reads and writes the values as a typed array, and Type reads and replaces the FBTYPE parameter.
 */
using RenriVel.Utils;
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Values;
using DateTime = System.DateTime;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a FREEBUSY property.
    /// </summary>
    public class FreeBusy : Property
    {
        public FreeBusy(DateTime start, DateTime end)
            : base(
                @"FREEBUSY",
                new Period(start, end)
                )
        {
        }

        /// <summary>
        /// Builds the single Period from a start and a length instead of an end.
        /// </summary>
        public FreeBusy(DateTime start, TimeSpan duration)
            : base(
                @"FREEBUSY",
                new Period(start, duration)
                )
        {
        }

        public FreeBusy(ParameterCollection parameters, DateTime start, DateTime end)
            : base(
                @"FREEBUSY",
                parameters,
                new Period(start, end)
                )
        {
        }

        public FreeBusy(ParameterCollection parameters, DateTime start, TimeSpan duration)
            : base(
                @"FREEBUSY",
                parameters,
                new Period(start, duration)
                )
        {
        }

        /// <summary>
        /// Clone uses this overload to carry over every current value.
        /// </summary>
        public FreeBusy(ParameterCollection parameters, Value[] values)
            : base(
                @"FREEBUSY",
                parameters,
                values
                )
        {
        }

        public override Property Clone()
        {
            return new FreeBusy(
                new ParameterCollection(Parameters),
                Values
                );
        }

        protected override bool IsAllowedValue(Value value)
        {
            // Returns true only for Period values; null gives false.
            return value is Period;
        }

        protected override bool IsMultiValued
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets or sets the periods.
        /// </summary>
        public Period[] Periods
        {
            get
            {
                // Sizes the list to the value count up front. A value that is not a Period makes
                // the cast throw InvalidCastException.
                List<Period> values = new List<Period>(Values.Length);

                foreach (var value in Values)
                {
                    values.Add((Period)value);
                }

                return values.ToArray();
            }
            set
            {
                // The Period[] is handed over as a Value[] through array covariance.
                Values = value;
            }
        }

        /// <summary>
        /// Gets or sets the FBTYPE parameter.
        /// </summary>
        public FbType Type
        {
            get
            {
                return Parameters.Find<FbType>(@"FBTYPE");
            }

            set
            {
                Parameters.Replace(@"FBTYPE", value);
            }
        }
    }
}
