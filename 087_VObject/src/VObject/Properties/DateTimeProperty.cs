/*
 * Base for properties that hold one date-time value, stored either as a full DateTime or as a
 * date-only Date, with an optional time zone mirrored into a TZID parameter. IsDate chooses the
 * stored form, and the DateTime property reads and writes through whichever form is current, so
 * switching IsDate keeps the same System.DateTime. Constructors that take a TimeZone assign it
 * through the property, so the TZID parameter is written as well.
 */
using VObject.CalendarComponents;
using VObject.CalendarParameters;
using VObject.Values;
using DateTime = System.DateTime;

namespace VObject.Properties
{
    public class DateTimeProperty : Property
    {
        /// <summary>
        /// Kept alongside the TZID parameter. Constructors that take a ready Value leave this field
        /// null even if the parameters already hold a TZID.
        /// </summary>
        private TimeZone timeZone;

        protected DateTimeProperty(string name, DateTime dateTime) : base(name, new VObject.Values.DateTime(dateTime))
        {
        }

        protected DateTimeProperty(string name, TimeZone timeZone, DateTime dateTime) : base(name, new VObject.Values.DateTime(dateTime))
        {
            TimeZone = timeZone;
        }

        protected DateTimeProperty(string name, ParameterCollection parameters, DateTime value) : base(name, parameters, new VObject.Values.DateTime(value))
        {
        }

        protected DateTimeProperty(string name, ParameterCollection parameters, TimeZone timeZone, DateTime value) : base(name, parameters, new VObject.Values.DateTime(value))
        {
            TimeZone = timeZone;
        }

        protected DateTimeProperty(string name, ParameterCollection parameters, Value value) : base(name, parameters, value)
        {
        }

        /// <summary>
        /// A null property converts to DateTime.MinValue, while the nullable conversion below
        /// yields null instead.
        /// </summary>
        public static implicit operator DateTime(DateTimeProperty property)
        {
            return property != null ? property.DateTime : DateTime.MinValue;
        }

        public static implicit operator DateTime?(DateTimeProperty property)
        {
            return property != null ? (DateTime?)property.DateTime : null;
        }

        protected override bool IsAllowedValue(Value value)
        {
            return value is VObject.Values.DateTime || value is Date;
        }

        public bool IsDate
        {
            get
            {
                return Value is Date;
            }
            set
            {
                // Rewraps the current DateTime in the other form. For example, setting true on a
                // value at 14:30 stores a Date that still carries 14:30, because Date keeps the
                // full System.DateTime.
                if (value)
                {
                    Value = new Date(DateTime);
                }
                else
                {
                    Value = new VObject.Values.DateTime(DateTime);
                }
            }
        }

        public TimeZone TimeZone
        {
            get
            {
                return timeZone;
            }
            set
            {
                timeZone = value;
                // Any TZID is removed first, so assigning null clears the parameter and assigning
                // a zone replaces the old one.
                Parameters.RemoveAll("TZID");
                if (timeZone != null)
                {
                    var tzid = new TzId(value.Id.Text);
                    Parameters.Add(tzid);
                }
            }
        }

        public DateTime DateTime
        {
            get
            {
                if (IsDate)
                {
                    return ((Date)Value).Value;
                }
                return ((VObject.Values.DateTime)Value).Value;
            }
            set
            {
                // Keeps the current form, so a date-only property stays a Date after assignment.
                if (IsDate)
                {
                    Value = new Date(value);
                }
                else
                {
                    Value = new VObject.Values.DateTime(value);
                }
            }
        }

        #region Overrides Members

        public override Property Clone()
        {
            // Sets the field directly, so the clone shares the same TimeZone object without its
            // parameters being rewritten.
            var copy = base.Clone() as DateTimeProperty;
            copy.timeZone = timeZone;
            return copy;
        }

        #endregion
    }
}
