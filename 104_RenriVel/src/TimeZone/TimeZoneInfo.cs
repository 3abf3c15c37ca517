using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Globalization;
using System.Reflection;
using RenriVel.iCalendar;
using RenriVel.Schedule.Recurrence;
using System.Security.Cryptography;

namespace RenriVel.TimeZone
{
    /// <summary>
    /// Represents any time zone object.
    /// </summary>
    /// <remarks>
    /// A time zone has any number of observances, each of which may or may not be recurring.
    /// The time of an observance is derived from a recurrence rule applied to a local onset time
    /// which occurs at a specified UTC offset. A time zone may be converted to an iCalendar
    /// VTIMEZONE component.
    /// </remarks>
    public class TimeZoneInfo
    {
        /// <summary>
        /// Used internally to identify a time zone.
        /// </summary>
        internal long timeZoneId;

        /// <summary>
        /// Identifier of the time zone.
        /// </summary>
        private string id;

        /// <summary>
        /// Display name of the time zone.
        /// </summary>
        private string timeZoneName;

        /// <summary>
        /// iCalendar representation of the time zone.
        /// </summary>
        private RenriVel.iCalendar.TimeZone calendarTimeZone;

        /// <summary>
        /// SHA1 Hash class used to hash the serialized text of a time zone and return
        /// a string name for it.
        /// </summary>
        static SHA1 hashClass = new SHA1CryptoServiceProvider();

        /// <summary>
        /// Define time zone for UTC calculations.
        /// </summary>
        private static TimeZoneInfo utcTimeZone = new TimeZoneInfo(-1);

        /// <summary>
        /// Define floating time zone.  
        /// This time zone actually uses the reference time from the UTC time zone, but
        /// assumes no offset.
        /// </summary>
        private static TimeZoneInfo floatingTimeZone = new TimeZoneInfo(-2);

        /// <summary>
        /// Represents the local time zone.
        /// </summary>
        private static TimeZoneInfo localTimeZone = new TimeZoneInfo();

        /// <summary>
        /// Returns information about the changes of onsets in the local time zone.
        /// </summary>
        /// <remarks>
        /// The values are structured as follows:
        /// 
        ///			1 - daylight start month
        ///			2 - daylight start day of week
        ///			3 - daylight start week of month
        ///			4 - daylight start hour
        ///			5 - daylight start minute
        ///			6 - daylight start second
        ///			9 - standard start month
        ///			10- standard start day of week
        ///			11- standard start week of month
        ///			12- standard start hour
        ///			13- standard start minute
        ///			14- standard start second
        ///			16- daylight offset in minutes
        /// </remarks>
        internal static short[] nativeGetDaylightChanges()
        {
            // The private native method takes no arguments on runtime major version 2 and the
            // current year on later runtimes, so the argument list has to match the running CLR.
            if (System.Environment.Version.Major == 2)
            {
                object value = System.Type.GetType("System.CurrentSystemTimeZone").InvokeMember("nativeGetDaylightChanges", BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase, null, null, new object[] { });
                return (short[])value;
            }
            else
            {
                object value = System.Type.GetType("System.CurrentSystemTimeZone").InvokeMember("nativeGetDaylightChanges", BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase, null, null,
                    new object[] { System.DateTime.UtcNow.Year });
                return (short[])value;
            }
        }

        /// <summary>
        /// Returns the daylight savings time name.
        /// </summary>
        internal static string nativeGetDaylightName()
        {
            return (string)System.Type.GetType("System.CurrentSystemTimeZone").InvokeMember("nativeGetDaylightName", BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase, null, null, new object[] { });
        }

        /// <summary>
        /// Returns the standard time zone name.
        /// </summary>
        internal static string nativeGetStandardName()
        {
            return (string)System.Type.GetType("System.CurrentSystemTimeZone").InvokeMember("nativeGetStandardName", BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase, null, null, new object[] { });
        }

        /// <summary>
        /// Returns the local time zone offset in minutes.
        /// </summary>
        internal static int nativeGetTimeZoneMinuteOffset()
        {
            return (int)System.Type.GetType("System.CurrentSystemTimeZone").InvokeMember("nativeGetTimeZoneMinuteOffset", BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase, null, null, new object[] { });
        }

        /// <summary>
        /// Create a time zone given a time zone identifier number
        /// </summary>
        public TimeZoneInfo(long timeZoneId) : this(timeZoneId, null)
        {
        }

        public TimeZoneInfo(RenriVel.iCalendar.TimeZone timeZone) : this(0, timeZone)
        {
        }

        private List<Observance> observances = new List<Observance>(2);

