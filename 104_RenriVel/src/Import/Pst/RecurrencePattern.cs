using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

namespace RenriVel.Import.Pst
{
    /// <summary>
    /// Represents structure of recurrence in calendar appointment.
    /// </summary>
    public class RecurrencePattern
    {
        /// <summary>
        /// WriterVersion2.
        /// </summary>
        public int Writer2 { get; set; }

        /// <summary>
        /// ReaderVersion2.
        /// </summary>
        public int Reader2 { get; set; }

        /// <summary>
        /// Gets or sets recur frequency.
        /// </summary>
        public RecurFrequency RecurFrequency { get; set; }

        /// <summary>
        /// Gets or sets pattern type.
        /// </summary>
        public PatternType PatternType { get; set; }

        /// <summary>
        /// Gets or sets calendar type.
        /// </summary>
        public Calendar CalendarType { get; set; }

        /// <summary>
        /// Gets or sets first date time.
        /// </summary>
        public int FirstDateTime { get; set; }

        /// <summary>
        /// Gets or sets period.
        /// <para>This is the interval between events.</para>
        /// <para>For example if the calendar event occurs 
        /// every day this value will be set to 1.</para>
        /// <para>If that same event occurs every 3 days
        /// then this value will be set to 3.</para>
        /// </summary>
        public int Period { get; set; }

        /// <summary>
        /// Gets or sets specific day of week.
        /// </summary>
        public byte SpecificDayOfWeek { get; set; }

        /// <summary>
        /// Gets or sets specific day of month.
        /// </summary>
        public int SpecificDayOfMonth { get; set; }

        /// <summary>
        /// Gets or sets specific occurrence type.
        /// </summary>
        public OccurrenceType SpecificOccurrenceType { get; set; }

        /// <summary>
        /// Gets or sets end type.
        /// </summary>
        public EndType EndType { get; set; }

        /// <summary>
        /// Gets or sets number of occurrence.
        /// </summary>
        public int OccurrenceCount { get; set; }

        /// <summary>
        /// Gets or sets first day of week.
        /// </summary>
        public DayOfWeek FirstDayOfWeek { get; set; }

        /// <summary>
        /// Gets or Sets a list of DateTime values for each event deleted from the calendar.
        /// </summary>
        public List<DateTime> DeletedDates { get; set; }

        /// <summary>
        /// Gets or sets a list of DateTime values for each event modified.
        /// </summary>
        public List<DateTime> ModifiedDates { get; set; }

        /// <summary>
        /// Gets or sets start date of calendar appointment.
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Gets or sets end date.
        /// </summary>
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Gets or sets a list of date and time values for each event in the event series that's been modified.
        /// </summary>
        public RecurrencePatternModifiedInstance[] ModifiedInstances { get; set; }

