/*
 * Static DateTime helpers for the UI: date arithmetic that clamps to DateTime.MinValue or MaxValue
 * instead of throwing, culture-aware formatting, relative "ago" and weekday labels, duration
 * labels and age in years. The clamping helpers either catch ArgumentOutOfRangeException or
 * compare raw tick counts, and pick the bound from the sign of the offset. Most formatting goes
 * through Implementation, one shared IDateTimeUtilsPlatformSpecificImplementation instance. It
 * supplies the current DateTimeFormatInfo, the preferred culture, weekday and month names and the
 * two-argument ToSafeString. The higher-level labelers combine those with Controls_base resource
 * strings. The only other shared state is a one-entry cache of a short date pattern, keyed by the
 * identity of the current DateTimeFormatInfo.
 */
using System;
using System.Globalization;
using RenriVel.Resources.UI;

namespace RenriVel.Utils
{
    /// <summary>
    /// Useful utils for DateTime class.
    /// It solves <see cref="DateTime.AddMonths(int)"/>, AddMinutes and AddDays ArgumentOutOfRangeException
    /// that can occur in situations when possible future dates are out of range.
    /// </summary>
    public static class DateTimeUtils
    {
        /// <summary>
        /// Single shared instance that every culture-dependent member below delegates to, so it
        /// decides the patterns, names and culture the whole class uses.
        /// </summary>
        private static IDateTimeUtilsPlatformSpecificImplementation Implementation = new DateTimeUtilsPlatformSpecificImplementation();
        /// <summary>
        /// One-entry cache for DateTimeToShortDate, holding a derived pattern and the
        /// DateTimeFormatInfo instance it was built from. The null key never matches a real format
        /// object, so the first call always computes the pattern.
        /// </summary>
        private static (string Pattern, System.Globalization.DateTimeFormatInfo Key) shortDateCachedPattern = (string.Empty, null);

        /// <summary>
        /// Adds months and are safe to <see cref="DateTime"/> overflow.
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="months"></param>
        /// <returns></returns>
        public static DateTime AddMonthsSafe(this DateTime dateTime, int months)
        {
            try
            {
                return dateTime.AddMonths(months);
            }
            catch (ArgumentOutOfRangeException)
            {
                // AddMonths throws when the result falls outside the DateTime range. The bound is
                // chosen by the sign of the offset, so DateTime.MaxValue.AddMonthsSafe(1) gives
                // MaxValue and DateTime.MinValue.AddMonthsSafe(-1) gives MinValue.
                return months >= 0 ? DateTime.MaxValue : DateTime.MinValue;
            }
        }

        /// <summary>
        /// Adds minutes and are safe to <see cref="DateTime"/> overflow.
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="minutes"></param>
        /// <returns></returns>
        public static DateTime AddMinutesSafe(this DateTime dateTime, int minutes)
        {
            try
            {
                return dateTime.AddMinutes(minutes);
            }
            catch (ArgumentOutOfRangeException)
            {
                // Same clamping rule as AddMonthsSafe: a zero or positive offset that overflows
                // yields MaxValue, and a negative one yields MinValue.
                return minutes >= 0 ? DateTime.MaxValue : DateTime.MinValue;
            }
        }

        /// <summary>
        /// Adds days and are safe to <see cref="DateTime"/> overflow.
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="days"></param>
        /// <returns></returns>
        public static DateTime AddDaysSafe(this DateTime dateTime, int days)
        {
            try
            {
                return dateTime.AddDays(days);
            }
            catch (ArgumentOutOfRangeException)
            {
                // Clamps an overflowing AddDays the same way, choosing the bound by the sign of
                // days.
                return days >= 0 ? DateTime.MaxValue : DateTime.MinValue;
            }
        }

        /// <summary>
        /// Adds seconds and are safe to <see cref="DateTime"/> overflow.
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="seconds"></param>
        /// <returns></returns>
        public static DateTime AddSecondsSafe(this DateTime dateTime, int seconds)
        {
            try
            {
                // Going below MinValue is answered directly with MinValue, without taking the
                // throw-and-catch path. Other overflows still reach the catch below.
                if (dateTime == DateTime.MinValue && seconds < 0)
                    return DateTime.MinValue;

                return dateTime.AddSeconds(seconds);
            }
            catch (ArgumentOutOfRangeException)
            {
                // The sign of seconds picks the bound, matching the other Add*Safe helpers.
                return seconds >= 0 ? DateTime.MaxValue : DateTime.MinValue;
            }
        }

