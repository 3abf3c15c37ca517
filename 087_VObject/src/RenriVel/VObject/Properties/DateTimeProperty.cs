using System;
using System.Diagnostics.CodeAnalysis;
using RenriVel.VObject.CalendarComponents;
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Values;
using Time = RenriVel.VObject.Values.Time;

namespace RenriVel.VObject.Properties
{
    using TimeZone = RenriVel.VObject.CalendarComponents.TimeZone;
    /// <summary>
    /// Property holding a Date or DateTime with an optional time zone mirrored in the TZID
    /// parameter.
    /// </summary>
    public abstract class DateTimeProperty
        : Property
    {
        TimeZone timeZone;

        protected DateTimeProperty(string name, System.DateTime dateTime)
            : base(name, new Values.DateTime(dateTime))
        {
        }

        protected DateTimeProperty(string name, TimeZone timeZone, System.DateTime dateTime)
            : base(name, new Values.DateTime(dateTime))
        {
            // Uses the setter so the TZID parameter is written to match the zone.
            TimeZone = timeZone;
        }

        protected DateTimeProperty(string name, ParameterCollection parameters, System.DateTime value)
            : base(name, parameters, new Values.DateTime(value))
        {
        }

        protected DateTimeProperty(string name, ParameterCollection parameters, TimeZone timeZone, System.DateTime value)
            : base(name, parameters, new Values.DateTime(value))
        {
            TimeZone = timeZone;
        }

        /// <summary>
        /// Assigns the field directly, so TZID parameters already in the collection are left as
        /// they are.
        /// </summary>
        protected DateTimeProperty(string name, ParameterCollection parameters, TimeZone timeZone, Value value)
            : base(name, parameters, value)
        {
            this.timeZone = timeZone;
        }

        /// <summary>
        /// Returns the specified DateTimeField, or DateTime.MinValue if the DateTimeField is null.
        /// </summary>
        /// <param name="property">The DateTimeField to convert to a DateTime.</param>
        /// <returns>The DateTime value of the supplied DateTimeField, or DateTime.MinValue if the DateTimeField is null.</returns>
        public static implicit operator System.DateTime(DateTimeProperty property)
        {
            return property?.DateTime ?? System.DateTime.MinValue;
        }

        /// <summary>
        /// Returns the specified DateTimeField, or null if the DateTimeField is null.
        /// </summary>
        /// <param name="property">The DateTimeField to convert to a DateTime.</param>
        /// <returns>The value of the supplied DateTimeField, or null if the supplied DateTimeField is null.</returns>
        [return: NotNullIfNotNull("property")]
        public static implicit operator System.DateTime?(DateTimeProperty? property)
        {
            return property?.DateTime;
        }

        protected override bool IsAllowedValue(Value value)
        {
            return (value is Values.DateTime) ||
                (value is Date);
        }

        /// <summary>
        /// Shows whether the current <see cref="DateTimeProperty"/>
        /// is a date field.
        /// </summary>
        public bool IsDate
        {
            get { return Value is Date; }            
            // Converts using the current DateTime, so turning a date-with-time into a date keeps
            // the full DateTime inside the Date.
            set
            {
                if (value)
                    Value = new Date(DateTime);
                else
                    Value = new Values.DateTime(DateTime);
            }
        }
        /// <summary>
        /// Gets or sets the time zone for the current <see cref="DateTimeProperty"/>
        /// </summary>        
        public TimeZone TimeZone
        {
            get { return timeZone; }
            // Every existing TZID is dropped first, so setting null or a zone without an Id leaves
            // no TZID at all.
            set
            {
                timeZone = value;
                // remove the old TZID if it exists
                Parameters.RemoveAll(TzId.PropertyName);

                if (timeZone?.Id != null)
                {
                    var tzid = new TzId(timeZone.Id.Text);
                    Parameters.Add(tzid);
                }
            }
        }
        /// <summary>
        /// Gets or sets the date and time value for the property.
        /// </summary>
        /// <remarks>
        /// If this property is not a date or date/time and it is non-null, a <see cref="InvalidCastException"/>
        /// exception will be thrown.
        /// </remarks>
        public System.DateTime DateTime
        {
            get
            {
                // Casts by kind; any other value kind throws InvalidCastException.
                return IsDate ?
                    ((Date)Value).Value :
                    ((Values.DateTime)Value).Value;
            }
            // Keeps the current kind: a date property stays a date whatever time the new value
            // holds.
            set
            {
                if (IsDate)
                    Value = new Date(value);
                else
                    Value = new Values.DateTime(value);
            }
        }
    }
}
