using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using RenriVel.Logging;

namespace RenriVel.Import.Pst;

#nullable disable
#pragma warning disable SA1402 // File may only contain a single type
#pragma warning disable SA1615 // Element return value should be documented

/// <summary>
/// Basic summary of recurrencePattern pamameters.
/// </summary>
public class RecurrencePattern
{
    /// <summary>Fixed value 0x3004.</summary>
    public int Writer2 { get; set; }

    /// <summary>Fixed value 0x3004.</summary>
    public int Reader2 { get; set; }

    /// <summary>Gets used in 		2.2.1.44.2 RecurrencePattern Structure parsing algorithm.</summary>
    public RecurFrequency RecurFrequency { get; init; }

    /// <summary>Gets used in 		2.2.1.44.2 RecurrencePattern Structure parsing algorithm.</summary>
    public PatternType PatternType { get; init; }

    /// <summary>Gets used in 		2.2.1.44.2 RecurrencePattern Structure parsing algorithm.</summary>
    [SuppressMessage("csharpsquid", "S1214", Justification = "Clear code")]
    public System.Globalization.Calendar CalendarType { get; init; }

    /// <summary>
    /// Win32 SYSTEMTIME structure (https://msdn.microsoft.com/pt-pt/library/windows/desktop/ms724950.aspx) that represents the first date-time value to enumerate when this recurrence is applied.
    /// Its wYear field MUST be set to 0x0000,
    /// its wDayOfWeek field MUST be set to zero,
    /// its wMilliseconds field MUST be set to zero,
    /// its wHour field MUST be set using the assocated entries in the FirstDateTime field of the TimeZoneStruct, and
    /// both its wSecond and its wMinute fields MUST be set to zero.
    /// If the Calendar Type is either 0x0009, 0x000C, or 0x000B (which are the French, Lunar Hebrew, and Hijri calendars, respectively),
    /// then its wMonth and wDay fields MUST be set using the associated entries in the the FirstDateTime field of the TimeZoneStruct.
    /// Otherwise, its wMonth and wDay fields MUST be set based on the FirstDateTime field of the TimeZone structure after conversion, as specified in Lunar or Hebrew Calendar Conversions.
    /// The conversion is relative to the Hebrew calendar if Recur Frequency (section 2.2.1.44.2) is 0x200B; otherwise, it is relative to the Lunar calendar.
    /// </summary>
    public int FirstDateTime { get; init; }

    /// <summary>
    /// The interval of the recurrence pattern.
    /// For a daily recurrence the stored minutes are converted to days,
    /// for a yearly recurrence the stored months are converted to years.
    /// </summary>
    public int Period { get; init; }

    /// <summary>
    /// A 32-bit bit field that specifies on which days of the week this recurrence pattern occurs.
    /// This value MUST be zero unless PatternType (section 2.2.1.44.2) is 0x0000 or 0x0001.
    /// Flag bit values are the same as OlDaysOfWeek in [MS-OXOCAL].
    /// If the PatternType field is Week, exactly one day of the week MUST be specified,
    /// and the day of week specified MUST match the day of week given by the FirstDateTime field.
    /// This value MAY be zero if Recur Frequency is 0x200D or 0x200E.
    /// </summary>
    public byte SpecificDayOfWeek { get; init; }

    /// <summary>
    /// A 32-bit signed integer that specifies on what days of the month this recurrence pattern occurs.
    /// This value MUST be zero unless <see cref="PatternType" /> is 0x0002 or 0x0004.
    /// This value MUST NOT be 0 if <see cref="RecurFrequency" /> is 0x200C (Monthly)  only in these cases.
    /// </summary>
    public int SpecificDayOfMonth { get; init; }

    /// <summary>
    /// Gets when <see cref="PatternType" /> is 0x0003.
    /// </summary>
    public OccurrenceType SpecificOccurrenceType { get; init; }

    /// <summary>
    /// A 32-bit unsigned integer that specifies how this recurrence ends.
    /// If this field contains 0x2021, the recurrence MUST end after the information in the EndDate field.
    /// If this field contains 0x2022, it MUST end after the number of occurrences specified in the OccurrenceCount field.
    /// If this field contains 0x2023 or 0xFFFFFFFF, it MUST NOT end.
    /// </summary>
    public EndType EndType { get; init; }

    /// <summary>
    /// A 32-bit signed integer that specifies the number of recurrence instances after which the recurrence series MUST end.
    /// This field MUST be zero unless EndType (section 2.2.1.44.2) field is 0x2022.
    /// Valid values for this field are 0x00000001 through 0x7FFFFFFF (2,147,483,657) inclusive.
    /// </summary>
    public int OccurrenceCount { get; init; }

    /// <summary>
    /// A 32-bit signed integer that specifies the week that MUST be treated as the first day of the week in recurrence calculation.
    /// This field MUST be ignored for all patterns and frequencies except the following:
    ///    1.Weekly pattern with a weekly multiplier that is greater than 1.
    ///    2.A Yearly pattern where YearMask is 0xFFF and the month specified in FirstDateTime is not January.
    ///    3.A MonthNth pattern where the Occurrence Type is 0x00000005 (last week of the month), applied to a monthly series where the monthly multiplier is greater than 1, and the first day of the week affects the first and last week of each month in the recurrence.
    ///    4.A Monthly pattern applied to a monthly series where the monthly multiplier is greater than 1, and the first day of the week affects the first and last week of each month in the recurrence.
    /// This field MUST be set to Sunday (0x00000000) in other cases.
    /// </summary>
    public DayOfWeek FirstDayOfWeek { get; init; }

    /// <summary>
    /// A collection of DateTime values in the range [1601-01-01 00:00:00Z - 4500-12-31 23:59:59Z] that specify dates on which the recurrence deleted exceptions occur.
    /// Null when the recurrence has no deleted instances.
    /// </summary>
    public List<DateTime> DeletedDates { get; init; }

    /// <summary>
    /// A collection of DateTime values in the range [1601-01-01 00:00:00Z - 4500-12-31 23:59:59Z] that specify dates on which the recurrence has modified exceptions.
    /// Null when the recurrence has no modified instances.
    /// </summary>
    public List<DateTime> ModifiedDates { get; init; }

    /// <summary>
    /// The date of the first occurrence of the recurrence.
    /// </summary>
    public DateTime StartDate { get; init; }

    /// <summary>
    /// The date of the last occurrence of the recurrence.
    /// </summary>
    public DateTime? EndDate { get; init; }

    /// <summary>The modified instances of the recurrence.</summary>
    public RecurrencePatternModified[] ModifiedInstances { get; set; }
}
#pragma warning restore SA1402 // File may only contain a single type
#pragma warning restore SA1615 // Element return value should be documented
