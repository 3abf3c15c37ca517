/*
 * Holds a single Recur value under the name "RRULE". IsAllowedValue admits only Recur, and Rule
 * reads and writes the value as that type.
 */
using RenriVel.VObject.Values;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents an RRULE property.
    /// </summary>
    public class RRule : Property
    {
        public RRule(Recur value)
            : base(@"RRULE", value)
        {
        }

        public RRule(ParameterCollection parameters, Recur value)
            : base(@"RRULE", parameters, value)
        {
        }

        /// <summary>
        /// Accepts any Value, and Clone goes through this overload.
        /// </summary>
        public RRule(ParameterCollection parameters, Value value)
            : base(@"RRULE", parameters, value)
        {
        }

        public override Property Clone()
        {
            return new RRule(
                new ParameterCollection(Parameters),
                Value
                );
        }

        protected override bool IsAllowedValue(Value value)
        {
            // Returns true only for Recur values; null gives false.
            return value is Recur;
        }

        /// <summary>
        /// Gets or sets the rule.
        /// </summary>
        public Recur Rule
        {
            get
            {
                // The cast throws InvalidCastException if Value holds another type.
                return (Recur)Value;
            }
            set
            {
                Value = value;
            }
        }
    }
}
