/*
 * Base for properties that hold one UTC offset, stored as a UtcOffset value and readable as a
 * TimeSpan directly or through implicit conversions.
 */
using System;
using VObject.Values;

namespace VObject.Properties
{
    public class UtcOffsetProperty : Property
    {
        protected UtcOffsetProperty(string name, TimeSpan utcOffset) : base(name, new VObject.Values.UtcOffset(utcOffset))
        {
        }

        protected UtcOffsetProperty(string name, ParameterCollection parameters, TimeSpan utcOffset) : base(name, parameters, new VObject.Values.UtcOffset(utcOffset))
        {
        }

        protected UtcOffsetProperty(string name, ParameterCollection parameters, Value value) : base(name, parameters, value)
        {
        }

        public static implicit operator TimeSpan(UtcOffsetProperty property)
        {
            // A null property converts to a zero TimeSpan, the same as an offset of zero; the
            // nullable conversion keeps null separate.
            return property != null ? property.UtcOffset : new TimeSpan();
        }

        public static implicit operator TimeSpan?(UtcOffsetProperty property)
        {
            return property != null ? (TimeSpan?)property.UtcOffset : null;
        }

        protected override bool IsAllowedValue(Value value)
        {
            return value is VObject.Values.UtcOffset;
        }

        public TimeSpan UtcOffset
        {
            get
            {
                // The cast relies on IsAllowedValue admitting only UtcOffset values.
                return ((VObject.Values.UtcOffset)Value).Value;
            }
            set
            {
                // Negative offsets such as -05:00 are stored as given, with no range check here.
                Value = new VObject.Values.UtcOffset(value);
            }
        }
    }
}
