/*
 * Decodes an appointment's binary recurrence structure into a RecurrencePattern. Parse reads fixed
 * offsets first: two 16-bit signature values, frequency, pattern type, calendar type, first
 * date-time and period. It then reads a block whose length depends on the pattern type, followed
 * by end type, occurrence count, first day of week, two counted date lists, and the start and end
 * dates. Each enumerated field goes through a helper that throws ArgumentException for an unknown
 * value, and each date is a count of minutes after 1601-01-01. Integers are read with BitConverter
 * in the machine's byte order, and lastIdx tells the caller where the structure ended.
 */
using RenriVel.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace RenriVel.Import.Pst;

#nullable disable
#pragma warning disable SA1615 // Element return value should be documented

/// <summary>
/// Parser for recurrence from Outlook mail.
/// </summary>
/// <seealso href="https://msdn.microsoft.com/en-us/library/windows/desktop/ms724950.aspx" />
[SuppressMessage("csharpsquid", "S125", Justification = "Some commented code is for later debug")]
[SuppressMessage("csharpsquid", "S1427", Justification = "Radix is needed")]

public class RecurrencePatternParser
{
    /// <summary>
    /// Parses specified byte[] data looking for 'RecurrencePattern Structure' data.
    /// </summary>
    /// <param name="data">
    /// The byte[] data to parse.
    /// This must be what is saved as 'PidLidAppointmentRecur' property in tag 0x8216.
    /// </param>
    /// <param name="lastIdx">
    /// The lastly processed index in 'data' array.
    /// </param>
    /// <returns>
    /// A decoded RecurrencePattern class.
    /// </returns>
    /// <exception cref="System.ArgumentException">
    /// Thrown when the data to parse is not proper, such as:
    /// -There is no RecurrencePattern Structure;
    /// -Data contain unknown fields of specified RecurrencePattern structure;
    /// -TimeZoneStruct is not proper.
    /// </exception>
    public static RecurrencePattern Parse(byte[] data, out int lastIdx)
    {
        // Offsets are fixed up to the period. Bytes 0 and 2 hold the signature values, 4 the
        // frequency, 6 the pattern type, 8 the calendar type, 10 the first date-time and 14 the
        // period. A buffer too short for a field makes BitConverter throw.
        short reader2 = BitConverter.ToInt16(data, 0);
        short writer2 = BitConverter.ToInt16(data, 2);

        // lastIdx stays 4 while parsing, which is the value every trace below reports. It takes
        // the final offset only just before returning.
        lastIdx = 4;

        // The data is rejected only when neither of the two signature values is 0x3004.
        if (reader2 != 0x3004 && writer2 != 0x3004)
        {
            throw new ArgumentException("Value is not RecurrentPattern structure");
        }

        ReportTrace("Parsing started", lastIdx, data.Length);
        RecurFrequency recurFrequency = GetRecurFrequency(data, 4);
        PatternType patternType = GetPatternType(data, 6);
        // The calendar type is read after the pattern type because a zero calendar value means
        // Hijri for the Hj pattern types and Gregorian otherwise.
        System.Globalization.Calendar calendarType = GetCalendarType(data, patternType, 8);

        int firstDateTime = BitConverter.ToInt32(data, 10);

        int period = BitConverter.ToInt32(data, 14);

        period = AdjustPeriod(period, recurFrequency);

        ReportTrace("Period parsed", lastIdx, data.Length);

        // Let's skip SlidingFlag
        int idx = 22;

        // Bytes 18 to 21 are not read, so parsing resumes at offset 22. Fields a pattern type does
        // not carry stay zero.
        byte specificDayOfWeek = 0;
        int specificDayOfMonth = 0;
        OccurrenceType specificOccurrenceType = (OccurrenceType)0;

        // The pattern-specific block takes 0 bytes for Day, 4 for Week, 4 for the month-day types
        // and 8 for the Nth types. For Week and the Nth types, only the first byte of the 4-byte
        // day-of-week field is kept.
        switch (patternType)
        {
            case PatternType.Day:
                break;
            case PatternType.Week:
                specificDayOfWeek = data[idx];
                idx += 4;
                break;
            case PatternType.Month:
            case PatternType.MonthEnd:
            case PatternType.HjMonth:
            case PatternType.HjMonthEnd:
                specificDayOfMonth = BitConverter.ToInt32(data, idx);
                idx += 4;
                break;
            case PatternType.MonthNth:
            case PatternType.HjMonthNth:
                specificDayOfWeek = data[idx];

                idx += 4;

                specificOccurrenceType = GetSpecificOccurrenceType(data, idx);
                idx += 4;
                break;
        }

        // After the block come end type, occurrence count and first day of week, 4 bytes each. For
        // a weekly pattern with no deleted or modified dates, these sit at 26, 30 and 34. The
        // deleted count is at 38, the modified count at 42, the start at 46 and the end at 50, and
        // lastIdx becomes 54.
        EndType endType = GetEndType(data, idx);
        idx += 4;

        int occuranceCount = BitConverter.ToInt32(data, idx);
        idx += 4;

        DayOfWeek firstDayOfWeek = GetFirstDayOfWeek(data, idx);
        ReportTrace("FirstDayOfWeek parsed", lastIdx, data.Length);

        idx += 4;

        int deletedInstanceCount = BitConverter.ToInt32(data, idx);
        idx += 4;

        // The list stays null when the count is zero or negative, so callers must check for null
        // rather than emptiness. Each entry is a 4-byte minute count.
        List<DateTime> deletedDates = null;

        for (int i = 0; i < deletedInstanceCount; i++)
        {
            DateTime date = GetDateFrom1601(data, idx);

            if (deletedDates == null)
            {
                deletedDates = [];
            }

            deletedDates.Add(date);

            idx += 4;
        }

        ReportTrace("DeletedDates parsed", lastIdx, data.Length);

        // The modified dates use the same layout, starting right after the last deleted entry.
        int modifiedInstanceCount = BitConverter.ToInt32(data, idx);
        idx += 4;

        List<DateTime> modifiedDates = null;

        for (int i = 0; i < modifiedInstanceCount; i++)
        {
            DateTime date = GetDateFrom1601(data, idx);

            if (modifiedDates == null)
            {
                modifiedDates = [];
            }

            modifiedDates.Add(date);

            idx += 4;
        }

        ReportTrace("ModifiedDates parsed", lastIdx, data.Length);

        DateTime startDate = GetDateFrom1601(data, idx);
        idx += 4;

        // The end date is always decoded and stored, even for NeverEnd or EndAfterNOccurrence, so
        // EndDate on the result is never null.
        DateTime endDate = GetDateFrom1601(data, idx);
        idx += 4;

        // Points just past the end date, where any data following the structure begins.
        lastIdx = idx;

        return new RecurrencePattern
        {
            CalendarType = calendarType,
            DeletedDates = deletedDates,
            EndDate = endDate,
            EndType = endType,
            FirstDateTime = firstDateTime,
            FirstDayOfWeek = firstDayOfWeek,
            ModifiedDates = modifiedDates,
            OccurrenceCount = occuranceCount,
            PatternType = patternType,
            Period = period,
            Reader2 = reader2,
            RecurFrequency = recurFrequency,
            SpecificDayOfMonth = specificDayOfMonth,
            SpecificDayOfWeek = specificDayOfWeek,
            SpecificOccurrenceType = specificOccurrenceType,
            StartDate = startDate,
            Writer2 = writer2,
        };
    }

