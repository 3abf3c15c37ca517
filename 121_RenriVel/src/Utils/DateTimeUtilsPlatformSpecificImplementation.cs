/*
 * Supplies culture-dependent date text and patterns, reading CultureInfo.CurrentCulture on every
 * call rather than caching anything. The year-free patterns start from the shared DateTimeUtils
 * patterns and strip the year from them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace RenriVel.Utils;

internal class DateTimeUtilsPlatformSpecificImplementation : IDateTimeUtilsPlatformSpecificImplementation
{
    public string NoDateString => "No date";

    public CultureInfo PreferredCulture => CultureInfo.CurrentCulture;

    public string GetShortDateWithoutYearPattern()
    {
        // Trim removes 'y' only at the ends, so "dd.MM.yyyy" becomes "dd.MM.", and with separator
        // "." the next step cuts this to "dd.MM".
        string shortDatePattern = DateTimeUtils.GetShortDatePattern().Trim('y');
        string dateSeparator = CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator;
        if ((dateSeparator.Length > 0) && shortDatePattern.EndsWith(dateSeparator))
            shortDatePattern = shortDatePattern.Remove(shortDatePattern.Length - dateSeparator.Length);

        return shortDatePattern;
    }

    public string GetLongDateWithoutYearPattern()
    {
        // This follows the same steps as the short pattern, applied to the long date pattern.
        string longDatePattern = DateTimeUtils.GetLongDatePattern().Trim('y');
        string dateSeparator = CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator;
        if ((dateSeparator.Length > 0) && longDatePattern.EndsWith(dateSeparator))
            longDatePattern = longDatePattern.Remove(longDatePattern.Length - dateSeparator.Length);

        return longDatePattern;
    }

    public string GetWeekDaySymbolShortest(DateTime date)
    {
        // DayOfWeek runs from Sunday = 0, matching the order of ShortestDayNames, so the cast
        // indexes the array directly.
        return CurrentDateTimeFormat.ShortestDayNames[(int)date.DayOfWeek];
    }

    public string GetWeekDaySymbolShort(DateTime date)
    {
        return string.Format("{0:ddd}", date);
    }

    public string GetWeekDaySymbol(DateTime date)
    {
        // Gives the full day name in the current culture, passed through FirstLetterUpper.
        return date.ToString("dddd").FirstLetterUpper();
    }

    public string[] WeekDaySymbols => CurrentDateTimeFormat.DayNames;

    public string[] MonthSymbols => CurrentDateTimeFormat.MonthNames;

    public DateTimeFormatInfo CurrentDateTimeFormat => CultureInfo.CurrentCulture.DateTimeFormat;

    public string ToSafeString(DateTime dateTime, string format)
    {
        return DateTimeUtils.ToSafeString(dateTime, format, PreferredCulture);
    }

    /// <summary>
    /// There is nothing to clear, because every member reads the current culture at call time.
    /// </summary>
    public void ClearCachedData()
    {
    }
}
