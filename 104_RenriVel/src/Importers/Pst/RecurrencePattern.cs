/*
 * Decodes a binary recurrence pattern blob into properties such as frequency, pattern type,
 * calendar, end rule, first day of week, deleted and modified occurrence dates, and start and end
 * dates. Parse reads fields at fixed offsets through offset 22, then moves a running index through
 * the pattern-specific part and the variable-length date lists. It reports the index just past the
 * end date through lastIdx. Each Get helper turns one raw field into an enum or calendar and
 * throws ArgumentException on any value it does not list. GetDateFrom1601 is public so the
 * modified-instance parser decodes its dates the same way; that parser also fills
 * ModifiedInstances, Reader2 and Writer2.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using static RenriVel.Utils.Tracing;
using System.Globalization;

namespace RenriVel.Importers.Pst
{
    public class RecurrencePattern
    {
        /// <summary>
        /// Set by RecurrencePatternModifiedInstance.Parse, not by this class;
        /// ParseExtendedException reads it to decide whether each instance carries an extra
        /// size-prefixed block.
        /// </summary>
        public int Writer2
        {
            get;
            set;
        }

        public int Reader2
        {
            get;
            set;
        }

        public RecurFrequency RecurFrequency
        {
            get;
            set;
        }

        public PatternType PatternType
        {
            get;
            set;
        }

        public Calendar CalendarType
        {
            get;
            set;
        }

        /// <summary>
        /// Kept as the raw 32-bit value; Parse does not turn it into a date.
        /// </summary>
        public int FirstDateTime
        {
            get;
            set;
        }

        public int Period
        {
            get;
            set;
        }

        public byte SpecificDayOfWeek
        {
            get;
            set;
        }

        public int SpecificDayOfMonth
        {
            get;
            set;
        }

        public OccurrenceType SpecificOccurrenceType
        {
            get;
            set;
        }

        public EndType EndType
        {
            get;
            set;
        }

        public int OccurrenceCount
        {
            get;
            set;
        }

        public DayOfWeek FirstDayOfWeek
        {
            get;
            set;
        }

        /// <summary>
        /// Stays null when the blob lists no deleted dates, because Parse creates the list only
        /// when adding the first one.
        /// </summary>
        public List<DateTime> DeletedDates
        {
            get;
            set;
        }

        public List<DateTime> ModifiedDates
        {
            get;
            set;
        }

        public DateTime StartDate
        {
            get;
            set;
        }

        /// <summary>
        /// Parse assigns it in every case, even when EndType is NeverEnd, so after Parse it is not
        /// null.
        /// </summary>
        public DateTime? EndDate
        {
            get;
            set;
        }

        public RecurrencePatternModifiedInstance[] ModifiedInstances
        {
            get;
            set;
        }
        
        public void Parse(byte[] data, out int lastIdx)
        {
           

            // The blob must begin with two 16-bit flags, and Parse throws only when neither of
            // them equals 0x3004.
            short readFlag = BitConverter.ToInt16(data, 0);
            short writeFlag = BitConverter.ToInt16(data, 2);
            // lastIdx is an out parameter, so it gets a value here; the real end index is written
            // at the very end.
            lastIdx = 4;

            if (readFlag != 0x3004 && writeFlag != 0x3004)
            {
                throw new ArgumentException("Value is not RecurrentPattern structure");
            }
			
			ReportTrace("Parsing started", lastIdx, data.Length);
			
			// Fixed header layout: frequency at offset 4, pattern type at 6, calendar type at 8
			// (read together with the pattern type), first date-time at 10 and period at 14, both
			// 32-bit. Bytes 18 to 21 are not read, and pattern-specific data starts at 22.
			RecurFrequency = GetRecurFrequency(data, 4);
			PatternType = GetPatternType(data, 6);
			CalendarType = GetCalendarType(data, PatternType, 8);
			FirstDateTime = BitConverter.ToInt32(data, 10);
			Period = BitConverter.ToInt32(data, 14);
			
			ReportTrace("Period parsed", lastIdx, data.Length);
			
			int patternTypeSpecificIdx = 22;

            // The pattern type decides how many bytes follow: none for Day, 4 for Week and the
            // month-day types, 8 for the nth-weekday types. For example, a MonthNth pattern reads
            // the day-of-week byte at 22 and the occurrence at 26, then continues at 30.
            switch (PatternType)
            {
                case PatternType.Day:
                    SpecificDayOfWeek = 0;
                    break;
                case PatternType.Week:
                    // Only the first byte of this 4-byte field is kept, but the index still moves
                    // 4 bytes.
                    SpecificDayOfWeek = data[patternTypeSpecificIdx];
                    patternTypeSpecificIdx += 4;
                    break;
                case PatternType.Month:
                case PatternType.MonthEnd:
                case PatternType.HjMonth:
                case PatternType.HjMonthEnd:
                    SpecificDayOfMonth = BitConverter.ToInt32(data, patternTypeSpecificIdx);
                    patternTypeSpecificIdx += 4;
                    break;
                case PatternType.MonthNth:
                case PatternType.HjMonthNth:
                    SpecificDayOfWeek = data[patternTypeSpecificIdx];
                    patternTypeSpecificIdx += 4;
                    SpecificOccurrenceType = GetSpecificOccurrenceType(data, patternTypeSpecificIdx);
                    patternTypeSpecificIdx += 4;
                    break;
                default:
                    break;
            }

            // End type, occurrence count and first day of week follow as three 32-bit fields,
            // whichever pattern type came before.
            EndType = GetEndType(data, patternTypeSpecificIdx);
            patternTypeSpecificIdx += 4;
            OccurrenceCount = BitConverter.ToInt32(data, patternTypeSpecificIdx);
            patternTypeSpecificIdx += 4;
            FirstDayOfWeek = GetFirstDayOfWeek(data, patternTypeSpecificIdx);
			
			ReportTrace("FirstDayOfWeek parsed", lastIdx, data.Length);
			
            patternTypeSpecificIdx += 4;

            // Each deleted date takes 4 bytes, so a count of 3 moves the index 12 bytes past the
            // count field.
            int deletedInstanceCount = BitConverter.ToInt32(data, patternTypeSpecificIdx);
            patternTypeSpecificIdx += 4;
            int i = 0;
            // A count of zero or less adds nothing and leaves DeletedDates null.
            while (i < deletedInstanceCount)
            {
                DateTime date = GetDateFrom1601(data, patternTypeSpecificIdx);

                if (DeletedDates == null)
                {
                    DeletedDates = new List<DateTime>();
                }

                DeletedDates.Add(date);
                ++i;
                patternTypeSpecificIdx += 4;
            }
			
			ReportTrace("DeletedDates parsed", lastIdx, data.Length);
			
            // The modified-date list has the same layout: a 32-bit count, then 4-byte minute
            // values.
            int modifiedInstanceCount = BitConverter.ToInt32(data, patternTypeSpecificIdx);
            patternTypeSpecificIdx += 4;
            i = 0;
            while (i < modifiedInstanceCount)
            {
                DateTime date = GetDateFrom1601(data, patternTypeSpecificIdx);

                if (ModifiedDates == null)
                {
                    ModifiedDates = new List<DateTime>();
                }

                ModifiedDates.Add(date);
                ++i;
                patternTypeSpecificIdx += 4;
            }
			
			ReportTrace("ModifiedDates parsed", lastIdx, data.Length);
			
            // Start and end dates close the pattern, and lastIdx then points at the first byte
            // after them, where a caller can go on reading.
            StartDate = GetDateFrom1601(data, patternTypeSpecificIdx);
            patternTypeSpecificIdx += 4;
            EndDate = GetDateFrom1601(data, patternTypeSpecificIdx);
            patternTypeSpecificIdx += 4;

            lastIdx = patternTypeSpecificIdx;
        }

        private RecurFrequency GetRecurFrequency(byte[] data, int startIdx)
        {
            // Only the four listed codes are accepted; any other value aborts the whole Parse with
            // ArgumentException.
            short recurFreq = BitConverter.ToInt16(data, startIdx);
            if (recurFreq == 0x200A)
                return RecurFrequency.Daily;
            else if (recurFreq == 0x200B)
                return RecurFrequency.Weekly;
            else if (recurFreq == 0x200C)
                return RecurFrequency.Monthly;
            else if (recurFreq == 0x200D)
                return RecurFrequency.Yearly;
            else
                throw new ArgumentException("Unknown RecurFrequency");
        }

        private PatternType GetPatternType(byte[] data, int startIdx)
        {
            short patternType = BitConverter.ToInt16(data, startIdx);
            // Codes 0x5 to 0x9 and anything above 0xc are not mapped, so they throw.
            if (patternType == 0x0000)
                return PatternType.Day;
            else if (patternType == 0x0001)
                return PatternType.Week;
            else if (patternType == 0x0002)
                return PatternType.Month;
            else if (patternType == 0x0004)
                return PatternType.MonthEnd;
            else if (patternType == 0x0003)
                return PatternType.MonthNth;
            else if (patternType == 0x000a)
                return PatternType.HjMonth;
            else if (patternType == 0x000b)
                return PatternType.HjMonthNth;
            else if (patternType == 0x000c)
                return PatternType.HjMonthEnd;
            else
                throw new ArgumentException("Unknown PatternType");
        }

        private Calendar GetCalendarType(byte[] data, PatternType patternType, int startIdx)
        {
            short calendarType = BitConverter.ToInt16(data, startIdx);
            // A zero code means the default calendar, which depends on the pattern type: Hijri for
            // the three Hj types and Gregorian otherwise. Every non-zero code picks a fixed
            // calendar whatever the pattern type is, and codes 0xD, 0x10 to 0x13, 0x15, 0x16 and
            // anything above 0x17 throw.
            if (calendarType == 0x0000)
            {
                switch (patternType)
                {
                    case PatternType.HjMonth:
                    case PatternType.HjMonthEnd:
                    case PatternType.HjMonthNth:
                        return new System.Globalization.HijriCalendar();

                    default:
                        return new System.Globalization.GregorianCalendar();
                }
            }
            else if (calendarType == 0x0001)
                return new System.Globalization.GregorianCalendar(GregorianCalendarTypes.Localized);
            else if (calendarType == 0x0002)
                return new System.Globalization.GregorianCalendar(GregorianCalendarTypes.USEnglish);
            else if (calendarType == 0x0003)
                return new System.Globalization.JapaneseCalendar();
            else if (calendarType == 0x0004)
                return new System.Globalization.TaiwanCalendar();
            else if (calendarType == 0x0005)
                return new System.Globalization.KoreanCalendar();
            else if (calendarType == 0x0006)
                return new System.Globalization.HijriCalendar();
            else if (calendarType == 0x0007)
                return new System.Globalization.ThaiBuddhistCalendar();
            else if (calendarType == 0x0008)
                return new System.Globalization.HebrewCalendar();
            else if (calendarType == 0x0009)
                return new System.Globalization.GregorianCalendar(GregorianCalendarTypes.MiddleEastFrench);
            else if (calendarType == 0x000A)
                return new System.Globalization.GregorianCalendar(GregorianCalendarTypes.Arabic);
            else if (calendarType == 0x000B)
                return new System.Globalization.GregorianCalendar(GregorianCalendarTypes.TransliteratedEnglish);
            else if (calendarType == 0x000C)
                return new System.Globalization.GregorianCalendar(GregorianCalendarTypes.TransliteratedFrench);
            else if (calendarType == 0x000E)
                return new System.Globalization.JapaneseLunisolarCalendar();
            else if (calendarType == 0x000F)
                return new System.Globalization.ChineseLunisolarCalendar();
            else if (calendarType == 0x0014)
                return new System.Globalization.KoreanLunisolarCalendar();
            else if (calendarType == 0x0017)
                return new System.Globalization.UmAlQuraCalendar();
            else
                throw new ArgumentException("Unknown Calendar Type");
        }

        private EndType GetEndType(byte[] data, int startIdx)
        {
            int end = BitConverter.ToInt32(data, startIdx);
            // Both 0x2023 and -1, all bits set, mean the pattern never ends.
            if (end == 0x2021)
                return EndType.EndAfterDate;
            else if (end == 0x2022)
                return EndType.EndAfterNOccurrence;
            else if (end == 0x2023 || end == -1)
                return EndType.NeverEnd;
            else
                throw new ArgumentException("Unknown EndType");
        }

        private DayOfWeek GetFirstDayOfWeek(byte[] data, int startIdx)
        {
            int dayOfWeek = BitConverter.ToInt32(data, startIdx);
            // Values 0 to 6 map to Sunday through Saturday in the same order as DayOfWeek;
            // anything else throws.
            switch (dayOfWeek)
            {
                case 0x0000:
                    return DayOfWeek.Sunday;
                case 0x0001:
                    return DayOfWeek.Monday;
                case 0x0002:
                    return DayOfWeek.Tuesday;
                case 0x0003:
                    return DayOfWeek.Wednesday;
                case 0x0004:
                    return DayOfWeek.Thursday;
                case 0x0005:
                    return DayOfWeek.Friday;
                case 0x0006:
                    return DayOfWeek.Saturday;
                default:
                    throw new ArgumentException("Unknown FirstDayOfWeek (FirstDOW)");
            }
        }

        /// <summary>
        /// Dates are stored as whole minutes since midnight on 1 January 1601, so 1440 gives 2
        /// January 1601. A negative value large enough to land before year 1 makes AddMinutes throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public DateTime GetDateFrom1601(byte[] data, int startIdx)
        {
            int rawDate = BitConverter.ToInt32(data, startIdx);
            DateTime startDate = new DateTime(1601, 1, 1);
            return startDate.AddMinutes(rawDate);
        }

        private OccurrenceType GetSpecificOccurrenceType(byte[] data, int startIdx)
        {
            // Codes 1 to 4 are First through Fourth and 5 means Last; 0 or anything higher throws.
            switch (BitConverter.ToInt32(data, startIdx))
            {
                case 0x00000001:
                    return OccurrenceType.First;
                case 0x00000002:
                    return OccurrenceType.Second;
                case 0x00000003:
                    return OccurrenceType.Third;
                case 0x00000004:
                    return OccurrenceType.Fourth;
                case 0x00000005:
                    return OccurrenceType.Last;
                default:
                    throw new ArgumentException("Unknow Occurrence Type");
            }
        }
		
		/// <summary>
		/// Writes only when verbose import tracing is on; the line carries the given index and the
		/// total blob length under a fixed category.
		/// </summary>
		private void ReportTrace(string message, int idx, int length)
		{
			Trace.WriteLineIf(ImportTrace.TraceVerbose, String.Format("{0}; Parsing state {1}/{2}", 
				message, idx, length), "PST Import - RecurrencePattern");
		}
    }
}