    /// <summary>
    /// Converts the stored period to the frequency's unit with integer division. For Daily, 2880
    /// minutes give 2 days; for Yearly, 24 months give 2 years and 18 give 1. Monthly and Weekly
    /// values pass through unchanged.
    /// </summary>
    private static int AdjustPeriod(int period, RecurFrequency frequency)
    {
        switch (frequency)
        {
            case RecurFrequency.Daily: // Period / (24 hours * 60 minutes)
                return period / (24 * 60);
            case RecurFrequency.Yearly: // Period / 12
                return period / 12;
            case RecurFrequency.Monthly: // Period
            case RecurFrequency.Weekly: // Period
            default:
                return period;
        }
    }

    /// <summary>
    /// Reads a 16-bit value and accepts only 0x200A to 0x200D, mapped in order to Daily, Weekly,
    /// Monthly and Yearly; anything else throws.
    /// </summary>
    private static RecurFrequency GetRecurFrequency(byte[] data, int startIdx)
    {
        short recurFrequencyVal = BitConverter.ToInt16(data, startIdx);

        if (recurFrequencyVal == 0x200A)
        {
            return RecurFrequency.Daily;
        }
        else if (recurFrequencyVal == 0x200B)
        {
            return RecurFrequency.Weekly;
        }
        else if (recurFrequencyVal == 0x200C)
        {
            return RecurFrequency.Monthly;
        }
        else if (recurFrequencyVal == 0x200D)
        {
            return RecurFrequency.Yearly;
        }
        else
        {
            throw new ArgumentException("Unknown RecurFrequency");
        }
    }