        /// <summary>
        /// Adds ticks from another date and are safe to <see cref="DateTime"/> overflow.
        /// </summary>
        /// <param name="original"></param>
        /// <param name="add"></param>
        /// <param name="subtract"></param>
        /// <returns></returns>
        public static DateTime SafeAddAndSubtractDate(DateTime original, DateTime add, DateTime subtract)
        {
            // The sum is done on raw ticks. Each operand is at most DateTime.MaxValue.Ticks (about
            // 3.2e18), so original plus add stays under long.MaxValue (about 9.2e18) and the long
            // arithmetic itself cannot overflow. Only original's Kind is kept. For example, with
            // original at 10:00, add at 12:00 and subtract at 11:00 on the same day, the result is
            // 11:00 of original's day.
            return SafeTicksToDate(original.Ticks + add.Ticks - subtract.Ticks, original.Kind);
        }

        /// <summary>
        /// Clamps a tick count into the valid DateTime range before constructing. The clamped
        /// results are the DateTime.MinValue and MaxValue constants, so they carry Unspecified kind
        /// rather than the requested kind.
        /// </summary>
        private static DateTime SafeTicksToDate(long ticks, DateTimeKind kind)
        {
            if (ticks > DateTime.MaxValue.Ticks)
                return DateTime.MaxValue;

            if (ticks < DateTime.MinValue.Ticks)
                return DateTime.MinValue;

            return new DateTime(ticks, kind);
        }

        /// <summary>
        /// Subtracts time span and are safe to <see cref="DateTime"/> overflow.
        /// </summary>
        /// <param name="date"></param>
        /// <param name="span"></param>
        /// <returns></returns>
        public static DateTime DateTimeSafeSubtractTimeSpan(DateTime date, TimeSpan span)
        {
            try
            {
                // Negating TimeSpan.MinValue throws OverflowException, because its magnitude has
                // no positive counterpart. Every other span negates normally.
                span = -span;
            }
            catch (OverflowException)
            {
                // In practice this runs only for TimeSpan.MinValue, whose ticks are negative, so
                // the span becomes TimeSpan.MaxValue. Subtracting the most negative span thus
                // becomes adding the largest positive one, and DateTimeSafeAddTimeSpan clamps the
                // result.
                span = span.Ticks >= 0 ? TimeSpan.MinValue : TimeSpan.MaxValue;
            }

            return DateTimeSafeAddTimeSpan(date, span);
        }

        /// <summary>
        /// Adds time span and are safe to <see cref="DateTime"/> overflow.
        /// </summary>
        /// <param name="date"></param>
        /// <param name="span"></param>
        /// <returns></returns>
        public static DateTime DateTimeSafeAddTimeSpan(DateTime date, TimeSpan span)
        {
            try
            {
                return date + span;
            }
            catch (ArgumentOutOfRangeException)
            {
                // date + span throws ArgumentOutOfRangeException when the result leaves the
                // DateTime range. A non-negative span then clamps to MaxValue and a negative one
                // to MinValue.
                return span.Ticks >= 0 ? DateTime.MaxValue : DateTime.MinValue;
            }
        }

        /// <summary>
        /// To safe string.
        /// </summary>
        /// <param name="dateTime">Date time</param>
        /// <returns>This string</returns>
        public static string ToSafeString(this DateTime dateTime)
        {
            // The null literal binds to the two-argument overload below, so this passes a null
            // format to Implementation.ToSafeString.
            return ToSafeString(dateTime, null);
        }