        /// <summary>
        /// Parses byte array to RecurrentPattern structure.
        /// </summary>
        /// <param name="data">Byte array with RecurrentPattern structure.</param>
        /// <param name="lastIdx">Last index in search for parsing another data.</param>
        /// <exception cref="ArgumentException">Byte array is not RecurrentPattern structure.</exception>
        public void Parse(byte[] data, out int lastIdx)
        {
            // Check if based on signature is RecurrentPattern structure.
            short Writer2 = BitConverter.ToInt16(data, 0);
            // The local Writer2 and Reader2 shadow the properties of the same name, which this
            // method never sets.
            short Reader2 = BitConverter.ToInt16(data, 2);
            lastIdx = 4;
            // Both signature fields must differ from 0x3004 to reject the data; a match in either
            // one alone is enough to go on parsing.
            if (Writer2 != 0x3004 && Reader2 != 0x3004)
            {
                throw new ArgumentException("Value is not RecurrentPattern structure");
            }

            // Start parsing.
            ReportTrace("Parsing started", lastIdx, data.Length);
            // Fixed header layout: frequency at 4 and pattern type at 6 (two bytes each), calendar
            // type at 8, first date time at 10 and period at 14 (four bytes each).
            this.RecurFrequency = this.GetRecurFrequency(data, 4);
            this.PatternType = GetPatternType(data, 6);
            // The pattern type is read first because calendar value 0 resolves to Hijri or
            // Gregorian depending on it.
            this.CalendarType = GetCalendarType(data, this.PatternType, 8);
            this.FirstDateTime = BitConverter.ToInt32(data, 10);
            this.Period = BitConverter.ToInt32(data, 14);
            ReportTrace("Period parsed", lastIdx, data.Length);


            // Parsing from index 22.
            int idx = 22;

            // Parsing structure.
            switch (this.PatternType)
            {
                // A daily pattern has no pattern-specific field, so parsing moves on at index 22
                // without consuming any bytes.
                case PatternType.Day:
                    this.SpecificDayOfWeek = 0;
                    break;

                case PatternType.Week:
                    // Only the low byte of the four-byte field is kept; the day-of-week flags are
                    // assumed to fit in eight bits.
                    this.SpecificDayOfWeek = data[idx];
                    idx += 4;
                    break;

                case PatternType.Month:
                case PatternType.MonthEnd:
                case PatternType.HjMonth:
                case PatternType.HjMonthEnd:
                    this.SpecificDayOfMonth = BitConverter.ToInt32(data, idx);
                    idx += 4;
                    break;

                // Nth patterns carry two four-byte fields, the day-of-week byte and then the
                // occurrence number, eight bytes in all.
                case PatternType.MonthNth:
                case PatternType.HjMonthNth:
                    this.SpecificDayOfWeek = data[idx];
                    idx += 4;
                    this.SpecificOccurrenceType = GetSpecificOccurrenceType(data, idx);
                    idx += 4;
                    break;

            }

            // From here every offset depends on which switch branch ran, so a wrong pattern type
            // shifts all later fields.
            this.EndType = GetEndType(data, idx);
            idx += 4;

            // The count is stored as read, whatever the end type is.
            this.OccurrenceCount = BitConverter.ToInt32(data, idx);
            idx += 4;

            this.FirstDayOfWeek = GetFirstDayOfWeek(data, idx);
            ReportTrace("FirstDayOfWeek parsed", lastIdx, data.Length);
            idx += 4;

            // Parse deleted dates.
            int deleteCount;
            // A count of zero or less skips the loop, leaving DeletedDates null rather than an
            // empty list; callers must check for null.
            deleteCount = BitConverter.ToInt32(data, idx);
            idx += 4;
            for (int i = 0; i < deleteCount; i++)
            {
                DateTime deletedDate = this.GetDateFrom1601(data, idx);
                // The list is only created on the first entry, and entries are appended to any
                // list already assigned before Parse was called.
                if (this.DeletedDates == null)
                {
                    this.DeletedDates = new List<DateTime>();
                }

                this.DeletedDates.Add(deletedDate);
                // Each date is four bytes of minutes, so N deleted dates take 4 * N bytes after
                // the count.
                idx += 4;
            }
            ReportTrace("DeletedDates parsed", lastIdx, data.Length);

            // Parse modified dates.
            int modifiedCount;
            // The same rule applies here: with no modified dates, ModifiedDates stays null.
            modifiedCount = BitConverter.ToInt32(data, idx);
            idx += 4;
            for (int i = 0; i < modifiedCount; i++)
            {
                DateTime modifiedDate = this.GetDateFrom1601(data, idx);
                if (this.ModifiedDates == null)
                {
                    this.ModifiedDates = new List<DateTime>();
                }

                this.ModifiedDates.Add(modifiedDate);
                idx += 4;
            }
            ReportTrace("ModifiedDates parsed", lastIdx, data.Length);

            // Parse Start and End Date.
            this.StartDate = GetDateFrom1601(data, idx);
            idx += 4;
            // EndDate is always assigned here, even for a series that never ends, so a non-null
            // value does not by itself mean the series ends.
            this.EndDate = GetDateFrom1601(data, idx);
            idx += 4;
            // lastIdx only points past the whole structure after a full parse; the trace calls
            // above pass lastIdx, which is still 4, not idx.
            lastIdx = idx;
        }