    /// <summary>
    /// Maps the 16-bit pattern type. Values 0x0005 to 0x0009, and any value above 0x000C, throw.
    /// </summary>
    private static PatternType GetPatternType(byte[] data, int startIdx)
    {
        short patternTypeVal = BitConverter.ToInt16(data, startIdx);

        switch (patternTypeVal)
        {
            case 0x0000:
                return PatternType.Day;
            case 0x0001:
                return PatternType.Week;
            case 0x0002:
                return PatternType.Month;
            case 0x0004:
                return PatternType.MonthEnd;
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
    /// Maps the 16-bit calendar type to a .NET Calendar, creating a new instance on each call.
    /// Values with no branch here, such as 0x000D or 0x0010, throw.
    /// </summary>
    private static System.Globalization.Calendar GetCalendarType(byte[] data, PatternType patternType, int startIdx)
    {
        short calendarTypeVal = BitConverter.ToInt16(data, startIdx);

        if (calendarTypeVal == 0x0000)
        {
            if (patternType is PatternType.HjMonth or PatternType.HjMonthEnd or PatternType.HjMonthNth)
            {
                return new HijriCalendar();
            }

            return new GregorianCalendar();
        }
        else if (calendarTypeVal == 0x0001)
        {
            return new GregorianCalendar(GregorianCalendarTypes.Localized);
        }
        else if (calendarTypeVal == 0x0002)
        {
            return new GregorianCalendar(GregorianCalendarTypes.USEnglish);
        }
        else if (calendarTypeVal == 0x0003)
        {
            return new JapaneseCalendar();
        }
        else if (calendarTypeVal == 0x0004)
        {
            return new TaiwanCalendar();
        }
        else if (calendarTypeVal == 0x0005)
        {
            return new KoreanCalendar();
        }
        else if (calendarTypeVal == 0x0006)
        {
            return new HijriCalendar();
        }
        else if (calendarTypeVal == 0x0007)
        {
            return new ThaiBuddhistCalendar();
        }
        else if (calendarTypeVal == 0x0008)
        {
            return new HebrewCalendar();
        }
        else if (calendarTypeVal == 0x0009)
        {
            return new GregorianCalendar(GregorianCalendarTypes.MiddleEastFrench);
        }
        else if (calendarTypeVal == 0x000A)
        {
            return new GregorianCalendar(GregorianCalendarTypes.Arabic);
        }
        else if (calendarTypeVal == 0x000B)
        {
            return new GregorianCalendar(GregorianCalendarTypes.TransliteratedEnglish);
        }
        else if (calendarTypeVal == 0x000C)
        {
            return new GregorianCalendar(GregorianCalendarTypes.TransliteratedFrench);
        }
        else if (calendarTypeVal == 0x000E)
        {
            return new JapaneseLunisolarCalendar();
        }
        else if (calendarTypeVal == 0x000F)
        {
            return new ChineseLunisolarCalendar();
        }
        else if (calendarTypeVal == 0x0014)
        {
            return new KoreanLunisolarCalendar();
        }
        else if (calendarTypeVal == 0x0017)
        {
            return new UmAlQuraCalendar();
        }
        else
        {
            throw new ArgumentException("Unknown Calendar Type");
        }
    }

    /// <summary>
    /// Reads 32 bits. 0xFFFFFFFF is -1 as a signed int, hence the unchecked cast, and it is treated
    /// like 0x2023 as never ending.
    /// </summary>
    private static EndType GetEndType(byte[] data, int startIdx)
    {
        int endTypeVal = BitConverter.ToInt32(data, startIdx);

        if (endTypeVal == 0x00002021)
        {
            return EndType.EndAfterDate;
        }
        else if (endTypeVal == 0x00002022)
        {
            return EndType.EndAfterNOccurrence;
        }
        else if (endTypeVal == 0x00002023 || endTypeVal == unchecked((int)0xFFFFFFFF))
        {
            return EndType.NeverEnd;
        }
        else
        {
            throw new ArgumentException("Unknown EndType");
        }
    }

    /// <summary>
    /// Accepts only 0 to 6, with Sunday first. The explicit switch rejects out-of-range values that
    /// a plain cast to DayOfWeek would let through.
    /// </summary>
    private static DayOfWeek GetFirstDayOfWeek(byte[] data, int startIdx)
    {
        int firstDowVal = BitConverter.ToInt32(data, startIdx);

        switch (firstDowVal)
        {
            case 0:
                return DayOfWeek.Sunday;
            case 1:
                return DayOfWeek.Monday;
            case 2:
                return DayOfWeek.Tuesday;
            case 3:
                return DayOfWeek.Wednesday;
            case 4:
                return DayOfWeek.Thursday;
            case 5:
                return DayOfWeek.Friday;
            case 6:
                return DayOfWeek.Saturday;
            default:
                throw new ArgumentException("Unknown FirstDayOfWeek (FirstDOW)");
        }
    }

    /// <summary>
    /// Operator that converts offset values since 1601-01-01
    /// in minutes to a valid DateTime variable.
    /// </summary>
    /// <param name="data">
    /// The 'data' array with specified 'startIdx'.
    /// </param>
    /// <param name="startIdx">
    /// The starting idx of a valid 4 bytes that represents date.
    /// </param>
    /// <returns>
    /// The converted date.
    /// </returns>
    public static DateTime GetDateFrom1601(byte[] data, int startIdx)
    {
        int minutesSince = BitConverter.ToInt32(data, startIdx);

        // The base has Kind Unspecified, so results carry no time zone; 1440 minutes give one day
        // after the base. A negative count far enough back makes AddMinutes throw
        // ArgumentOutOfRangeException.
        DateTime date = new DateTime(1601, 1, 1);

        return date.AddMinutes(minutesSince);
    }

    /// <summary>
    /// Accepts 1 to 5, where 5 means the last occurrence in the month; zero and any other value
    /// throw.
    /// </summary>
    private static OccurrenceType GetSpecificOccurrenceType(byte[] data, int startIdx)
    {
        int ocTypeVal = BitConverter.ToInt32(data, startIdx);

        switch (ocTypeVal)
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
    /// Writes only under the verbose import switch, appending idx and length as a position out of
    /// the buffer size.
    /// </summary>
    private static void ReportTrace(string message, int idx, int length)
    {
        Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, $"{message}; Parsing state {idx}/{length}", "PST Import - RecurrencePattern");
    }
}
#pragma warning restore SA1615 // Element return value should be documented
