/*
 * Serializes calendar components, their properties and their values to a TextWriter in iCalendar
 * text form, building on ComponentWriter. WriteCalendar and WriteComponent walk a component tree
 * depth-first, and each property is handed to the inherited WriteProperty together with one shared
 * version. The protected overrides here supply the VALUE type for a value, the default type for a
 * property, the separator between values, the text of each value and the text of address-list
 * parameters. Values are matched by their runtime class and written by helpers that use the shared
 * writer field. Recurrence rules go through a public static method that takes the writer
 * explicitly.
 */
using System;
using System.IO;
using RenriVel.Utils.Text;
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.CalendarProperties;
using RenriVel.VObject.Values;
using Duration = RenriVel.VObject.Values.Duration;

namespace RenriVel.VObject
{
    /// <summary>
    /// A calendar writer.
    /// </summary>
    public class CalendarWriter : ComponentWriter
    {
        /// <summary>
        /// A default-constructed Version shared by every property this writer emits; neither
        /// GetDefaultValueType nor WriteValue here reads its version argument, so nothing in this
        /// class depends on its value.
        /// </summary>
        private static readonly System.Version version = new System.Version();
        private readonly CalendarPropertyFactory propertyFactory;

        public CalendarWriter(TextWriter writer)
            : base(writer)
        {
            // Created once per writer and consulted only by GetDefaultValueType.
            this.propertyFactory = new CalendarPropertyFactory();
        }

        /// <summary>
        /// Writes a calendar.
        /// </summary>
        public void WriteCalendar(Calendar calendar)
        {
            WriteComponent(calendar);
        }

        /// <summary>
        /// Writes a component.
        /// </summary>
        public void WriteComponent(Component component)
        {
            WriteComponentStart(component);

            // Properties
            foreach (var property in component.Properties)
            {
                WriteProperty(property, version);
            }

            // Components
            foreach (var childComponent in component.Components)
            {
                // Recursion makes the walk depth-first: a child's whole subtree, including its own
                // end marker, is written before the next sibling, and the parent's end marker
                // follows all of its children.
                WriteComponent(childComponent);
            }

            WriteComponentEnd(component);
        }

        /// <summary>
        /// Writes a property.
        /// </summary>
        public void WriteProperty(Property property)
        {
            // Writes one property outside any component walk, using the same shared version that
            // WriteComponent uses.
            WriteProperty(property, version);
        }

