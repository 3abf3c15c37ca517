/*
 * Treats any year before 1910 as meaning no year, so month-day values are stored in placeholder
 * years.
 */
using System;

namespace RenriVel.Utils.Text;

public static class YearlessDateUtils
{
    public const int PlaceholderYear = 1604;
    public const int MinimumYearWithMeaning = 1910;
    public const int YearlessReferenceYear = 2000;

    public static bool IsYearlessDate(DateTime date) => date.Year < MinimumYearWithMeaning;

    public static bool HasYear(DateTime date) => !IsYearlessDate(date);

    public static DateTime CreateYearlessDate(int month, int day) 
        => month == 2 && day == 29 ? new(1908, month, day) : new(1909, month, day);

    /// <summary>
    /// 1604 is also a leap year, so February 29 survives.
    /// </summary>
    public static DateTime CreatePlaceholderDate(DateTime date) => new(PlaceholderYear, date.Month, date.Day);
}