        public TimeZoneInfo(long timeZoneId, RenriVel.iCalendar.TimeZone timeZone)
        {
            this.timeZoneId = timeZoneId;
            this.calendarTimeZone = timeZone;

            // Set defaults.
            this.id = timeZoneId == -1 ? "Etc/UTC" : "Floating";

            if (timeZone != null)
            {
                // Look for observances.
                foreach (Component component in timeZone.Components)
                {
                    // Observance starting time 
                    IProperty pStart = component.Properties.Find("DTSTART");
                    // Only DTSTART, TZOFFSETFROM, TZOFFSETTO and the component TZID are required;
                    // a missing one throws FormatException naming the property.
                    if (pStart == null || !(pStart.Values[0] is DateTimeValue))
                        throw new System.FormatException("DTSTART");
                    System.DateTime start = ((DateTimeValue)pStart.Values[0]).DateTimeData;

                    // Offset from UTC
                    IProperty pOffsetFrom = component.Properties.Find("TZOFFSETFROM");
                    if (pOffsetFrom == null)
                        throw new System.FormatException("TZOFFSETFROM");
                    TimeSpan offsetFrom = ((UTCOffsetValue)pOffsetFrom.Values[0]).OffsetData;

                    // Offset to UTC
                    IProperty pOffsetTo = component.Properties.Find("TZOFFSETTO");
                    if (pOffsetTo == null)
                        throw new System.FormatException("TZOFFSETTO");
                    TimeSpan offsetTo = ((UTCOffsetValue)pOffsetTo.Values[0]).OffsetData;
                    
                    // Recurrence rule.
                    IProperty pRecurrenceRule = component.Properties.Find("RRULE");
                    ObservanceRecurringItem onsetItem = new ObservanceRecurringItem(start,
                        (pRecurrenceRule == null ? null: ((RecurValue)pRecurrenceRule.Values[0]).Rule));
                    IRecurrenceRule recurrenceRule = onsetItem.Recurrence;

                    // Observance name.
                    IProperty pName = component.Properties.Find("TZNAME");
                    // A component without TZNAME gets an empty name.
                    string name = (pName == null ? "" : ((TextValue)pName.Values[0]).TextData);

                    // Add the rule in.
                    observances.Add(new Observance(
                        component.Name == "STANDARD" ? ObservanceType.Standard : ObservanceType.DaylightSaving,
                        recurrenceRule, 
                        start, 
                        offsetFrom, 
                        offsetTo, 
                        name));
                }

                // Identifier
                IProperty pTzid = timeZone.Properties.Find("TZID");
                if (pTzid == null)
                    throw new System.FormatException("TZID");
                this.id = this.timeZoneName = ((TextValue)pTzid.Values[0]).TextData;
            }
        }

        private TimeZoneInfo(string id, string displayName, Observance[] observances)
        {
            this.id = id;
            timeZoneName = displayName;
            this.observances = new List<Observance>(observances);
        }