        /// <summary>
        /// Maps a value's runtime class to the matching VALUE parameter; any class not listed
        /// throws NotSupportedException, and WriteValue handles the same set of classes.
        /// </summary>
        protected override Parameter GetValueType(Value value)
        {
            switch (value)
            {
                case Binary _:
                    return CalendarParameters.ValueType.Binary;
                case Values.Boolean _:
                    return CalendarParameters.ValueType.Boolean;
                case CalAddress _:
                    return CalendarParameters.ValueType.CalAddress;
                case Date _:
                    return CalendarParameters.ValueType.Date;
                case Values.DateTime _:
                    return CalendarParameters.ValueType.DateTime;
                case Duration _:
                    return CalendarParameters.ValueType.Duration;
                case Float _:
                    return CalendarParameters.ValueType.Float;
                case Integer _:
                    return CalendarParameters.ValueType.Integer;
                case Period _:
                    return CalendarParameters.ValueType.Period;
                case Recur _:
                    return CalendarParameters.ValueType.Recur;
                case Text _:
                    return CalendarParameters.ValueType.Text;
                case Values.Time _:
                    return CalendarParameters.ValueType.Time;
                case Values.Uri _:
                    return CalendarParameters.ValueType.Uri;
                case UtcOffset _:
                    return CalendarParameters.ValueType.UtcOffset;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Ignores the version argument and looks the default up by property name alone, so every
        /// version gets the same answer.
        /// </summary>
        protected override Parameter GetDefaultValueType(System.Version version, Property property)
        {
            return this.propertyFactory.GetDefaultValueType(property.Name);
        }

        protected override char GetSeparator(Property property)
        {
            // Geo and RequestStatus properties get ';'; every other property gets ','.
            return property is Geo || property is RequestStatus ? ';' : ',';
        }

        /// <summary>
        /// Unwraps each value class and passes its payload to the matching writer. Period and Recur
        /// are passed whole because their text has several parts, and the recurrence goes through
        /// the static WriteRecurValue with this writer's own TextWriter. Unlisted classes throw
        /// NotSupportedException.
        /// </summary>
        protected override void WriteValue(Value value, System.Version version)
        {
            switch (value)
            {
                case Binary binaryValue:
                    WriteBinaryValue(binaryValue.Value);
                    break;

                case Values.Boolean booleanValue:
                    WriteBooleanValue(booleanValue.Value);
                    break;

                case CalAddress calAddressValue:
                    WriteCalAddressValue(calAddressValue.Address);
                    break;

                case Date dateValue:
                    WriteDateValue(dateValue.Value);
                    break;

                case Values.DateTime dateTimeValue:
                    WriteDateTimeValue(dateTimeValue.Value);
                    break;

                case Duration durationValue:
                    WriteDurationValue(durationValue.Value);
                    break;

                case Float floatValue:
                    WriteFloatValue(floatValue.Value);
                    break;

                case Integer integerValue:
                    WriteIntegerValue(integerValue.Value);
                    break;

                case Period periodValue:
                    WritePeriodValue(periodValue);
                    break;

                case Recur recurValue:
                    WriteRecurValue(writer, recurValue);
                    break;

                case Text textValue:
                    WriteTextValue(textValue.Value);
                    break;

                case Values.Uri uriValue:
                    WriteUriValue(uriValue.Value);
                    break;

                case UtcOffset utcOffsetValue:
                    WriteUtcOffsetValue(utcOffsetValue.Value);
                    break;

                case Values.Time timeValue:
                    WriteTimeValue(timeValue.Value);
                    break;

                default:
                    throw new NotSupportedException();
            }
        }

        protected override void WriteParameterValue(Parameter parameter)
        {
            // Address lists are written as comma-separated, individually double-quoted addresses,
            // so entries X and Y give "X","Y". An empty list writes nothing, and any other
            // parameter is left to the base implementation.
            if (parameter is AddressListParameter addressListParameter)
            {
                var first = true;
                foreach (var value in addressListParameter.Addresses)
                {
                    if (!first)
                    {
                        writer.Write(',');
                    }
                    else
                    {
                        first = false;
                    }

                    writer.Write('"');
                    WriteCalAddressValue(value);
                    writer.Write('"');
                }
            }
            else
            {
                base.WriteParameterValue(parameter);
            }
        }

        #region Privates

        /// <summary>
        /// Writes P[nD][T[nH][nM][nS]], taking the sign once from the tick count and writing every
        /// component as an absolute value; fractions of a second are dropped. For example, 1 day 2
        /// hours 30 minutes gives P1DT2H30M, and minus 90 minutes gives -PT1H30M.
        /// </summary>
        private void WriteDurationValue(TimeSpan value)
        {
            if (value.Ticks < 0)
            {
                this.writer.Write("-P");
            }
            else
            {
                this.writer.Write('P');
            }

            // The day part is also forced when the whole span is under one second in size, so a
            // zero duration becomes P0D rather than a bare P, and 500 ms likewise gives P0D.
            if (value.Days != 0 || Math.Abs(value.TotalSeconds) < 1)
            {
                this.writer.Write(Math.Abs(value.Days));
                this.writer.Write('D');
            }

            if (value.Hours != 0 || value.Minutes != 0 || value.Seconds != 0)
            {
                this.writer.Write("T");
                if (value.Hours != 0)
                {
                    this.writer.Write(Math.Abs(value.Hours));
                    this.writer.Write('H');
                }

                // Minutes are written whenever seconds are, even when they are zero, so 1 hour 5
                // seconds gives PT1H0M5S.
                if (value.Minutes != 0 || value.Seconds != 0)
                {
                    this.writer.Write(Math.Abs(value.Minutes));
                    this.writer.Write('M');
                }

                if (value.Seconds != 0)
                {
                    this.writer.Write(Math.Abs(value.Seconds));
                    this.writer.Write('S');
                }
            }
        }

        /// <summary>
        /// Writes start/end when an end is set and start/duration otherwise, so a two-hour period
        /// without an end ends in /PT2H.
        /// </summary>
        private void WritePeriodValue(Period period)
        {
            WriteDateTimeValue(period.Start);
            this.writer.Write("/");
            if (period.End.HasValue)
            {
                WriteDateTimeValue(period.End.Value);
            }
            else
            {
                WriteDurationValue(period.Duration.Value);
            }
        }

        private void WriteCalAddressValue(System.Uri value)
        {
            this.writer.Write(value.ToString());
        }

        /// <summary>
        /// Static, with the writer passed in, so it runs without a CalendarWriter instance. Parts
        /// come in a fixed order: FREQ first, then UNTIL or COUNT, INTERVAL, the BY lists, and WKST
        /// last. An unlisted frequency writes FREQ= with nothing after it.
        /// </summary>
        public static void WriteRecurValue(TextWriter writer, Recur value)
        {
            writer.WriteM("FREQ=", value.Frequency switch
            {
                RecurrenceFrequency.Secondly => "SECONDLY",
                RecurrenceFrequency.Minutely => "MINUTELY",
                RecurrenceFrequency.Hourly => "HOURLY",
                RecurrenceFrequency.Daily => "DAILY",
                RecurrenceFrequency.Weekly => "WEEKLY",
                RecurrenceFrequency.Monthly => "MONTHLY",
                RecurrenceFrequency.Yearly => "YEARLY",
                _ => string.Empty
            });

            // COUNT or UNTIL
            if (value.Until.HasValue)
            {
                writer.Write(";UNTIL=");
                // UNTIL is written as a date-time when it is UTC or has a time of day, and as a
                // date-only value otherwise, so a local or unspecified value at exactly midnight
                // comes out as a DATE.
                if (value.Until.Value.Kind == DateTimeKind.Utc || value.Until.Value.TimeOfDay.Ticks > 0)
                {
                    ComponentWriter.WriteDateTimeValue(writer, value.Until.Value);
                }
                else
                {
                    ComponentWriter.WriteDateValue(writer, value.Until.Value);
                }
            }
            else if (value.Count.HasValue)
            {
                // This branch is reached only when Until is empty, so a rule holding both writes
                // UNTIL alone.
                writer.Write(";COUNT=");
                writer.Write(value.Count);
            }

            // An interval of 1 is left out; any other value, including 0 or a negative one, is
            // written as it is.
            if (value.Interval != 1)
            {
                writer.Write(";INTERVAL=");
                writer.Write(value.Interval);
            }

            // Each BY part is written only when its array has elements, as a comma-separated list
            // produced by WriteIntArrayValue.
            if (value.BySecond.Length > 0)
            {
                writer.Write(";BYSECOND=");
                WriteIntArrayValue(value.BySecond, writer);
            }

            if (value.ByMinute.Length > 0)
            {
                writer.Write(";BYMINUTE=");
                WriteIntArrayValue(value.ByMinute, writer);
            }

            if (value.ByHour.Length > 0)
            {
                writer.Write(";BYHOUR=");
                WriteIntArrayValue(value.ByHour, writer);
            }

            if (value.ByDay.Length > 0)
            {
                writer.Write(";BYDAY=");
                for (var i = 0; i < value.ByDay.Length; i++)
                {
                    var day = value.ByDay[i];
                    var dayString = DayOfWeekToString(day.Day);

                    if (i > 0)
                    {
                        writer.Write(',');
                    }

                    // A non-default OrderWeek goes in front of the day code, so -1 with Friday
                    // gives -1FR and a list might read MO,-1FR; otherwise only the code is
                    // written.
                    if (day.OrderWeek != default)
                    {
                        writer.Write(day.OrderWeek);
                        writer.Write(dayString);
                    }
                    else
                    {
                        writer.Write(dayString);
                    }
                }
            }

            if (value.ByMonthDay.Length > 0)
            {
                writer.Write(";BYMONTHDAY=");
                WriteIntArrayValue(value.ByMonthDay, writer);
            }

            if (value.ByYearDay.Length > 0)
            {
                writer.Write(";BYYEARDAY=");
                WriteIntArrayValue(value.ByYearDay, writer);
            }

            if (value.ByWeekNo.Length > 0)
            {
                writer.Write(";BYWEEKNO=");
                WriteIntArrayValue(value.ByWeekNo, writer);
            }

            if (value.ByMonth.Length > 0)
            {
                writer.Write(";BYMONTH=");
                WriteIntArrayValue(value.ByMonth, writer);
            }

            if (value.BySetpos.Length > 0)
            {
                writer.Write(";BYSETPOS=");
                WriteIntArrayValue(value.BySetpos, writer);
            }

            // A Monday week start is omitted; any other day is written as its two-letter code.
            if (value.WeekStart != DayOfWeek.Monday)
            {
                writer.Write(";WKST=");
                writer.Write(DayOfWeekToString(value.WeekStart));
            }
        }

        private void WriteUriValue(string value)
        {
            this.writer.Write(value);
        }

        #endregion Privates

        #region Statics

        /// <summary>
        /// A value outside the seven named days yields an empty string.
        /// </summary>
        private static string DayOfWeekToString(DayOfWeek day)
        {
            return day switch
            {
                DayOfWeek.Monday => "MO",
                DayOfWeek.Tuesday => "TU",
                DayOfWeek.Wednesday => "WE",
                DayOfWeek.Thursday => "TH",
                DayOfWeek.Friday => "FR",
                DayOfWeek.Saturday => "SA",
                DayOfWeek.Sunday => "SU",
                _ => string.Empty,
            };
        }

        /// <summary>
        /// Writes the elements comma-separated after converting each one to Int32 with the
        /// invariant culture, so {1, -1, 15} gives 1,-1,15. A null or empty array writes nothing,
        /// and a value outside the Int32 range makes Convert.ToInt32 throw OverflowException.
        /// </summary>
        private static void WriteIntArrayValue<TInput>(TInput[] data, TextWriter writer)
        {
            if (data == null || data.Length == 0)
            {
                return;
            }

            for (var i = 0; i < data.Length; i++)
            {
                var v = data[i];
                if (i > 0)
                {
                    writer.Write(',');
                }

                writer.Write(Convert.ToInt32(v, System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        #endregion Statics
    }
}