        /// <summary>
        /// Converts byte array to RecurFrequency enum.
        /// </summary>
        /// <param name="data">Byte array with RecurFrequency data.</param>
        /// <param name="startIdx">Start searching index.</param>
        /// <returns>RecurFrequency enum.</returns>
        /// <exception cref="ArgumentException">Unknown RecurFrequency</exception>
        private RecurFrequency GetRecurFrequency(byte[] data, int startIdx)
        {
            // Any value outside the four known codes throws, which aborts the whole Parse.
            switch (BitConverter.ToInt16(data, startIdx))
            {

                case 0x200A:
                    return RecurFrequency.Daily;

                case 0x200B:

                    return RecurFrequency.Weekly;

                case 0x200C:
                    return RecurFrequency.Monthly;

                case 0x200D:
                    return RecurFrequency.Yearly;

                default:
                    throw new ArgumentException("Unknown RecurFrequency");
            }
        }

        /// <summary>
        /// Converts byte array to PatternType enum.
        /// </summary>
        /// <param name="data">Byte array with PatternType data.</param>
        /// <param name="startIdx">Start searching index.</param>
        /// <returns>PatternType enum.</returns>
        /// <exception cref="ArgumentException">Unknown PatternType.</exception>
        private PatternType GetPatternType(byte[] data, int startIdx)
        {
            switch (BitConverter.ToInt16(data, startIdx))
            {
                case 0x0000:
                    return PatternType.Day;

                case 0x0001:
                    return PatternType.Week;

                case 0x0002:
                    return PatternType.Month;

                case 0x0004:
                    return PatternType.MonthEnd;

                // The cases are not in numeric order; MonthNth is 3 and MonthEnd is 4.
                case 0x0003:
                    return PatternType.MonthNth;

                case 0x000A:
                    return PatternType.HjMonth;

                case 0x000B:
                    return PatternType.HjMonthNth;

                case 0x000C:
                    return PatternType.HjMonthEnd;

                default:
                    throw new ArgumentException("Unknown PatternType");
            }
        }

        /// <summary>
        /// Converts bytes array to Calendar class from System.Globalization namespace.
        /// </summary>
        /// <param name="data">Byte array with CalendarType data.</param>
        /// <param name="patternType">Pattern type.</param>
        /// <param name="startIdx">Start searching index.</param>
        /// <returns>Calendar class instance.</returns>
        /// <exception cref="ArgumentException">Unknown Calendar Type.</exception>
        private Calendar GetCalendarType(byte[] data, PatternType patternType, int startIdx)
        {
            switch (BitConverter.ToInt16(data, startIdx))
            {
                // Zero means the default calendar for the pattern: Hijri for the Hj patterns and
                // Gregorian otherwise.
                case 0x0000:
                    switch (patternType)
                    {
                        case PatternType.HjMonth:
                        case PatternType.HjMonthEnd:
                        case PatternType.HjMonthNth:
                            return new HijriCalendar();

                        default:
                            return new GregorianCalendar();
                    }

                case 0x0001:
                    return new GregorianCalendar(GregorianCalendarTypes.Localized);

                case 0x0002:
                    return new GregorianCalendar(GregorianCalendarTypes.USEnglish);

                case 0x0003:
                    return new JapaneseCalendar();

                case 0x0004:
                    return new TaiwanCalendar();

                case 0x0005:
                    return new KoreanCalendar();

                case 0x0006:
                    return new HijriCalendar();

                case 0x0007:
                    return new ThaiBuddhistCalendar();

                case 0x0008:
                    return new HebrewCalendar();

                case 0x0009:
                    return new GregorianCalendar(GregorianCalendarTypes.MiddleEastFrench);

                case 0x000A:
                    return new GregorianCalendar(GregorianCalendarTypes.Arabic);

                case 0x000B:
                    return new GregorianCalendar(
                        GregorianCalendarTypes.TransliteratedEnglish);

                case 0x000C:
                    return new GregorianCalendar(
                        GregorianCalendarTypes.TransliteratedFrench);

                // Codes 0x0D, 0x10 to 0x13, 0x15 and 0x16 have no case and throw.
                case 0x000E:
                    return new JapaneseLunisolarCalendar();

                case 0x000F:
                    return new ChineseLunisolarCalendar();

                case 0x0014:
                    return new KoreanLunisolarCalendar();

                case 0x0017:
                    return new UmAlQuraCalendar();

                default:
                    throw new ArgumentException("Unknown Calendar Type");
            }
        }

