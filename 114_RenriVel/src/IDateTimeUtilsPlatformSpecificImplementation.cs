/*
 * Platform hooks for date display: culture, year-free date patterns, weekday and month names, the
 * text for a missing date and ToSafeString conversion. ClearCachedData drops whatever the
 * implementation has cached.
 */
using System;
using System.Globalization;

namespace RenriVel
{
	public interface IDateTimeUtilsPlatformSpecificImplementation
	{
		string NoDateString { get; }
		CultureInfo PreferredCulture { get; }

		string GetShortDateWithoutYearPattern();
		string GetLongDateWithoutYearPattern();
		string GetWeekDaySymbolShortest(DateTime date);
		string GetWeekDaySymbolShort(DateTime date);
		string GetWeekDaySymbol(DateTime date);

		string[] WeekDaySymbols { get; }
		string[] MonthSymbols { get; }

		DateTimeFormatInfo CurrentDateTimeFormat { get; }

		string ToSafeString(DateTime dateTime, string format);

		void ClearCachedData();
	}
}