        public TimeZoneInfo()
        {
            observances = new List<Observance>(2);

            // Make observances.
            short[] daylightChanges = nativeGetDaylightChanges();
            TimeSpan offset = new System.TimeSpan((long)nativeGetTimeZoneMinuteOffset() * TimeSpan.TicksPerMinute);
            string standardName = nativeGetStandardName();
            if (daylightChanges != null)
            {
                // Week numbers of 5 and above mean counting from the end of the month.
                int n = daylightChanges[3] < 5 ? daylightChanges[3] : -(daylightChanges[3] - 4);
                // Only the hour, minute and second matter here; the date 1970-01-01 is just an
                // anchor so the yearly rule generates onsets from 1970.
                DateTime daylightOnsetTime = new DateTime(1970, 1, 1, daylightChanges[4], daylightChanges[5], daylightChanges[6]);
                ObservanceRecurringItem onsetItem = new ObservanceRecurringItem(daylightOnsetTime, new RecurrenceRuleComposer(null,
                    /* Frequency             */   RecurrenceFrequency.Yearly,
                    /* Until                 */   DateTime.MinValue,
                    /* Occurrences           */   0,
                    /* Interval              */   1,
                    /* WeekStart             */   null,
                    /* Seconds               */   null,
                    /* Minutes               */   null,
                    /* WeekDayNum            */   new WeekDayNum[] { new WeekDayNum(n, (System.DayOfWeek)daylightChanges[2]) },
                    /* MonthDays             */   null,
                    /* YearDays              */   null,
                    /* WeekNumbers           */   null,
                    /* MonthNumbers          */   new int[] { (int)daylightChanges[1] },
                    /* SetPositions          */   null,
                    /* ExceptionDates        */   null,
                    /* RecurrenceDates       */   null,
                    /* RecurrenceStart       */   DateTime.MinValue,
                    /* RecurrenceWeekDay     */   DayOfWeek.Sunday));
                IRecurrenceRule recurrenceRuleDaylightSavingsOnset = onsetItem.Recurrence as IRecurrenceRule;
                string daylightName = nativeGetDaylightName();

                // Find the onset of the first daylight savings time item.
                foreach (DateTime onset in onsetItem.Recurrence.GenerateOccurrences(new TimeInterval[] {new TimeInterval(System.DateTime.MinValue, System.DateTime.MaxValue)}, 1))
                {
                    daylightOnsetTime = onset;
                    break;
                }

                // Daylight savings time offset.
                TimeSpan daylightOffset = offset + new TimeSpan(daylightChanges[16] * TimeSpan.TicksPerMinute);

                // Standard onset rule.
                n = daylightChanges[11] < 5 ? daylightChanges[11] : -(daylightChanges[11] - 4);
                DateTime standardStartLocalTime = new DateTime(1970, 1, 1, daylightChanges[12], daylightChanges[13], daylightChanges[14]);
                ObservanceRecurringItem standardOnsetItem = new ObservanceRecurringItem(standardStartLocalTime, new RecurrenceRuleComposer(null,
                    /* Frequency             */   RecurrenceFrequency.Yearly,
                    /* Until                 */   DateTime.MinValue,
                    /* Occurrences           */   0,
                    /* Interval              */   1,
                    /* WeekStart             */   null,
                    /* Seconds               */   null,
                    /* Minutes               */   null,
                    /* WeekDayNum            */   new WeekDayNum[] { new WeekDayNum(n, (System.DayOfWeek)daylightChanges[10]) },
                    /* MonthDays             */   null,
                    /* YearDays              */   null,
                    /* WeekNumbers           */   null,
                    /* MonthNumbers          */   new int[] { (int)daylightChanges[9] },
                    /* SetPositions          */   null,
                    /* ExceptionDates        */   null,
                    /* RecurrenceDates       */   null,
                    /* RecurrenceStart       */   DateTime.MinValue,
                    /* RecurrenceWeekDay     */   DayOfWeek.Sunday));
                IRecurrenceRule recurrenceRuleStandardTimeOnset = standardOnsetItem.Recurrence as IRecurrenceRule;

                // Calculate the onset of standard time
                DateTime standardTimeOnset = standardStartLocalTime;
                foreach (DateTime onset in standardOnsetItem.Recurrence.GenerateOccurrences(new TimeInterval[] { new TimeInterval(System.DateTime.MinValue, System.DateTime.MaxValue) }, 1))
                {
                    standardTimeOnset = onset;
                    break;
                }
         
                // Each observance built here gets its recurrence rule from one native rule block
                // but its start time and name from the other block.
                this.observances.Add(new Observance(ObservanceType.Standard, recurrenceRuleStandardTimeOnset, daylightOnsetTime, daylightOffset, offset, daylightName));
                this.observances.Add(new Observance(ObservanceType.DaylightSaving, recurrenceRuleDaylightSavingsOnset, standardTimeOnset, offset, daylightOffset, standardName));
            }
            else
            {
                // No daylight savings time.
                this.observances.Add(new Observance(ObservanceType.Standard, null, new System.DateTime(1970, 1, 1, 0, 0, 0, 0), offset, offset, standardName));
            }
            this.timeZoneName = standardName;

            // Store id.
            try
            {
                // The TimeZoneKeyName value is the preferred identifier; it can carry trailing NUL
                // characters, which are cut off before use.
                using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\TimeZoneInformation", false))
                {
                    if (registryKey != null)
                    {
                        id = registryKey.GetValue("TimeZoneKeyName") as string;
                        if (id != null)
                        {
                            int nullIndex = id.IndexOf('\0');

                            if (nullIndex >= 0)
                                id = id.Substring(0, nullIndex);

                            return;
                        }
                    }
                }

                // Without TimeZoneKeyName, the first zone whose standard name matches the system's
                // is taken as the identifier.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Time Zones", false))
                {
                    if (key != null)
                    {
                        foreach (string tempId in key.GetSubKeyNames())
                        {
                            using (RegistryKey tzKey = key.OpenSubKey(tempId))
                            {
                                if (tzKey != null && object.Equals(tzKey.GetValue("Std"), standardName))
                                {
                                    id = tempId;
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Security.SecurityException)
            {
                // Unable to fetch time zone Id.
            }

            // Id is never null afterwards; it is empty when the registry could not be read or held
            // no match.
            id = id ?? string.Empty;
        }

        /// <summary>
        /// Find time zone given its identifier.
        /// </summary>
        public static TimeZoneInfo FindSystemTimeZoneById(string id)
        {
            // The local zone is checked first so its cached instance is reused; "UTC" maps to the
            // built-in UTC zone rather than a registry entry.
            if (TimeZoneInfo.Local.Id == id)
            {
                return TimeZoneInfo.Local;
            }
            else if (id == "UTC")
            {
                return TimeZoneInfo.Utc;
            }

            // If we can't find it in the registry, give up:
            using (RegistryKey tzRegValue = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Time Zones\" + id, false))
            {
                if (tzRegValue != null)
                    return FromRegistryKey(id, tzRegValue);
            }

            // An id with no registry key under Time Zones throws TimeZoneNotFoundException.
            throw new TimeZoneNotFoundException();
        }

        /// <summary>
        /// Raw interpretation of time for UTC timezone conversion.
        /// </summary>
        private class Observance
        {
            private ObservanceType type;
            private IRecurrenceRule recurrenceRule;
            private DateTime start;
            private TimeSpan offsetFrom;
            private TimeSpan offsetTo;
            private string name;

            /// <summary>
            /// Standard onset or daylight savings onset.
            /// </summary>
            public ObservanceType Type
            {
                get { return type; }
                set { type = value; }
            }
            
            public IRecurrenceRule RecurrenceRule
            {
                get { return recurrenceRule; }
                set { recurrenceRule = value; }
            }

            public DateTime Start
            {
                get { return start; }
                set { start = value; }
            }
            
            public TimeSpan OffsetFrom
            {
                get { return offsetFrom; }
                set { offsetFrom = value; }
            }

            public TimeSpan OffsetTo
            {
                get { return offsetTo; }
                set { offsetTo = value; }
            }

            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            public Observance(ObservanceType type, IRecurrenceRule recurrenceRule, DateTime start, TimeSpan offsetFrom, TimeSpan offsetTo, string name)
            {
                this.type = type;
                this.recurrenceRule = recurrenceRule;
                this.start = start;
                this.offsetFrom = offsetFrom;
                this.offsetTo = offsetTo;
                this.name = name;
            }

            /// <summary>
            /// Returns how long after its most recent onset the given time falls, searching
            /// occurrences from one year before the time; when no onset lies at or before the time
            /// and onsetInFuture is set, the window extends one year forward so an upcoming onset
            /// gives a negative span. Non-recurring observances measure from Start, which can also
            /// be negative.
            /// </summary>
            public TimeSpan GetSpanAfterOnset(DateTime time, bool onsetInFuture)
            {
                if (recurrenceRule != null && recurrenceRule.Frequency != RecurrenceFrequency.None)
                {
                    // Clamping at year 1 and year 9999 avoids AddYears throwing when the time is
                    // near the ends of the DateTime range.
                    DateTime start = time.Year > 1 ? time.AddYears(-1) : DateTime.MinValue;
                    DateTime end = time.Year < DateTime.MaxValue.Year ? time.AddYears(onsetInFuture ? 1 : 0) : time;

                    List<DateTime> dates = recurrenceRule.GenerateOccurrences(new TimeInterval[] { new TimeInterval(start, end) }, int.MaxValue);
                    // A rule whose only onsets are more than a year back, such as a registry rule
                    // that ended years ago, yields nothing in the one-year window, so the search
                    // is repeated from DateTime.MinValue.
                    if (dates.Count == 0 && !start.Equals(DateTime.MinValue))
                        dates = recurrenceRule.GenerateOccurrences(new TimeInterval[] { new TimeInterval(DateTime.MinValue, end) }, int.MaxValue);
                    if (dates.Count > 0)
                        return time - dates[dates.Count - 1];
                    // TimeSpan.MaxValue marks "no onset found", so callers comparing with
                    // less-than never pick this observance.
                    return TimeSpan.MaxValue;
                }
                else
                {
                    return time - start;
                }
            }
        }

        /// <summary>
        /// Used to implement IRecurringItem for time zone observances.
        /// </summary>
        private class ObservanceRecurringItem : IRecurringItem
        {
            private RecurrenceRuleComposer recurrence;
            private DateTime start;
            private DateTime end;

            /// <param name="start">
            /// Local start time of event.
            /// </param>
            public ObservanceRecurringItem(DateTime start, IRecurrenceRule recurrence)
            {
                this.start = start;
                if (recurrence == null)
                    this.recurrence = new RecurrenceRuleComposer(this);
                else
                    this.recurrence = new RecurrenceRuleComposer(this, recurrence);

                // The rule starts at the onset time, and the boundary handler then replaces start
                // and end with the bounds the composer calculates.
                this.recurrence.RecurrenceStart = start;
                this.recurrence.BoundariesChanged += new EventHandler<ItemBoundaryArgs>(recurrence_BoundariesChanged);
                this.recurrence.CalculateRuleBoundaries();
            }

            private void recurrence_BoundariesChanged(object sender, ItemBoundaryArgs e)
            {
                start = e.StartBoundary;
                end = e.EndBoundary;
            }

            public DateTime Start
            {
                get { return start; }
                set { throw new NotSupportedException(); }
            }

            public DateTime StartUtc
            {
                get { return start; }
                set { throw new NotSupportedException(); }
            }

            public DateTime StartLocal
            {
                get { return start; }
                set { throw new NotSupportedException(); }
            }

            public TimeZoneInfo StartTimeZone
            {
                // Onset times are local clock times with no zone of their own, so the item reports
                // floating time.
                get { return TimeZoneInfo.Floating; }
                set { throw new NotSupportedException(); }
            }

            public DateTime End
            {
                get { return end; }
                set { throw new NotSupportedException(); }
            }

            public DateTime EndUtc
            {
                get { return end; }
                set { throw new NotSupportedException(); }
            }

            public DateTime EndLocal
            {
                get { return end; }
                set { throw new NotSupportedException(); }
            }

            public TimeZoneInfo EndTimeZone
            {
                get { return TimeZoneInfo.Floating; }
                set { throw new NotSupportedException(); }
            }

            public IRecurringItem ParentItem
            {
                get { throw new NotSupportedException(); }
            }

            public RecurringItemType Type
            {
                get { return RecurringItemType.Recurring; }
            }

            public IRecurrenceRule Recurrence
            {
                get { return recurrence; }
            }

            public DateTime RecurrenceId
            {
                get { throw new NotSupportedException(); }
                set { throw new NotSupportedException(); }
            }

            public DateTime RecurrenceIdUtc
            {
                get { throw new NotSupportedException(); }
                set { throw new NotSupportedException(); }
            }

            public TimeZoneInfo RecurrenceIdTimeZone
            {
                get { throw new NotSupportedException(); }
                set { throw new NotSupportedException(); }
            }
        }

        /// <summary>
        /// Kind of onset of an observance.
        /// </summary>
        private enum ObservanceType
        {
            /// <summary>
            /// The onset is for standard time.
            /// </summary>
            Standard = 0,

            /// <summary>
            /// The onset is for daylight savings time.
            /// </summary>
            DaylightSaving = 1,
        }

        /// <summary>
        /// Converts a time that is expressed in UTC 
        /// into the equivalent time in this time zone.
        /// </summary>
        /// <param name="time">The UTC System.DateTime.</param>
        public DateTime ConvertTimeFromUtc(DateTime time)
        {
            if (time == DateTime.MaxValue || time == DateTime.MinValue)
            {
                return time;
            }

            if (timeZoneId == -1)
            {
                // UTC
                return DateTime.SpecifyKind(time, DateTimeKind.Utc);
            }
            else if (timeZoneId == -2)
            {
                // Floating time.
                return DateTime.SpecifyKind(time, DateTimeKind.Unspecified);
            }

            try
            {
                Observance observance = null;
                TimeSpan minSpan = TimeSpan.MaxValue;
                foreach (Observance possible in observances)
                {
                    // Note that GetSpanAfterOnset can return a negative value.
                    TimeSpan span = possible.GetSpanAfterOnset(time + possible.OffsetFrom, false);
                    if (span < minSpan)
                    {
                        observance = possible;
                        minSpan = span;
                    }
                }

                // observance stays null only when every observance returned TimeSpan.MaxValue, so
                // the second pass, which lets onsets up to a year ahead count, runs only then.
                if (observance != null)
                    return DateTime.SpecifyKind(time + observance.OffsetTo, DateTimeKind.Unspecified);

                // Look for onsets in the future.
                foreach (Observance possible in observances)
                {
                    // Note that GetSpanAfterOnset can return a negative value.
                    TimeSpan span = possible.GetSpanAfterOnset(time + possible.OffsetFrom, true);
                    if (span < minSpan)
                    {
                        observance = possible;
                        minSpan = span;
                    }
                }

                if (observance != null)
                    return DateTime.SpecifyKind(time + observance.OffsetTo, DateTimeKind.Unspecified);
            }
            catch (ArgumentOutOfRangeException)
            {
                return time;
            }

            return DateTime.SpecifyKind(time, DateTimeKind.Unspecified);
        }

        /// <summary>
        /// Converts a time that is expressed in terms of this time zone 
        /// into the equivalent time in UTC.
        /// </summary>
        /// <param name="time">Input time</param>
        public DateTime ConvertTimeToUtc(DateTime time)
        {
            if (time == DateTime.MaxValue || time == DateTime.MinValue)
            {
                return time;
            }

            if (timeZoneId == -1)
            {
                // UTC
                return DateTime.SpecifyKind(time, DateTimeKind.Utc);
            }
            else if (timeZoneId == -2)
            {
                // Floating time.
                return DateTime.SpecifyKind(time, DateTimeKind.Utc);
            }

            try
            {
                Observance observance = null;
                TimeSpan minSpan = TimeSpan.MaxValue;
                foreach (Observance possible in observances)
                {
                    // Note that GetSpanAfterOnset can return a negative value.
                    TimeSpan span = possible.GetSpanAfterOnset(time, false);
                    if (span < minSpan)
                    {
                        observance = possible;
                        minSpan = span;
                    }
                }

                if (observance != null)
                    return DateTime.SpecifyKind(time - observance.OffsetTo, DateTimeKind.Utc);

                // Look for onsets in the future.
                foreach (Observance possible in observances)
                {
                    // Note that GetSpanAfterOnset can return a negative value.
                    TimeSpan span = possible.GetSpanAfterOnset(time, true);
                    if (span < minSpan)
                    {
                        observance = possible;
                        minSpan = span;
                    }
                }

                if (observance != null)
                    return DateTime.SpecifyKind(time - observance.OffsetTo, DateTimeKind.Utc);
            }
            catch (ArgumentOutOfRangeException)
            {
                return time;
            }

            return DateTime.SpecifyKind(time, DateTimeKind.Utc);
        }

        /// <summary>
        /// Converts the time to the equivalent Local DateTime.
        /// </summary>
        /// <param name="time">The time to convert, expressed in this time zone.</param>
        public DateTime ConvertTimeToLocalTimeZone(DateTime time)
        {
            return DateTime.SpecifyKind(ConvertTimeToTimeZone(time, Local), DateTimeKind.Local);
        }

        /// <summary>
        /// Converts a time that is expressed in terms of the source time zone 
        /// into the equivalent time in destination timeZone.
        /// </summary>
        public DateTime ConvertTimeToTimeZone(DateTime time, TimeZoneInfo targetTimeZone)
        {
            if (time == DateTime.MaxValue || time == DateTime.MinValue)
            {
                return time;
            }

            if (targetTimeZone.TimeZoneId == -1)
            {
                return this.ConvertTimeToUtc(time);
            }
            else if (targetTimeZone.TimeZoneId == -2)
            {
                // Floating time keeps the same clock time.
                return DateTime.SpecifyKind(time, DateTimeKind.Unspecified);
            }

            // Id 0 is shared by every zone built from a calendar component, so equal ids mean the
            // same zone only when they are nonzero.
            if (timeZoneId != 0 && targetTimeZone.TimeZoneId == timeZoneId)
            {
                return time;
            }
            else if (timeZoneId == -1)
            {
                // Convert from UTC.
                return targetTimeZone.ConvertTimeFromUtc(time);
            }
            else if (timeZoneId == -2)
            {
                // Source is floating time, just assume the time is already what we want.
                return DateTime.SpecifyKind(time, DateTimeKind.Unspecified);
            }
            else
            {
                // Any other pair is converted through UTC, so both zones' observances are applied.
                return targetTimeZone.ConvertTimeFromUtc(this.ConvertTimeToUtc(time));
            }
        }

        /// <summary>
        /// Indicates whether the current TimeZoneInfo object has the same time zone record 
        /// as a TimeZoneInfo object that is passed in.
        /// </summary>
        /// <param name="obj">
        /// A TimeZoneInfo object to compare to this instance.
        /// </param>
        /// <returns>
        /// True if both time zone records are the same.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj is TimeZoneInfo)
            {
                TimeZoneInfo timeZone = (TimeZoneInfo)obj;
                // The built-in UTC and floating zones compare by their negative ids; all other
                // zones compare by display name only.
                if (this.timeZoneId < 0 || timeZone.timeZoneId < 0)
                    return this.timeZoneId == timeZone.timeZoneId;
                else
                    return timeZone.TimeZoneName == this.TimeZoneName;
            }
            else
            {
                return base.Equals(obj);
            }
        }

        /// <summary>
        /// Retrieves a hash code for this TimeZoneInfo instance.
        /// </summary>
        /// <returns>
        /// An integer hash function that has been calculated for the serialized form of this time zone.
        /// </returns>
        public override int GetHashCode()
        {
            // Return timeZoneId if there really is a timeZoneId.
            if (timeZoneId < 0)
                return (int)timeZoneId;

            // Return hash code from text.
            return this.TimeZone.Compose().GetHashCode();
        }

        /// <summary>
        /// Describes the time zone.
        /// </summary>
        public string Id
        {
                get { return id; }
        }

        /// <summary>
        /// Gets the internal identifier of this time zone.
        /// </summary>
        public long TimeZoneId
        {
                get { return timeZoneId; }
        }

        /// <summary>
        /// Gets the name of a time zone.
        /// </summary>
        public string TimeZoneName
        {
            get { return timeZoneName; }
        }      

        /// <summary>
        /// Gets the iCalendar VTIMEZONE representation of this time zone object.
        /// </summary>
        /// <remarks>
        /// A component is created for every observance of the time zone.
        /// </remarks>
        public RenriVel.iCalendar.TimeZone TimeZone
        {
            get
            {
                // UTC and floating zones are never written as VTIMEZONE and return null here;
                // other zones build the component once and cache it.
                if (calendarTimeZone == null && PersistTimeZone)
                {
                    // Create calendarTimeZone.
                    calendarTimeZone = new RenriVel.iCalendar.TimeZone();

                    // Assign observances to time zone entry.
                    foreach (Observance item in observances)
                    {
                        // Create a new component for observance.
                        Component component = new Component(item.Type == ObservanceType.Standard ? "STANDARD" : "DAYLIGHT");

                        // Observance starting time 
                        component.Properties.Add(new Property("DTSTART", new IValue[] 
                        { 
                            new DateTimeValue(item.Start)
                        }));

                        // Offset from UTC
                        component.Properties.Add(new Property("TZOFFSETFROM", new IValue[] 
                        { 
                            new UTCOffsetValue(item.OffsetFrom) 
                        }));

                        // Offset to UTC
                        component.Properties.Add(new Property("TZOFFSETTO", new IValue[] 
                        { 
                            new UTCOffsetValue(item.OffsetTo) 
                        }));

                        // Recurrence rule.
                        if (item.RecurrenceRule != null)
                            component.Properties.Add(new Property("RRULE", new IValue[] 
                            { 
                                new RecurValue(item.RecurrenceRule)
                            }));

                        // Observance name.
                        component.Properties.Add(new Property("TZNAME", new IValue[] 
                        { 
                            new TextValue(item.Name, false) 
                        }));

                        // Add component to calendarTimeZone.
                        calendarTimeZone.Components.Add(component);
                    }
                    
                    // Identifier.
                    string olsonName;
                    // The identifier prefers a known Olson name, then the display name, and
                    // otherwise the hash of the composed text so unnamed zones still get a stable
                    // TZID.
                    if (TimeZoneConvert.TryGetOlsonName(this, out olsonName))
                    {
                        calendarTimeZone.TimeZoneId = olsonName;
                    }
                    else if (string.IsNullOrEmpty(TimeZoneName))
                    {
                        // Create hash.
                        calendarTimeZone.TimeZoneId = calendarTimeZone.Compose().GetHashCode().ToString();
                    }
                    else
                    {
                        calendarTimeZone.TimeZoneId = TimeZoneName;
                    }
                }

                // Return the calendar time zone now that it's formed.
                return calendarTimeZone;
            }
        }

        /// <summary>
        /// Indicates whether to persist the TimeZone property of this object.
        /// </summary>
        public bool PersistTimeZone
        {
            get { return timeZoneId != -1 && timeZoneId != -2; }
        }

        /// <summary>
        /// Gets the TimeZoneInfo object for Universal Coordinated Time.
        /// </summary>
        public static TimeZoneInfo Utc
        {
            get { return utcTimeZone; }
        }

        /// <summary>
        /// Gets the TimeZoneInfo object for floating time.
        /// </summary>
        public static TimeZoneInfo Floating
        {
            get { return floatingTimeZone; }
        }

        /// <summary>
        /// Gets the TimeZoneInfo object for local time.
        /// </summary>
        public static TimeZoneInfo Local
        {
            get { return localTimeZone; }
        }

        private static TimeZoneInfo FromRegistryKey(string id, RegistryKey registryKey)
        {
            NativeMethods.RegistryTimeZoneInformation defaultTimeZoneInformation = new NativeMethods.RegistryTimeZoneInformation(registryKey.GetValue("TZI", null, RegistryValueOptions.None) as byte[]);

            List<Observance> observances = new List<Observance>();

            string displayName = registryKey.GetValue("Display") as string ?? id;
            string standardName = registryKey.GetValue("Std") as string ?? id;
            string daylightName = registryKey.GetValue("Dlt") as string ?? id;

            // With a Dynamic DST key, each yearly entry adds its own pair of observances; the
            // first entry is stretched back to year 1 and the last forward to 9999 so every year
            // is covered.
            RegistryKey dynamicTimeZoneKey = registryKey.OpenSubKey("Dynamic DST", false);
            if (dynamicTimeZoneKey != null)
            {
                // These values are read as DWORDs, and the cast throws if either is missing.
                int firstYear = (int)dynamicTimeZoneKey.GetValue("FirstEntry");
                int lastYear = (int)dynamicTimeZoneKey.GetValue("LastEntry");

                for (int year = firstYear; year <= lastYear; year++)
                {
                    byte[] valueData = dynamicTimeZoneKey.GetValue(year.ToString(CultureInfo.InvariantCulture)) as byte[];
                    if (valueData != null)
                    {
                        int startYear = (year == firstYear ? 1 : year);
                        int endYear = (year == lastYear ? 9999 : year);

                        NativeMethods.RegistryTimeZoneInformation tzi = new NativeMethods.RegistryTimeZoneInformation(valueData);

                        TimeZoneInfo.ParseObservances(observances,
                            tzi,
                            standardName,
                            daylightName,
                            startYear,
                            endYear);
                    }
                }
            }
            else
            {
                ParseObservances(observances, defaultTimeZoneInformation, standardName, daylightName, 1, 9999);
            }

            return new TimeZoneInfo(id, displayName, observances.ToArray());
        }

        private static Observance SystemTimeToObservance(NativeMethods.RegistryTimeZoneInformation tzi, NativeMethods.SystemTime onset, string name, ObservanceType observanceType, int startYear, int endYear)
        {
            // A nonzero year in the onset means a one-off date rather than a yearly rule, so the
            // observance gets no recurrence.
            if (onset.Year != 0)
            {
                // Absolute time rule.
                DateTime time = new DateTime(
                    onset.Year,
                    onset.Month,
                    onset.Day,
                    onset.Hour,
                    onset.Minute,
                    onset.Second,
                    onset.Milliseconds);

                return new Observance(observanceType,
                    null,
                    time,
                    new TimeSpan(((-(tzi.Bias + (observanceType == ObservanceType.DaylightSaving ? (int)tzi.StandardBias : (int)tzi.DaylightBias))) * TimeSpan.TicksPerMinute)),
                    new TimeSpan(((-(tzi.Bias + (observanceType == ObservanceType.DaylightSaving ? (int)tzi.DaylightBias : (int)tzi.StandardBias))) * TimeSpan.TicksPerMinute)),
                    name);
            }
            
            // Recurring time rule.
            int n = onset.Day < 5 ? onset.Day : -(onset.Day - 4);
            DateTime time2 = new DateTime(startYear, 1, 1, onset.Hour, onset.Minute, onset.Second);
            ObservanceRecurringItem onsetItem = new ObservanceRecurringItem(time2, new RecurrenceRuleComposer(null,
                /* Frequency             */ RecurrenceFrequency.Yearly,
                /* Until                 */ new DateTime(endYear, 12, 31),
                /* Occurrences           */ 0,
                /* Interval              */ 1,
                /* WeekStart             */ null,
                /* Seconds               */ null,
                /* Minutes               */ null,
                /* WeekDayNum            */ new WeekDayNum[] { new WeekDayNum(n, (System.DayOfWeek)onset.DayOfWeek) },
                /* MonthDays             */ null,
                /* YearDays              */ null,
                /* WeekNumbers           */ null,
                /* MonthNumbers          */ new int[] { onset.Month },
                /* SetPositions          */ null,
                /* ExceptionDates        */ null,
                /* RecurrenceDates       */ null,
                /* RecurrenceStart       */ DateTime.MinValue,
                /* RecurrenceWeekDay     */ DayOfWeek.Sunday));
            
            return new Observance(observanceType,
                startYear == endYear ? null : onsetItem.Recurrence,
                onsetItem.Recurrence.GenerateOccurrences(new TimeInterval[] { new TimeInterval(System.DateTime.MinValue, System.DateTime.MaxValue) }, 1)[0],
                new TimeSpan(((-(tzi.Bias + (observanceType == ObservanceType.DaylightSaving ? (int)tzi.StandardBias : (int)tzi.DaylightBias))) * TimeSpan.TicksPerMinute)),
                new TimeSpan(((-(tzi.Bias + (observanceType == ObservanceType.DaylightSaving ? (int)tzi.DaylightBias : (int)tzi.StandardBias))) * TimeSpan.TicksPerMinute)),
                name);
        }

        /// <summary>
        /// Makes new records within a given set of observances. 
        /// </summary>
        /// <param name="startYear">First year the observances apply to.</param>
        /// <param name="endYear">Last year the observances apply to.</param>
        private static void ParseObservances(List<Observance> observances, NativeMethods.RegistryTimeZoneInformation tzi, string standardName, string daylightName, int startYear, int endYear)
        {
            // Two rules are parsed out for daylight savings
            // time and standard time.
            if (tzi.DaylightDate.Month != 0)
            {
                observances.Add(SystemTimeToObservance(tzi, tzi.DaylightDate, daylightName, ObservanceType.DaylightSaving, startYear, endYear));
                observances.Add(SystemTimeToObservance(tzi, tzi.StandardDate, standardName, ObservanceType.Standard, startYear, endYear));
            }

            // One single rule for standard date & time.
            else
            {
                TimeSpan offset = new System.TimeSpan(((-(tzi.Bias + tzi.StandardBias) * TimeSpan.TicksPerMinute)));
                DateTime time = new DateTime(startYear, 1, 1, 0, 0, 0, 0);
                // A yearly rule with no month or weekday repeats on January 1 of every year from
                // startYear to endYear.
                ObservanceRecurringItem onsetItem = new ObservanceRecurringItem(time, new RecurrenceRuleComposer(null,
                    /* Frequency             */ RecurrenceFrequency.Yearly,
                    /* Until                 */ new DateTime(endYear, 12, 31),
                    /* Occurrences           */ 0,
                    /* Interval              */ 1,
                    /* WeekStart             */ null,
                    /* Seconds               */ null,
                    /* Minutes               */ null,
                    /* WeekDayNum            */ null,
                    /* MonthDays             */ null,
                    /* YearDays              */ null,
                    /* WeekNumbers           */ null,
                    /* MonthNumbers          */ null,
                    /* SetPositions          */ null,
                    /* ExceptionDates        */ null,
                    /* RecurrenceDates       */ null,
                    /* RecurrenceStart       */ DateTime.MinValue,
                    /* RecurrenceWeekDay     */ DayOfWeek.Sunday));

                observances.Add(new Observance(ObservanceType.Standard,
                    onsetItem.Recurrence,
                    time,
                    offset,
                    offset,
                    standardName));
            }
        }
    }
}