        /// <summary>
        /// To safe string.
        /// </summary>
        /// <param name="dateTime">Date time</param>
        /// <param name="format">Format</param>
        /// <param name="culture">Culture</param>
        /// <returns>This string</returns>
        public static string ToSafeString(this DateTime dateTime, string format, CultureInfo culture)
        {
            // Formats with the given culture only when the value lies within that culture's
            // calendar range. Outside it, the invariant culture is used, which covers the whole
            // DateTime range. The culture argument must not be null, since its Calendar is read
            // first.
            if (culture.Calendar.MinSupportedDateTime <= dateTime && dateTime <= culture.Calendar.MaxSupportedDateTime)
            {
                return dateTime.ToString(format, culture);
            }

            return dateTime.ToString(format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts a standard format string to a specific culture format string.
        /// </summary>
        /// <param name="format">Standard format string (d, D, f, F, g, G, m, s, o, t, T, u, U, y, R)</param>
        /// <returns>Culture specific pattern</returns>
        public static string ToCustomFormat(string format)
        {
            // Translates standard single-letter format codes into explicit patterns from the
            // current format info, so callers can edit or combine the pattern. Several codes are
            // approximated: "m" and "y" become the short date pattern, "o", "s" and "u" become
            // short date plus long time, and "R" and "U" become long date plus long time. With
            // en-US patterns, "g" becomes "M/d/yyyy h:mm tt". Unknown or custom strings are
            // returned unchanged.
            System.Globalization.DateTimeFormatInfo formatInfo = CurrentDateTimeFormat;
            switch (format)
            {
                case "d":
                    return formatInfo.ShortDatePattern;
                case "D":
                    return formatInfo.LongDatePattern;
                case "f":
                    return formatInfo.LongDatePattern + " " + formatInfo.ShortTimePattern;
                case "F":
                    return formatInfo.LongDatePattern + " " + formatInfo.LongTimePattern;
                case "g":
                    return formatInfo.ShortDatePattern + " " + formatInfo.ShortTimePattern;
                case "G":
                    return formatInfo.ShortDatePattern + " " + formatInfo.LongTimePattern;
                case "m":
                case "y":
                    return formatInfo.ShortDatePattern;
                case "o":
                case "s":
                case "u":
                    return formatInfo.ShortDatePattern + " " + formatInfo.LongTimePattern;
                case "R":
                case "U":
                    return formatInfo.LongDatePattern + " " + formatInfo.LongTimePattern;
                case "t":
                    return formatInfo.ShortTimePattern;
                case "T":
                    return formatInfo.LongTimePattern;
                default:
                    return format;
            }
        }

        /// <summary>
        /// A lowercase 'h' is the 12-hour specifier, so "h:mm:ss tt" yields true and "HH:mm:ss"
        /// yields false.
        /// </summary>
        public static bool IsUsing12HourFormat => DateTimeUtils.CurrentDateTimeFormat.LongTimePattern.Contains("h");

        public static string ToLongTimeString(DateTime dateTime)
        {
            // These four wrappers pass standard format letters to the Implementation-backed
            // ToSafeString, so the implementation decides which culture expands them.
            return ToSafeString(dateTime, "T");
        }

        public static string ToShortTimeString(DateTime dateTime)
        {
            return ToSafeString(dateTime, "t");
        }

        public static string ToShortDateString(DateTime dateTime)
        {
            return ToSafeString(dateTime, "d");
        }

        public static string ToLongDateString(DateTime dateTime)
        {
            return ToSafeString(dateTime, "D");
        }

        public static string GetShortDatePattern()
        {
            return DateTimeUtils.CurrentDateTimeFormat.ShortDatePattern;
        }

        public static string GetLongDatePattern()
        {
            return DateTimeUtils.CurrentDateTimeFormat.LongDatePattern;
        }

        /// <summary>
        /// Adds the abbreviated day name ("ddd") unless the short time pattern already contains
        /// one. For example, "HH:mm" becomes "ddd HH:mm". This formats with DateTime.ToString and
        /// the current thread culture, not through ToSafeString, so a calendar range check is not
        /// applied here.
        /// </summary>
        public static string ToDayAndTimeFormatString(this DateTime dateTime)
        {
            var timePattern = DateTimeUtils.CurrentDateTimeFormat.ShortTimePattern;
            if (timePattern.Contains("ddd"))
                return dateTime.ToString(timePattern);
            return dateTime.ToString("ddd " + timePattern);
        }

        /// <summary>
        /// The members from here down to ClearCachedData delegate directly to Implementation, and
        /// their results depend entirely on it.
        /// </summary>
        public static CultureInfo PreferredCulture => Implementation.PreferredCulture;

        public static string GetShortDateWithoutYearPattern()
        {
            return Implementation.GetShortDateWithoutYearPattern();
        }

        public static string GetLongDateWithoutYearPattern()
        {
            return Implementation.GetLongDateWithoutYearPattern();
        }

        public static string GetWeekDaySymbolShortest(DateTime date)
        {
            return Implementation.GetWeekDaySymbolShortest(date);
        }

        public static string GetWeekDaySymbolShort(DateTime date)
        {
            return Implementation.GetWeekDaySymbolShort(date);
        }

        public static string GetWeekDaySymbol(DateTime date)
        {
            return Implementation.GetWeekDaySymbol(date);
        }

        public static string[] WeekDaySymbols => Implementation.WeekDaySymbols;

        public static string[] MonthSymbols => Implementation.MonthSymbols;

        public static System.Globalization.DateTimeFormatInfo CurrentDateTimeFormat => Implementation.CurrentDateTimeFormat;

        public static string ToSafeString(this DateTime dateTime, string format)
        {
            return Implementation.ToSafeString(dateTime, format);
        }

        /// <summary>
        /// Only Implementation's caches are cleared. shortDateCachedPattern is not reset here, but
        /// it rebuilds itself whenever CurrentDateTimeFormat returns a different object.
        /// </summary>
        public static void ClearCachedData()
        {
            Implementation.ClearCachedData();
        }

        /// <summary>
        /// Produces a compact label in three tiers: the time alone for today, month and day for
        /// earlier or later dates in this year, and the short date otherwise. DateTime.MinValue
        /// marks "no date" and yields an empty string. That check uses the unconverted value.
        /// </summary>
        public static string DateTimeToString(DateTime time)
        {
            DateTime timeLocal = time.ToLocalTime();
            DateTime now = DateTime.Now;

            if (time == DateTime.MinValue)
            {
                return String.Empty;
            }
            if (timeLocal.Date == now.Date)
            {
                return timeLocal.ToSafeString("t");
            }
            if (timeLocal.Date.Year == now.Year)
            {
                // Uses the preferred culture's month-day pattern. The exact pattern "dd MMMM" is
                // swapped for "d. MMMM", so the 5th of a month renders with "5." rather than "05".
                string format = DateTimeUtils.PreferredCulture.DateTimeFormat.MonthDayPattern;

                //hack
                if (format.Equals("dd MMMM"))
                    format = "d. MMMM";

                return timeLocal.ToSafeString(format);
            }
            return timeLocal.ToSafeString("d");
        }

        /// <summary>
        /// Works like DateTimeToString, but dates in the current year get the short weekday name
        /// first. Dates more than six days away in either direction show weekday plus date without
        /// year. Dates within six days show weekday plus time. convertToLocal false treats the
        /// input as already local.
        /// </summary>
        public static string DateTimeToString2(DateTime time, bool convertToLocal = true)
        {
            DateTime timeLocal = convertToLocal ? time.ToLocalTime() : time;
            DateTime now = DateTime.Now;

            if (time == DateTime.MinValue)
            {
                return String.Empty;
            }
            if (timeLocal.Date == now.Date)
            {
                return timeLocal.ToSafeString("t");
            }

            if (timeLocal.Date.Year == now.Year)
            {
                string itemDayInWeek = DateTimeUtils.GetWeekDaySymbolShort(timeLocal);
                TimeSpan diff = now.Date - timeLocal.Date;
                // Math.Abs makes the six-day window apply to future dates too. A date 8 days back
                // takes the date branch, and one 3 days back or ahead takes the weekday-plus-time
                // branch.
                if (Math.Abs(diff.Days) > 6)
                {
                    string shortDateWithoutYearFormat = DateTimeUtils.GetShortDateWithoutYearPattern();
                    try
                    {
                        return string.Format("{0} {1}",
                            itemDayInWeek,
                            timeLocal.ToSafeString(shortDateWithoutYearFormat));
                    }
                    catch (FormatException)
                    {
                        // If the platform's year-less pattern is not a valid format string, this
                        // falls back to the current culture's standard month-day format, without
                        // the weekday.
                        return timeLocal.ToString("m");
                    }

                }

                return string.Format("{0} {1}",
                    itemDayInWeek,
                    timeLocal.ToSafeString("t"));
            }

            return timeLocal.ToSafeString("d");
        }

        /// <summary>
        /// Labels a date by weekday for the current year. Past dates within six days use the
        /// Controls_base.LastWeekDayName template, and today or up to six days ahead show the bare
        /// weekday name. Farther dates in this year show short weekday plus date, and other years
        /// use DateTimeToShortDate. Unlike DateTimeToString2 there is no time-only case for today.
        /// </summary>
        public static string DateTimeToWeekDay(DateTime time, bool convertToLocal = true)
        {
            DateTime timeLocal = convertToLocal ? time.ToLocalTime() : time;
            DateTime now = DateTime.Now;

            if (time == DateTime.MinValue)
            {
                return String.Empty;
            }
            if (timeLocal.Date.Year == now.Year)
            {
                string itemDayInWeek = DateTimeUtils.GetWeekDaySymbolShort(timeLocal);
                TimeSpan diff = now.Date - timeLocal.Date;
                if (Math.Abs(diff.Days) > 6)
                {
                    string shortDateWithoutYearFormat = DateTimeUtils.GetShortDateWithoutYearPattern();
                    try
                    {
                        return string.Format("{0} {1}",
                            itemDayInWeek,
                            timeLocal.ToSafeString(shortDateWithoutYearFormat));
                    }
                    catch (FormatException)
                    {
                        return timeLocal.ToString("m");
                    }

                }

                // Today is not strictly earlier than now.Date, so it falls through to the plain
                // weekday name rather than the past-week template.
                if (now.Date > timeLocal.Date)
                {
                    return string.Format(Controls_base.LastWeekDayName, DateTimeUtils.GetWeekDaySymbol(timeLocal));
                }
                return DateTimeUtils.GetWeekDaySymbol(timeLocal);
            }
            return DateTimeUtils.DateTimeToShortDate(timeLocal);
        }
                
        /// <summary>
        /// Formats with a pattern derived from the long date pattern without the weekday. The
        /// pattern is recomputed only when CurrentDateTimeFormat returns a different instance (a
        /// reference comparison, not a value comparison). The field is copied into a local first so
        /// the key check and the pattern use come from the same tuple.
        /// </summary>
        public static string DateTimeToShortDate(DateTime time)
        {
            var formatInfo = DateTimeUtils.CurrentDateTimeFormat;
            var pattern = shortDateCachedPattern;
            if (!ReferenceEquals(pattern.Key, formatInfo))
            {
                shortDateCachedPattern = pattern = GetShortDatePattern(formatInfo);
            }
            return ToSafeString(time, pattern.Pattern);
        }

        /// <summary>
        /// Builds the year-inclusive date pattern from LongDatePattern by deleting "dddd" and the
        /// separators that follow it. With en-US "dddd, MMMM d, yyyy": the name sits at index 0,
        /// leaving ", MMMM d, yyyy". ',' and ' ' move start to 2, and 'M' stops the scan, giving
        /// "MMMM d, yyyy". A pattern without "dddd" is returned as is. The tuple carries info so
        /// the caller can use it as the cache key.
        /// </summary>
        private static (string Pattern, System.Globalization.DateTimeFormatInfo Key) GetShortDatePattern(System.Globalization.DateTimeFormatInfo info)
        {
            string dateFormat = info.LongDatePattern;
            var dayPatternIndex = dateFormat.IndexOf("dddd");
            if (dayPatternIndex >= 0)
            {
                // remove day name (dddd)
                dateFormat = dateFormat.Replace("dddd", string.Empty);

                // try to find whitespace or punctuation before
                var start = dayPatternIndex;
                // Only characters after the removed name are scanned, so separators before the day
                // name are kept.
                for (int i = dayPatternIndex; i < dateFormat.Length; i++)
                {
                    char c = dateFormat[i];
                    if (c == '\'')
                    {
                        // handle quoted patters (such as 'г.' in Bulgarian culture)
                        for (int q = i + 1; q < dateFormat.Length; q++)
                        {
                            if (dateFormat[q] == '\'')
                            {
                                // Jumps to the closing quote. The apostrophe itself counts as
                                // punctuation, so the check below advances start past the quoted
                                // literal and it is removed along with the separators.
                                i = q;
                                break;
                            }
                        }
                    }

                    if (!char.IsWhiteSpace(c) && !char.IsPunctuation(c))
                    {
                        break;
                    }

                    start = i + 1;
                }

                if (start != dayPatternIndex)
                {
                    // Splices out the run from the name's position up to the first kept character,
                    // using C# ranges.
                    dateFormat = dateFormat[0..dayPatternIndex] + dateFormat[start..];
                }
            }

            return (dateFormat, info);
        }

        // used when time is near
        public static string DateTimeToShorterDate(DateTime date, bool showYear)
        {
            string dateFormat = DateTimeUtils.CurrentDateTimeFormat.LongDatePattern;

            // remove day name
            dateFormat = dateFormat.Replace("dddd", String.Empty);

            // remove things before month
            bool apostrophe = false;
            // The quote flag toggles on each apostrophe, so letters inside quoted literals are not
            // taken as the start of the pattern.
            for (int i = 0; i < dateFormat.Length; i++)
            {
                // handle apostrophes (such as 'г.' in Bulgarian culture)
                if (dateFormat[i] == '\'')
                {
                    apostrophe = !apostrophe;
                }
                else if (!apostrophe)
                {
                    if (dateFormat[i] == 'm' || dateFormat[i] == 'M' ||
                        dateFormat[i] == 'd' || dateFormat[i] == 'D')
                    {
                        dateFormat = dateFormat.Substring(i);
                        break;
                    }
                }

            }

            // remove things after year
            apostrophe = false;
            // Scans backwards and cuts after the last month or day letter, which removes a
            // trailing year and any text after it, such as a quoted era or year suffix.
            for (int i = dateFormat.Length - 1; i >= 0; i--)
            {
                // handle apostrophes (such as 'г.' in Bulgarian culture)
                if (dateFormat[i] == '\'')
                {
                    apostrophe = !apostrophe;
                }
                else if (!apostrophe)
                {
                    if (dateFormat[i] == 'm' || dateFormat[i] == 'M' ||
                        dateFormat[i] == 'd' || dateFormat[i] == 'D')
                    {
                        dateFormat = dateFormat.Substring(0, i + 1);
                        break;
                    }
                }
            }

            // shorter month format (March -> Mar)
            dateFormat = dateFormat.Replace("MMMM", "MMM");

            // shorter day format (01 -> 1)
            dateFormat = dateFormat.Replace("dd", "d");

            // add year
            if (showYear == true)
            {
                dateFormat += " yyyy";
            }

            // to calm ToSafeString() when there is apostrophe (such as 'г.' in Bulgarian culture)
            dateFormat = dateFormat.Replace("'", "|");

            string formatedDate;
            try
            {
                formatedDate = ToSafeString(date, dateFormat);
            }
            catch (FormatException)
            {
                // Falls back to a fixed abbreviated month-day pattern if the derived one is
                // rejected as a format string.
                formatedDate = ToSafeString(date, "MMM d");
            }

            return formatedDate.Replace("|", "'");
        }

        public static string DateTimeToShorterTime(DateTime time)
        {
            string format = DateTimeUtils.CurrentDateTimeFormat.ShortTimePattern;

            // remove useless space
            format = format.Replace(" tt", "tt");
            // Joins the AM/PM designator to the time and lowercases the result, so "h:mm tt"
            // becomes "h:mmtt" and renders as "3:45pm". 24-hour patterns without " tt" only get
            // lowercased.
            return ToSafeString(time, format).ToLower();
        }

        public static string ToUIString(this DateTime time)
        {
            string ret;
            var cult = DateTimeUtils.PreferredCulture;
            // MinValue, or a value outside the preferred culture's calendar, shows
            // Implementation.NoDateString instead of a formatted date.
            if (time == DateTime.MinValue ||
                cult.Calendar.MinSupportedDateTime > time ||
                time > cult.Calendar.MaxSupportedDateTime)
            {
                ret = Implementation.NoDateString;
            }
            else if (time.Date == DateTime.Now.Date)
            // today
            {
                // The today check compares time.Date with the local current date, without
                // converting time, so the caller must pass a local value for it to match.
                ret = DateTimeUtils.ToLongTimeString(time);
            }
            else
            // “Sat” “15.10.2004” “16:52”
            {
                string dayName = DateTimeUtils.GetWeekDaySymbolShort(time);
                ret = string.Format("{0} {1} {2}",
                    dayName,
                    DateTimeUtils.ToSafeString(time, "d"),
                    DateTimeUtils.ToShortTimeString(time));
            }

            return ret;
        }

        /// <summary>
        /// Relative "ago" label. The checks run in order, and each (int) cast truncates toward
        /// zero. A future date or under one minute yields Now. Over 30 days delegates to
        /// DateTimeToString2. Otherwise it picks a minute, hour or day wording. For example, 90
        /// minutes gives TotalHours 1 and the single-hour text, 150 minutes gives 2 hours, and 36
        /// hours gives the single-day text.
        /// </summary>
        public static string ConvertPastIntervalToString(DateTime date)
        {
            TimeSpan span = DateTime.Now - date;

            if (span.TotalMilliseconds < 0 || (int)span.TotalMinutes == 0)
            {
                return Controls_base.Now;
            }
            // This check sits before the minute and hour buckets, so anything past 30 days gets an
            // absolute date regardless of the finer units.
            if (span.TotalDays > 30)
            {
                return DateTimeUtils.DateTimeToString2(date);
            }
            if ((int)span.TotalMinutes == 1)
            {
                return Controls_base.IntervalMinuteAgo;
            }
            if ((int)span.TotalHours == 0)
            {
                return string.Format(Controls_base.IntervalMinutesAgo, (int)span.TotalMinutes);
            }
            if ((int)span.TotalHours == 1)
            {
                return Controls_base.IntervalHourAgo;
            }
            if ((int)span.TotalDays == 0)
            {
                return string.Format(Controls_base.IntervalHoursAgo, (int)span.TotalHours);
            }
            if ((int)span.TotalDays == 1)
            {
                return Controls_base.IntervalDayAgo;
            }
            return string.Format(Controls_base.IntervalDaysAgo, (int)span.TotalDays);
        }

        /// <summary>
        /// Extends ConvertPastIntervalToString with same-day "at time" wording and calendar month
        /// and year counts beyond 30 days. Same-day dates, including later today, always use
        /// IntervalAtTime.
        /// </summary>
        public static string ConvertPastIntervalToString2(DateTime date)
        {
            DateTime now = DateTime.Now;
            TimeSpan span = now - date;

            if (date.Date == now.Date)
            {
                return string.Format(Controls_base.IntervalAtTime,
                    DateTimeUtils.ToShortTimeString(date));
            }
            if (span.TotalDays <= 30)
            {
                return DateTimeUtils.ConvertPastIntervalToString(date);
            }
            else
            {
                // Month and year differences come from calendar fields, ignoring the day of month.
                // They borrow a year when the month difference is negative. With now in March and
                // the date in the previous November, monthDif is 3 - 11 = -8, which becomes 4, and
                // yearDif drops from 1 to 0, so the text says 4 months.
                int monthDif = now.Month - date.Month;
                int yearDif = now.Year - date.Year;

                // fix month
                if (monthDif < 0)
                {
                    monthDif += 12;
                    yearDif--;
                }

                // Both conditions must hold for month wording. A date 360 days back in the same
                // month of the previous year gives monthDif 0 and yearDif 1, so it reports one
                // year instead.
                if (span.TotalDays <= 365 && yearDif < 1)
                {
                    if (monthDif != 1)
                    {
                        return String.Format(Controls_base.IntervalMonthsAgo, monthDif);
                    }
                    return Controls_base.IntervalMonthAgo;
                }
                else
                {
                    if (yearDif != 1)
                    {
                        return String.Format(Controls_base.IntervalYearsAgo, yearDif);
                    }
                    return Controls_base.IntervalYearAgo;
                }
            }

        }

        public static string DayOfWeekToString(DayOfWeek day)
        {
            // The discard arm maps Saturday, and also any value outside the seven defined days, to
            // the Saturday string.
            return day switch
            {
                DayOfWeek.Sunday => Controls_base.Sunday,
                DayOfWeek.Monday => Controls_base.Monday,
                DayOfWeek.Tuesday => Controls_base.Tuesday,
                DayOfWeek.Wednesday => Controls_base.Wednesday,
                DayOfWeek.Thursday => Controls_base.Thursday,
                DayOfWeek.Friday => Controls_base.Friday,
                _ => Controls_base.Saturday
            };
        }

        /// <summary>
        /// Picks the finest non-zero component to choose the unit, then prints the total in that
        /// unit with the current culture's number format. 90 seconds has Seconds 30, so it shows
        /// "90" with the seconds text. 2 h 30 min has Seconds 0 and Minutes 30, so it shows "150"
        /// with the minutes text. 14 days gives 2 weeks. A span of milliseconds only returns an
        /// empty string.
        /// </summary>
        public static string TimeSpanToString(TimeSpan span)
        {
            if (span.TotalSeconds == 0)
            {
                return Controls_base.Minutes0;
            }
            if (span.Seconds != 0)
            {
                return span.TotalSeconds.ToString() + " " + Controls_base.Seconds;
            }
            if (span.Minutes != 0)
            {
                // The singular word is used when the total is within 0.1 of one unit, so exactly
                // one minute reads as Minute and anything else uses the plural form.
                return span.TotalMinutes.ToString() + " " + (Math.Abs(span.TotalMinutes - 1) < 0.1 ? Controls_base.Minute : Controls_base.Minutes5);
            }
            if (span.Hours != 0)
            {
                return span.TotalHours.ToString() + " " + (Math.Abs(span.TotalHours - 1) < 0.1 ? Controls_base.OneHour : Controls_base.Hours4);
            }
            if (span.Days != 0)
            {
                // Exactly seven days is checked before the general multiple-of-seven case so it
                // gets its own single-week text.
                if (span.Days == 7)
                {
                    return Controls_base.Week1;
                }
                if (span.Days % 7 == 0)
                {
                    return string.Format(Controls_base.NumberWeeks, span.Days / 7);
                }
                if (span.Days == 1)
                {
                    return Controls_base.Day;
                }
                return string.Format(Controls_base.NumberDays, span.Days);
            }

            return String.Empty;
        }

        /// <summary>
        /// Lazily yields ascending (label, span) pairs from 5 minutes to 2 weeks for a duration
        /// picker. With allitems true there are 26 entries. With false, 45 minutes, 1.5 hours, 3
        /// hours, 5 to 7 hours, 9 to 11 hours and 18 hours are skipped, leaving 16.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<(string text, TimeSpan span)> EnumTimeSpanOptions(
            bool allitems = true)
        {
            yield return (string.Format(Controls_base.NumberMinutes, 5), TimeSpan.FromMinutes(5));
            yield return (string.Format(Controls_base.NumberMinutes, 10), TimeSpan.FromMinutes(10));
            yield return (string.Format(Controls_base.NumberMinutes, 15), TimeSpan.FromMinutes(15));
            yield return (string.Format(Controls_base.NumberMinutes, 20), TimeSpan.FromMinutes(20));
            yield return (string.Format(Controls_base.NumberMinutes, 30), TimeSpan.FromMinutes(30));
            if (allitems)
                yield return (string.Format(Controls_base.NumberMinutes, 45), TimeSpan.FromMinutes(45));
            yield return (Controls_base.Hour, TimeSpan.FromHours(1));
            if (allitems)
                yield return (string.Format(Controls_base.HoursFormat, $"1{NumberFormatInfo.CurrentInfo.NumberDecimalSeparator}5"), TimeSpan.FromHours(1.5));
            yield return (string.Format(Controls_base.NumberHours, 2), TimeSpan.FromHours(2));
            if (allitems)
                yield return (string.Format(Controls_base.NumberHours, 3), TimeSpan.FromHours(3));
            yield return (string.Format(Controls_base.NumberHours, 4), TimeSpan.FromHours(4));
            if (allitems)
            {
                yield return (string.Format(Controls_base.NumberHours, 5), TimeSpan.FromHours(5));
                yield return (string.Format(Controls_base.NumberHours, 6), TimeSpan.FromHours(6));
                yield return (string.Format(Controls_base.NumberHours, 7), TimeSpan.FromHours(7));
            }
            yield return (string.Format(Controls_base.NumberHours, 8), TimeSpan.FromHours(8));
            if (allitems)
            {
                yield return (string.Format(Controls_base.NumberHours, 9), TimeSpan.FromHours(9));
                yield return (string.Format(Controls_base.NumberHours, 10), TimeSpan.FromHours(10));
                yield return (string.Format(Controls_base.NumberHours, 11), TimeSpan.FromHours(11));
            }
            yield return (string.Format(Controls_base.NumberHours, 12), TimeSpan.FromHours(12));
            if (allitems)
                yield return (string.Format(Controls_base.NumberHours, 18), TimeSpan.FromHours(18));
            yield return (Controls_base.Day, TimeSpan.FromDays(1));
            yield return (string.Format(Controls_base.NumberDays, 2), TimeSpan.FromDays(2));
            yield return (string.Format(Controls_base.NumberDays, 3), TimeSpan.FromDays(3));
            yield return (string.Format(Controls_base.NumberDays, 4), TimeSpan.FromDays(4));
            yield return (Controls_base.Week1, TimeSpan.FromDays(7));
            yield return (string.Format(Controls_base.NumberWeeks, 2), TimeSpan.FromDays(14));
        }

        /// <summary>
        /// Computes this date age (in years).
        /// </summary>
        /// <param name="startDate">Start date</param>
        /// <returns>Computed age</returns>
        public static int Age(this DateTime startDate)
        {
            // Measures against DateTime.Today, so the time of day never affects the result.
            return Age(startDate, DateTime.Today);
        }

        /// <summary>
        /// Computes this date age to given date.
        /// </summary>
        /// <param name="startDate">Start date</param>
        /// <param name="laterDate">Later date</param>
        /// <returns>Computed age</returns>
        public static int Age(this DateTime startDate, DateTime laterDate)
        {
            int age = laterDate.Year - startDate.Year;

            if (age > 0)
            {
                // Subtracts a year if the anniversary has not yet been reached. With a start on
                // the 15th of June and a later date on the 14th of June 24 years on, age goes from
                // 24 to 23. A 29 February start lands on 28 February in non-leap years, because
                // AddYears moves it to the last valid day.
                if (laterDate.Date < startDate.Date.AddYears(age)) age--;
            }
            else
            {
                // A later date in the same year or earlier yields 0, never a negative age.
                age = 0;
            }

            return age;
        }
    }
}
