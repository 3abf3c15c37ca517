/*
 * Abstract base for properties that carry a list of date or date-time values and an optional time
 * zone. Constructors turn DateTime arrays into Values.DateTime entries through CreateValues, while
 * the Value[] constructor passes its values on unchanged. The TimeZone setter keeps a TZID
 * parameter in step with the zone's Id. DateTimes unwraps the stored list back into plain DateTime
 * values and reads both Date and Values.DateTime entries.
 */
using System.Collections.Generic;
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Values;
using DateTime = System.DateTime;

namespace RenriVel.VObject.Properties
{
    using RenriVel.VObject.CalendarComponents;
    public abstract class MultiDateTimeProperty
        : Property
    {
        TimeZone timeZone;

        protected MultiDateTimeProperty(string name, params DateTime[] dateTimes)
            : base(name, CreateValues(dateTimes))
        {
        }

        protected MultiDateTimeProperty(string name, TimeZone timeZone, params DateTime[] dateTimes)
            : base(name, CreateValues(dateTimes))
        {
            TimeZone = timeZone;
        }

        protected MultiDateTimeProperty(string name, ParameterCollection parameters, params DateTime[] dateTimes)
            : base(name, parameters, CreateValues(dateTimes))
        {
        }

        protected MultiDateTimeProperty(string name, ParameterCollection parameters, TimeZone timeZone, params DateTime[] dateTimes)
            : base(name, parameters, CreateValues(dateTimes))
        {
            TimeZone = timeZone;
        }

        protected MultiDateTimeProperty(string name, ParameterCollection parameters, Value[] values)
            : base(name, parameters, values)
        { }

        /// <summary>
        /// Wraps every input as Values.DateTime, never as Date, so setting DateTimes turns
        /// date-only entries into date-time entries. An empty array yields an empty list, and a
        /// null array throws NullReferenceException at dateTimes.Length.
        /// </summary>
        private static Value[] CreateValues(DateTime[] dateTimes)
        {
            List<Value> values = new List<Value>(dateTimes.Length);
            foreach (DateTime d in dateTimes)
            {
                values.Add(new Values.DateTime(d));
            }
            return values.ToArray();
        }

        protected override bool IsAllowedValue(Value value)
        {
            return
                value is Values.DateTime ||
                value is Date;
        }

        protected override bool IsMultiValued => true;

        /// <summary>
        /// Gets or sets the time zone for the current <see cref="MultiDateTimeProperty"/>
        /// </summary>        
        public TimeZone TimeZone
        {
            get
            {
                return timeZone;
            }
            set
            {
                timeZone = value;
                // A null zone, or a zone without an Id, updates the field but leaves Parameters
                // untouched, so any earlier TZID stays in place.
                if (timeZone?.Id != null)
                {
                    var tzid = new TzId(timeZone.Id.Text);
                    // Removing first keeps the old TZID from sitting beside the new one.
                    Parameters.RemoveAll(TzId.PropertyName);
                    Parameters.Add(tzid);
                }
            }
        }
        /// <summary>
        /// Gets or sets the date and time values for the property.
        /// </summary>
        /// <remarks>
        /// If this property is not a date or date/time and it is non-null, a <see cref="System.InvalidCastException"/>
        /// exception will be thrown.
        /// </remarks>
        public DateTime[] DateTimes
        {
            get
            {
                List<DateTime> dateTimes = new List<DateTime>(Values.Length);
                foreach (Value v in Values)
                {
                    // Anything that is not Values.DateTime is treated as a Date here, which
                    // matches the two types that IsAllowedValue accepts.
                    if (v is Values.DateTime)
                    {
                        dateTimes.Add(((Values.DateTime)v).Value);
                    }
                    else
                    {
                        dateTimes.Add(((Date)v).Value);
                    }
                }
                return dateTimes.ToArray();
            }
            set => Values = CreateValues(value);
        }
    }
}
