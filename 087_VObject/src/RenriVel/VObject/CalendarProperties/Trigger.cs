/*
 * Holds either an absolute time as a Values.DateTime or a relative offset as a Values.Duration,
 * under the name "TRIGGER". IsDuration tells which kind is present. The Duration and DateTime
 * getters each read only their own kind and throw NotSupportedException for the other, while
 * either setter can switch the kind. RelatedTo reads and replaces the RELATED parameter.
 */
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Values;
using DateTime = RenriVel.VObject.Values.DateTime;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a TRIGGER property.
    /// </summary>
    public class Trigger : Property
    {
        /// <summary>
        /// Converts to UTC first. For example, 09:00 local time on a machine at UTC+2 is stored as
        /// 07:00.
        /// </summary>
        public Trigger(System.DateTime time)
            : base(
                @"TRIGGER",
                new DateTime(time.ToUniversalTime())
                )
        {
        }

        /// <summary>
        /// Wraps the given time as it is, without a UTC conversion.
        /// </summary>
        public Trigger(ParameterCollection parameters, System.DateTime value)
            : base(
                @"TRIGGER",
                parameters,
                new DateTime(value)
                )
        {
        }

        public Trigger(TimeSpan duration)
            : base(
                @"TRIGGER",
                new Values.Duration(duration)
                )
        {
        }

        public Trigger(ParameterCollection parameters, TimeSpan duration)
            : base(
                @"TRIGGER",
                parameters,
                new Values.Duration(duration)
                )
        {
        }

        public Trigger(ParameterCollection parameters, Value value)
            : base(
                @"TRIGGER",
                parameters,
                value
                )
        {
        }

        public override Property Clone()
        {
            return new Trigger(
                new ParameterCollection(Parameters),
                Value
                );
        }

        protected override bool IsAllowedValue(Value value)
        {
            // Returns true only for a Values.Duration or a Values.DateTime.
            return value is Values.Duration || value is DateTime;
        }

        /// <summary>
        /// Gets a value indicating whether this property is a duration, rather than a date time.
        /// </summary>
        public bool IsDuration
        {
            get
            {
                return Value is Values.Duration;
            }
        }

        /// <summary>
        /// Gets or sets the duration value (<see cref="IsDuration"/> must be true).
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                if (IsDuration)
                {
                    return ((Values.Duration)Value).Value;
                }

                throw new NotSupportedException();
            }
            set
            {
                // Assigning here turns a date-time trigger into a duration trigger, because
                // IsDuration follows the type of the value.
                Value = new Values.Duration(value);
            }
        }

        /// <summary>
        /// Gets or sets the date time (<see cref="IsDuration"/> must be false).
        /// </summary>
        public System.DateTime DateTime
        {
            get
            {
                if (IsDuration)
                {
                    throw new NotSupportedException();
                }

                return ((DateTime)Value).Value;
            }
            set
            {
                // Stores the time as given, without the UTC conversion that the first constructor
                // applies.
                Value = new DateTime(value);
            }
        }

        /// <summary>
        /// Gets or sets the RELATED parameter.
        /// </summary>
        public Related RelatedTo
        {
            get
            {
                return Parameters.Find<Related>(@"RELATED");
            }

            set
            {
                Parameters.Replace(@"RELATED", value);
            }
        }
    }
}