        /// <summary>
        /// Converts byte array to EndType enum.
        /// </summary>
        /// <param name="data">Byte array with EndType data.</param>
        /// <param name="startIdx">Start searching index.</param>
        /// <returns>Returns converted EndType enum.</returns>
        /// <exception cref="ArgumentException">Unknown EndType.</exception>
        private EndType GetEndType(byte[] data, int startIdx)
        {
            // The end type is read as a full four-byte value, unlike frequency and pattern type,
            // which are two bytes.
            switch (BitConverter.ToInt32(data, startIdx))
            {
                case 0x00002021:
                    return EndType.EndAfterDate;

                case 0x00002022:
                    return EndType.EndAfterNOccurrence;

                // Both the 0x2023 code and -1 read as a series with no end.
                case unchecked((int)0x00002023):
                case unchecked((int)0xFFFFFFFF):
                    return EndType.NeverEnd;

                default:
                    throw new ArgumentException("Unknown EndType");
            }
        }

        /// <summary>
        /// Converts byte array to DayOfWeek enum.
        /// </summary>
        /// <param name="data">Byte array with DayOfWeek data.</param>
        /// <param name="startIdx">Start searching index.</param>
        /// <returns>Converted DayOfWeek enum.</returns>
        /// <exception cref="ArgumentException">Unknown FirstDayOfWeek (FirstDOW).</exception>
        private DayOfWeek GetFirstDayOfWeek(byte[] data, int startIdx)
        {
            // The stored value uses the same numbering as DayOfWeek (0 = Sunday through 6 =
            // Saturday); anything outside 0 to 6 throws.
            switch (BitConverter.ToInt32(data, startIdx))
            {
                case 0x00000000:
                    return DayOfWeek.Sunday;

                case 0x00000001:
                    return DayOfWeek.Monday;

                case 0x00000002:
                    return DayOfWeek.Tuesday;

                case 0x00000003:
                    return DayOfWeek.Wednesday;

                case 0x00000004:
                    return DayOfWeek.Thursday;

                case 0x00000005:
                    return DayOfWeek.Friday;

                case 0x00000006:
                    return DayOfWeek.Saturday;

                default:
                    throw new ArgumentException("Unknown FirstDayOfWeek (FirstDOW)");
            }
        }

        /// <summary>
        /// Converts byte array to date.
        /// </summary>
        /// <param name="data">Byte array with data.</param>
        /// <param name="startIdx">Start searching index.</param>
        /// <returns>Returns DateTime object.</returns>
        public DateTime GetDateFrom1601(byte[] data, int startIdx)
        {
            // Parsed value is minute from 1. 1. 1601.
            int minFrom1601 = BitConverter.ToInt32(data, startIdx);

            // Create base date.
            DateTime baseDate = new DateTime(1601, 1, 1);

            // Add minutes to date and return.
            return baseDate.AddMinutes(minFrom1601);
        }

        /// <summary>
        /// Converts byte array to OccurrenceType enum.
        /// </summary>
        /// <param name="data">Byte array with OccurrenceType.</param>
        /// <param name="startIdx">Start searching index.</param>
        /// <returns>Converted OccurrenceType enum.</returns>
        /// <exception cref="ArgumentException">Unknow Occurrence Type.</exception>
        private OccurrenceType GetSpecificOccurrenceType(byte[] data, int startIdx)
        {
            // Value 5 means the last occurrence in the month, not the fifth; 0 and values above 5
            // throw.
            switch (BitConverter.ToInt32(data, startIdx))
            {
                case 1:
                    return OccurrenceType.First;

                case 2:
                    return OccurrenceType.Second;

                case 3:
                    return OccurrenceType.Third;

                case 4:
                    return OccurrenceType.Fourth;

                case 5:
                    return OccurrenceType.Last;

                default:
                    throw new ArgumentException("Unknow Occurrence Type");
            }
        }

        /// <summary>
        /// Reports trace record about parsing state.
        /// </summary>
        /// <param name="message">Trace message.</param>
        /// <param name="idx">Current parsing index.</param>
        /// <param name="length">Total length of data.</param>
        private void ReportTrace(string message, int idx, int length)
        {
            // This only writes when the import switch is set to verbose; the category string
            // groups messages from this parser.
            Trace.WriteLineIf(ImportTrace.TraceSwitch.TraceVerbose,
                $"{message}; Parsing state {idx}/{length}",
                "PST Import - RecurrencePattern");
        }
    }
}
