/*
 * Serializes a calendar object tree into xCal XML through one XmlWriter. WriteCalendar opens the
 * icalendar root in the xCal namespace and hands the calendar to WriteComponent, which recurses
 * through nested components and writes a properties block and a components block only when each is
 * non-empty. Each property is routed by its runtime type: Geo, RequestStatus and Xml get dedicated
 * output, and every other property passes its values to WriteValue, which picks a typed element
 * writer. Date, time and duration text comes from shared string helpers, so periods and recurrence
 * rules reuse the same formatting as standalone values.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace RenriVel.VObject
{
    using CalendarProperties;
    using CalendarParameters;
    using Values;
    using Duration = Values.Duration;

    /// <summary>
    /// Provides methods for writing calendars/components/values into xCal format.
    /// </summary>
    public class XmlCalendarWriter
    {
        /// <summary>
        /// Every element and string goes through this writer, so callers must not interleave their
        /// own writes while a calendar is being written.
        /// </summary>
        private XmlWriter writer;

        /// <summary>
        /// Initializes a new instance of the XmlCalendarWriter class with the specified output.
        /// </summary>
        /// <param name="writer">Writer where xCal is written.</param>
        public XmlCalendarWriter(TextWriter writer)
        {
            // Indentation makes the output pretty-printed. The created XmlWriter wraps the
            // TextWriter and is flushed by WriteCalendar but never closed here.
            var settings = new XmlWriterSettings { Indent = true };
            this.writer = XmlWriter.Create(writer, settings);
        }

        /// <summary>
        /// Initializes a new instance of the XmlCalendarWriter class with the specified output.
        /// </summary>
        /// <param name="writer">Writer where xCal is written.</param>
        public XmlCalendarWriter(XmlWriter writer)
        {
            // A caller-supplied XmlWriter is used as given, keeping its own settings.
            this.writer = writer;
        }

        /// <summary>
        /// Writes the specified calendar.
        /// </summary>
        /// <param name="calendar">Calendar to write.</param>
        public void WriteCalendar(Calendar calendar)
        {
            writer.WriteStartElement(null, "icalendar", "urn:ietf:params:xml:ns:icalendar-2.0");

            // The calendar is written like any other component, so its own name becomes the single
            // child element of the root.
            WriteComponent(calendar);
            writer.WriteEndElement();
            // Flush pushes buffered output to the underlying writer; the writer is not closed, so
            // without it text could stay buffered.
            writer.Flush();
        }

        /// <summary>
        /// Recursively writes one component. An empty properties or components list produces no
        /// wrapper element at all, not an empty one.
        /// </summary>
        private void WriteComponent(Component component)
        {
            // Invariant lowercasing gives the same element name on every culture, e.g. "VEVENT"
            // becomes "vevent".
            writer.WriteStartElement(component.Name.ToLowerInvariant());
            if (component.Properties.Count != 0)
            {
                writer.WriteStartElement("properties");
                foreach (var p in component.Properties)
                {
                    WriteProperty(p);
                }
                writer.WriteEndElement();
            }
            if (component.Components.Count != 0)
            {
                writer.WriteStartElement("components");
                foreach (var c in component.Components)
                {
                    WriteComponent(c);
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        private void WriteProperty(Property property)
        {
            // Parameters come before the value elements, matching the xCal layout of a property
            // element.
            writer.WriteStartElement(property.Name.ToLowerInvariant());
            if (property.Parameters.Count != 0)
            {
                writer.WriteStartElement("parameters");
                foreach (var p in property.Parameters)
                {
                    WriteParameter(p);
                }
                writer.WriteEndElement();
            }
            // Type checks run in order, so only the first matching branch writes content for the
            // property.
            if (property is Geo)
            {
                var geo = (Geo)property;
                // Invariant culture keeps "." as the decimal separator whatever the thread culture
                // is.
                writer.WriteElementString("latitude", geo.Latitude.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("longitude", geo.Longitude.ToString(CultureInfo.InvariantCulture));
            }
            else if (property is RequestStatus)
            {
                // Precondition: Text holds at least two entries, or indexing throws. Two entries
                // give code and description; exactly three also give data.
                var parts = ((RequestStatus)property).Text;
                writer.WriteElementString("code", parts[0]);
                writer.WriteElementString("description", parts[1]);
                if (parts.Length == 3)
                {
                    writer.WriteElementString("data", parts[2]);
                }
            }
            else if (property is Xml)
            {
                // WriteRaw inserts the text unescaped, so it must already be a well-formed XML
                // fragment or the output document breaks.
                writer.WriteRaw(((Xml)property).Text);
            }
            else
            {
                // Values are written in list order, one element each; a property with no values
                // yields an element holding only its parameters.
                foreach (var v in property.Values)
                {
                    WriteValue(v);
                }
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Address-list parameters become an element with one cal-address child per address; every
        /// other parameter becomes a single text element holding its raw Value.
        /// </summary>
        private void WriteParameter(Parameter parameter)
        {
            var addressList = parameter as AddressListParameter;
            if (addressList != null)
            {
                writer.WriteStartElement(parameter.Name.ToLowerInvariant());
                foreach (var a in addressList.Addresses)
                {
                    WriteCalAddressValue(a);
                }
                writer.WriteEndElement();
                // Returning here keeps the plain text form from being written as well.
                return;
            }

            writer.WriteElementString(parameter.Name.ToLowerInvariant(), parameter.Value);
        }

        /// <summary>
        /// Dispatches on the runtime value type; the first matching check wins. An unrecognized
        /// type throws NotSupportedException, leaving the already opened elements unclosed in the
        /// output.
        /// </summary>
        private void WriteValue(Value value)
        {
            if (value is Binary)
            {
                WriteBinaryValue(((Binary)value).Value);
            }
            else if (value is Boolean)
            {
                WriteBooleanValue(((Boolean)value).Value);
            }
            else if (value is CalAddress)
            {
                WriteCalAddressValue(((CalAddress)value).Address);
            }
            else if (value is Date)
            {
                WriteDateValue(((Date)value).Value);
            }
            else if (value is DateTime)
            {
                WriteDateTimeValue(((DateTime)value).Value);
            }
            else if (value is Duration)
            {
                WriteDurationValue(((Duration)value).Value);
            }
            else if (value is Float)
            {
                WriteFloatValue(((Float)value).Value);
            }
            else if (value is Integer)
            {
                WriteIntegerValue(((Integer)value).Value);
            }
            else if (value is Period)
            {
                WritePeriodValue((Period)value);
            }
            else if (value is Recur)
            {
                WriteRecurValue((Recur)value);
            }
            else if (value is Text)
            {
                writer.WriteElementString("text", ((Text)value).Value);
            }
            else if (value is Uri)
            {
                WriteUriValue(((Uri)value).Value);
            }
            else if (value is UtcOffset)
            {
                WriteUtcOffsetValue(((UtcOffset)value).Value);
            }
            else if (value is Time)
            {
                WriteTimeValue(((Time)value).Value);
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        private void WriteBinaryValue(byte[] value)
        {
            // Bytes are encoded as Base64 text.
            writer.WriteElementString("binary", Convert.ToBase64String(value));
        }

        private void WriteBooleanValue(bool value)
        {
            // Booleans are written as uppercase TRUE or FALSE.
            writer.WriteElementString("boolean", value ? "TRUE" : "FALSE");
        }

        private void WriteDateValue(System.DateTime value)
        {
            writer.WriteElementString("date", value.ToString("yyyyMMdd"));
        }

        /// <summary>
        /// Joins date and time with "T" in basic format with no separators. "Z" is appended only
        /// for UTC kind, so Local and Unspecified values both come out without a suffix; e.g.
        /// 09:05:07 UTC gives "...T090507Z".
        /// </summary>
        private string DateTimeToString(System.DateTime value)
        {
            string v = value.ToString("yyyyMMdd") + "T" + value.ToString("HHmmss");
            if (value.Kind == DateTimeKind.Utc)
            {
                v += "Z";
            }
            
            return v;
        }
        
        private void WriteDateTimeValue(System.DateTime value)
        {
            writer.WriteElementString("datetime", DateTimeToString(value));
        }

        /// <summary>
        /// Same suffix rule as DateTimeToString, but only the six time digits, e.g. "090507" or
        /// "090507Z".
        /// </summary>
        private string TimeToString(System.DateTime value)
        {
            string v = value.ToString("HHmmss");
            if (value.Kind == DateTimeKind.Utc)
            {
                v += "Z";
            }

            return v;
        }

        private void WriteTimeValue(System.DateTime value)
        {
            writer.WriteElementString("time", TimeToString(value));
        }
        
        /// <summary>
        /// Builds a duration string from the magnitude of each component, with the sign taken from
        /// the tick count. Example: minus one day and two hours gives Days -1 and Hours -2, written
        /// as "-P1DT2H". Fractions of a second are dropped and weeks are never used, so fourteen
        /// days give "P14D".
        /// </summary>
        private string DurationToString(TimeSpan value)
        {
            var v = new StringBuilder(value.Ticks < 0 ? "-P" : "P");

            // Days are also written when the whole span is under one second, so zero or half a
            // second yields "P0D" rather than a bare "P".
            if (value.Days != 0 || Math.Abs(value.TotalSeconds) < 1)
            {
                v.AppendFormat("{0}D", Math.Abs(value.Days));
            }

            if (value.Hours != 0 || value.Minutes != 0 || value.Seconds != 0)
            {
                v.Append("T");
                if (value.Hours != 0)
                {
                    v.AppendFormat("{0}H", Math.Abs(value.Hours));
                }

                // Minutes are kept whenever seconds are present, so one hour and thirty seconds
                // gives "PT1H0M30S".
                if (value.Minutes != 0 || value.Seconds != 0)
                {
                    v.AppendFormat("{0}M", Math.Abs(value.Minutes));
                }

                if (value.Seconds != 0)
                {
                    v.AppendFormat("{0}S", Math.Abs(value.Seconds));
                }
            }

            return v.ToString();
        }
        
        private void WriteDurationValue(TimeSpan value)
        {
            writer.WriteElementString("duration", DurationToString(value));
        }

        private void WritePeriodValue(Period period)
        {
            // Without an end, the start/duration form is used; Duration must then have a value, or
            // reading Value throws.
            if (period.End == null)
            {
                writer.WriteElementString("period", DateTimeToString(period.Start) + "/" + DurationToString(period.Duration.Value));
            }
            else
            {
                writer.WriteElementString("period", DateTimeToString(period.Start) + "/" + DateTimeToString(period.End.Value));
            }
        }

        private void WriteIntegerValue(int value)
        {
            // Invariant culture keeps numbers free of culture-specific signs and separators.
            writer.WriteElementString("integer", value.ToString(CultureInfo.InvariantCulture));
        }

        private void WriteFloatValue(decimal value)
        {
            writer.WriteElementString("float", value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The sign attribute comes from the tick count, so a zero offset is "+". Hour, minute and
        /// second are the TimeSpan components as they are, unpadded; e.g. five hours thirty gives
        /// sign "+", hour 5, minute 30, second 0.
        /// </summary>
        private void WriteUtcOffsetValue(TimeSpan value)
        {
            writer.WriteStartElement("utc-offset");
            writer.WriteAttributeString("sign", value.Ticks < 0 ? "-" : "+");
            writer.WriteElementString("hour", value.Hours.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("minute", value.Minutes.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("second", value.Seconds.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }

        private void WriteCalAddressValue(System.Uri value)
        {
            writer.WriteElementString("cal-address", value.ToString());
        }

        private void WriteUriValue(string value)
        {
            writer.WriteElementString("uri", value);
        }
        
        /// <summary>
        /// Writes recurrence parts in a fixed order: freq, until or count, interval, the by-lists,
        /// then wkst. A frequency outside the switch writes no freq element.
        /// </summary>
        private void WriteRecurValue(Recur value)
        {
            writer.WriteStartElement("recur");
            switch (value.Frequency)
            {
                case RecurrenceFrequency.Secondly:
                    writer.WriteElementString("freq", "SECONDLY");
                    break;
                case RecurrenceFrequency.Minutely:
                    writer.WriteElementString("freq", "MINUTELY");
                    break;
                case RecurrenceFrequency.Hourly:
                    writer.WriteElementString("freq", "HOURLY");
                    break;
                case RecurrenceFrequency.Daily:
                    writer.WriteElementString("freq", "DAILY");
                    break;
                case RecurrenceFrequency.Weekly:
                    writer.WriteElementString("freq", "WEEKLY");
                    break;
                case RecurrenceFrequency.Monthly:
                    writer.WriteElementString("freq", "MONTHLY");
                    break;
                case RecurrenceFrequency.Yearly:
                    writer.WriteElementString("freq", "YEARLY");
                    break;
            }

            // Until takes precedence: when both Until and Count are set, only until is written.
            if (value.Until != null)
            {
                writer.WriteElementString("until", DateTimeToString(value.Until.Value));
            }
            else if (value.Count != null)
            {
                writer.WriteElementString("count", value.Count.Value.ToString(CultureInfo.InvariantCulture));
            }

            // An interval of 1 is omitted as the default.
            if (value.Interval != 1)
            {
                writer.WriteElementString("interval", value.Interval.ToString(CultureInfo.InvariantCulture));
            }

            foreach (var v in value.BySecond)
            {
                writer.WriteElementString("bysecond", v.ToString(CultureInfo.InvariantCulture));
            }

            foreach (var v in value.ByMinute)
            {
                writer.WriteElementString("byminute", v.ToString(CultureInfo.InvariantCulture));
            }
            
            foreach (var v in value.ByHour)
            {
                writer.WriteElementString("byhour", v.ToString(CultureInfo.InvariantCulture));
            }
            
            foreach (var v in value.ByDay)
            {
                writer.WriteStartElement("byday");
                // An ordinal of 0 means no ordinal. Both WriteString calls add to the same text
                // content, so -1 and Friday give "-1FR".
                if (v.OrderWeek != 0)
                {
                    writer.WriteString(v.OrderWeek.ToString(CultureInfo.InvariantCulture));
                }
                writer.WriteString(DayOfWeekToString(v.Day));
                writer.WriteEndElement();
            }
            
            foreach (var v in value.ByMonthDay)
            {
                writer.WriteElementString("bymonthday", v.ToString(CultureInfo.InvariantCulture));
            }

            foreach (var v in value.ByYearDay)
            {
                writer.WriteElementString("byyearday", v.ToString(CultureInfo.InvariantCulture));
            }
            
            foreach (var v in value.ByWeekNo)
            {
                writer.WriteElementString("byweekno", v.ToString(CultureInfo.InvariantCulture));
            }
            
            foreach (var v in value.ByMonth)
            {
                writer.WriteElementString("bymonth", v.ToString(CultureInfo.InvariantCulture));
            }

            foreach (var v in value.BySetpos)
            {
                writer.WriteElementString("bysetpos", v.ToString(CultureInfo.InvariantCulture));
            }

            // Monday is omitted as the default week start.
            if (value.WeekStart != DayOfWeek.Monday)
            {
                writer.WriteElementString("wkst", DayOfWeekToString(value.WeekStart));
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Maps a weekday to its two-letter code, e.g. Wednesday to "WE".
        /// </summary>
        private static string DayOfWeekToString(DayOfWeek day)
        {
            switch (day)
            {
                case DayOfWeek.Monday: return "MO";
                case DayOfWeek.Tuesday: return "TU";
                case DayOfWeek.Wednesday: return "WE";
                case DayOfWeek.Thursday: return "TH";
                case DayOfWeek.Friday: return "FR";
                case DayOfWeek.Saturday: return "SA";
                case DayOfWeek.Sunday: return "SU";
            }
            // Any value outside the seven named days yields an empty string.
            return String.Empty;
        }
    }
}
