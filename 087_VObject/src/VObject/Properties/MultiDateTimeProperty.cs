/*
 * Base for multi-valued properties that carry a list of date-times, each held as a DateTime or
 * Date value, with an optional time zone written to a TZID parameter. The params constructors and
 * the DateTimes setter turn plain System.DateTime values into DateTime values through
 * CreateValues. The getter unwraps either form back to System.DateTime in the same order.
 */
using System.Collections.Generic;
using VObject.CalendarComponents;
using VObject.CalendarParameters;
using VObject.Values;
using DateTime = System.DateTime;

namespace VObject.Properties
{
    public class MultiDateTimeProperty : Property
    {
        private TimeZone timeZone;

        protected MultiDateTimeProperty(string name, params DateTime[] dateTimes) : base(name, CreateValues(dateTimes))
        {
        }

        protected MultiDateTimeProperty(string name, TimeZone timeZone, params DateTime[] dateTimes) : base(name, CreateValues(dateTimes))
        {
            TimeZone = timeZone;
        }

        protected MultiDateTimeProperty(string name, ParameterCollection parameters, params DateTime[] dateTimes) : base(name, parameters, CreateValues(dateTimes))
        {
        }

        protected MultiDateTimeProperty(string name, ParameterCollection parameters, TimeZone timeZone, params DateTime[] dateTimes) : base(name, parameters, CreateValues(dateTimes))
        {
            TimeZone = timeZone;
        }

        protected MultiDateTimeProperty(string name, ParameterCollection parameters, Value[] values) : base(name, parameters, values)
        {
        }

        /// <summary>
        /// Keeps the input order and length. An empty array gives an empty value list, and a null
        /// array throws when Length is read.
        /// </summary>
        private static Value[] CreateValues(DateTime[] dateTimes)
        {
            var values = new List<Value>(dateTimes.Length);
            foreach (var value in dateTimes)
            {
                values.Add(new VObject.Values.DateTime(value));
            }
            return values.ToArray();
        }

        protected override bool IsAllowedValue(Value value)
        {
            return value is VObject.Values.DateTime || value is Date;
        }

        /// <summary>
        /// Tells the base class that this property may hold several values.
        /// </summary>
        protected override bool IsMultiValued
        {
            get
            {
                return true;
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
                // The TZID parameter changes only when a zone is given; assigning null clears the
                // field and leaves the existing parameters as they are.
                if (timeZone != null)
                {
                    var tzid = new TzId(value.Id.Text);
                    Parameters.RemoveAll("TZID");
                    Parameters.Add(tzid);
                }
            }
        }

        public DateTime[] DateTimes
        {
            get
            {
                var dateTimes = new List<DateTime>(Values.Length);
                foreach (var value in Values)
                {
                    // IsAllowedValue admits only DateTime or Date, so any entry that is not a
                    // DateTime is read as a Date.
                    if (value is VObject.Values.DateTime)
                    {
                        dateTimes.Add(((VObject.Values.DateTime)value).Value);
                    }
                    else
                    {
                        dateTimes.Add(((VObject.Values.Date)value).Value);
                    }
                }
                return dateTimes.ToArray();
            }
            set
            {
                // Every new entry is a full DateTime value, so Date entries read earlier come back
                // as DateTime values after a round trip.
                Values = CreateValues(value);
            }
        }

        public override Property Clone()
        {
            // Copies the time zone field onto the clone without rewriting the TZID parameter.
            var copy = base.Clone() as MultiDateTimeProperty;
            copy.timeZone = timeZone;
            return copy;
        }
    }
}
