using System;
using System.Security.AccessControl;
using RenriVel.Resources.UI;
using System.Globalization;


namespace RenriVel {
    /// <summary>
    /// Class that contains utils for a <see cref="DateTime" />
    /// </summary>
    public static class DateTimeUtils {
        public static IDateTimeUtilsPlatformSpecificImplementation Implementation { get; set; } = default!;

        /// <summary>
        /// Extention method to safely add months to a <see cref="DateTime"/>.
        /// If there is an Exception, than either <see cref="DateTime.MaxValue"/> or <see cref="DateTime.MinValue"/> will be used,
        /// depending on the months' parameter value
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="months"></param>
        /// <returns></returns>
        public static DateTime AddMonthsSafe(this DateTime dateTime, int months) {
            try {
                return dateTime.AddMonths(months);
            } catch (ArgumentOutOfRangeException) {
                if (months < 0)
                    return DateTime.MinValue;
                return DateTime.MaxValue;
            }
        }

        /// <summary>
        /// Extention method to safely add minutes to a <see cref="DateTime"/>.
        /// If there is an Exception, than either <see cref="DateTime.MaxValue"/> or <see cref="DateTime.MinValue"/> will be used,
        /// depending on the minutes' parameter value
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="minutes"></param>
        /// <returns></returns>
        public static DateTime AddMinutesSafe(this DateTime dateTime, int minutes) {
            try {
                return dateTime.AddMinutes(minutes);
            } catch (ArgumentOutOfRangeException) {
                if (minutes < 0)
                    return DateTime.MinValue;
                return DateTime.MaxValue;
            }
        }

        /// <summary>
        /// Extention method to safely add days to a <see cref="DateTime"/>.
        /// If there is an Exception, than either <see cref="DateTime.MaxValue"/> or <see cref="DateTime.MinValue"/> will be used,
        /// depending on the days' parameter value
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="days"></param>
        /// <returns></returns>
        public static DateTime AddDaysSafe(this DateTime dateTime, int days) {
            try {
                return dateTime.AddDays(days);
            } catch (ArgumentOutOfRangeException) {
                if (days < 0)
                    return DateTime.MinValue;
                return DateTime.MaxValue;
            }
        }

        /// <summary>
        /// Method safely improves the huge DateTime value and its ticks won't change into minus
        /// </summary>
        /// <param name="original"></param>
        /// <param name="add"></param>
        /// <param name="subtract"></param>
        /// <returns></returns>
        public static DateTime SafeAddAndSubtractDate(DateTime original, DateTime add, DateTime subtract) {
            // The sum can overflow long for extreme inputs, which would wrap around silently.
            // SafeTicksToDate only clamps values that stay inside the long range.
            long ticks = original.Ticks + add.Ticks - subtract.Ticks;
            // The result keeps the Kind of original. The Kinds of add and subtract are ignored.
            return SafeTicksToDate(ticks, original.Kind);
        }

        /// <summary>
        /// Converts ticks to DateTime, ensuring ticks are within limits
        /// </summary>
        /// <param name="ticks"></param>
        /// <param name="kind"></param>
        /// <returns></returns>
        private static DateTime SafeTicksToDate(long ticks, DateTimeKind kind) {
            // The clamped results carry DateTimeKind.Unspecified, not the requested kind.
            if (ticks > DateTime.MaxValue.Ticks)
                return DateTime.MaxValue;
            if (ticks < DateTime.MinValue.Ticks)
                return DateTime.MinValue;

            return new DateTime(ticks, kind);
        }

        /// <summary>
        /// Safely subtracts a TimeSpan to a DateTime
        /// </summary>
        /// <param name="date">
        /// </param>
        /// <param name="span">
        /// </param>
        /// <returns>
        /// </returns>
        public static DateTime DateTimeSafeSubtractTimeSpan(DateTime date, TimeSpan span) {
            try {
                // Negating TimeSpan.MinValue throws OverflowException, because its magnitude has
                // no positive counterpart.
                span = -span;
            } catch (OverflowException) {
                // If there was an OverflowException, then it was the result of TimeSpan.MinValue,
                // so use MaxValue instead
                if (span.Ticks >= 0)
                    span = TimeSpan.MinValue;
                else
                    span = TimeSpan.MaxValue;
            }

            // Subtraction is done as adding the negated span, so clamping to MinValue or MaxValue
            // follows the sign of the negated span.
            return DateTimeSafeAddTimeSpan(date, span);
        }

        public static DateTime DateTimeSafeAddTimeSpan(DateTime date, TimeSpan span) {
            try {
                return date + span;
            } catch (ArgumentOutOfRangeException) {
                // The sign of the span tells which end of the DateTime range was crossed.
                if (span.Ticks >= 0)
                    return DateTime.MaxValue;

                return DateTime.MinValue;
            }
        }

        public static string ToSafeString(this DateTime dateTime) {
            // This resolves to the two-argument overload below, which hands formatting to the
            // platform implementation.
            return ToSafeString(dateTime, null);
        }

        public static string ToSafeString(this DateTime dateTime, string format, CultureInfo culture) {
            // Dates outside the culture's calendar range, for example in some non-Gregorian
            // calendars, would throw in that culture. They fall back to invariant formatting
            // instead.
            if (culture.Calendar.MinSupportedDateTime <= dateTime && dateTime <= culture.Calendar.MaxSupportedDateTime) {
                return dateTime.ToString(format, culture);
            } else {
                return dateTime.ToString(format, CultureInfo.InvariantCulture);
            }
        }

        public static event EventHandler LocaleDidChange;
        /// <summary>
        /// Raises the LocaleDidChange event
        /// </summary>
        /// <param name="sender">
        /// </param>
        /// <param name="args">
        /// </param>
        private static void OnLocaleDidChange(object sender, EventArgs args) {
            // The incoming args are ignored and a fresh EventArgs is passed on.
            if (LocaleDidChange != null) LocaleDidChange(sender, new EventArgs());
        }

        /// <summary>
        /// Standard one-letter format specifiers are expanded into explicit patterns from the
        /// current format. Any other string is returned unchanged as a custom pattern.
        /// </summary>
        public static string ToCustomFormat(string format) {
            DateTimeFormatInfo info = CurrentDateTimeFormat;

            switch (format) {
                case "d":
                    return info.ShortDatePattern;
                case "D":
                    return info.LongDatePattern;
                case "f":
                    return info.LongDatePattern + " " + info.ShortTimePattern;
                case "F":
                    return info.LongDatePattern + " " + info.LongTimePattern;
                case "g":
                    return info.ShortDatePattern + " " + info.ShortTimePattern;
                case "G":
                    return info.ShortDatePattern + " " + info.LongTimePattern;
                case "m":
                case "y":
                    // Month-day and year-month have no matching patterns here, so both are mapped
                    // to the short date.
                    return info.ShortDatePattern; // not optimal but should help solve troubles when changing from i.e. 'yyyy/mm/dd' to 'dd.mm.yy'
                case "o":
                case "s":
                case "u":
                    // Round-trip, sortable and universal specifiers are shown as local short date
                    // and long time, not in their fixed ISO or universal layouts.
                    return info.ShortDatePattern + " " + info.LongTimePattern;
                case "R":
                case "U":
                    return info.LongDatePattern + " " + info.LongTimePattern;
                case "t":
                    return info.ShortTimePattern;
                case "T":
                    return info.LongTimePattern;
                default:
                    return format;
            }
        }

        /// <summary>
        /// A lower-case 'h' in the pattern marks a 12-hour clock. Upper-case 'H' is the 24-hour
        /// clock.
        /// </summary>
        public static bool IsUsing12HourFormat => CurrentDateTimeFormat.LongTimePattern.Contains("h");

        public static string ToLongTimeString(DateTime dateTime) {
            return ToSafeString(dateTime, "T");
        }

        public static string ToShortTimeString(DateTime dateTime) {
            return ToSafeString(dateTime, "t");
        }
        public static string ToShortDateString(DateTime dateTime) {
            return ToSafeString(dateTime, "d");
        }

        public static string ToLongDateString(DateTime dateTime) {
            return ToSafeString(dateTime, "D");
        }

        public static string GetShortDatePattern() {
            return CurrentDateTimeFormat.ShortDatePattern;
        }

        public static string ToDayAndTimeFormatString(this DateTime dateTime) {
            string shortTimePattern = CurrentDateTimeFormat.ShortTimePattern;
            // Some cultures already include the weekday in the short time pattern, so no second
            // "ddd" is added.
            if (shortTimePattern.Contains("ddd"))
                return dateTime.ToString(shortTimePattern);

            // This uses the thread's current culture, not CurrentDateTimeFormat.
            return dateTime.ToString("ddd " + shortTimePattern);
        }

        public static CultureInfo PreferredCulture => Implementation.PreferredCulture;

        public static string GetShortDateWithoutYearPattern() => Implementation.GetShortDateWithoutYearPattern();

        public static string GetWeekDaySymbolShortest(DateTime date) => Implementation.GetWeekDaySymbolShortest(date);

        public static string GetWeekDaySymbolShort(DateTime date) => Implementation.GetWeekDaySymbolShort(date);

        public static string GetWeekDaySymbol(DateTime date) => Implementation.GetWeekDaySymbol(date);


        public static string[] WeekDaySymbols => Implementation.WeekDaySymbols;
        public static string[] MonthSymbols => Implementation.MonthSymbols;

        public static DateTimeFormatInfo CurrentDateTimeFormat => Implementation.CurrentDateTimeFormat;

        public static string ToSafeString(this DateTime dateTime, string format) => Implementation.ToSafeString(dateTime, format);

        public static string DateTimeToString(DateTime time) {
            DateTime localTime = time.ToLocalTime();
            DateTime now = DateTime.Now;
            // MinValue is checked against the unconverted time, because ToLocalTime can shift
            // MinValue.
            if (time == DateTime.MinValue) {
                return string.Empty;
            } else if (localTime.Date == now.Date)
                return ToSafeString(localTime, "t");
            else if (localTime.Date.Year == now.Year) {
                string pattern = PreferredCulture.DateTimeFormat.MonthDayPattern;
                // "dd MMMM" is replaced by "d. MMMM", giving for example "5. March" instead of "05
                // March".
                if (pattern.Equals("dd MMMM"))
                    pattern = "d. MMMM";

                return ToSafeString(localTime, pattern);
            } else
                return ToSafeString(localTime, "d");
        }

        public static string DateTimeToString2(DateTime time, bool convertToLocal = true) {
            // Pass false when time is already local, so the offset is not applied twice.
            DateTime localTime = convertToLocal ? time.ToLocalTime() : time;
            DateTime now = DateTime.Now;
            if (time == DateTime.MinValue) {
                return string.Empty;
            } else if (localTime.Date == now.Date)
                return ToSafeString(localTime, "t");
            else if (localTime.Date.Year == now.Year) {
                string prefix = GetWeekDaySymbolShort(localTime);
                // Dates more than six days away get weekday plus date without year. Nearer ones
                // get weekday plus time, for example "Tue 14:05".
                if (Math.Abs((now.Date - localTime.Date).Days) > 6) {
                    string pattern = GetShortDateWithoutYearPattern();
                    try {
                        return prefix + " " + ToSafeString(localTime, pattern);
                    } catch (FormatException) {
                        // Japonian culture uses symbols in the short pattern that we are not able to convert to the right version for the version when the full year is not shown.
                        // Example value: "m'月'd'日'"
                        return localTime.ToString("m");
                    }
                } else {
                    return string.Format("{0} {1}", prefix, ToSafeString(localTime, "t"));
                }
            } else
                return ToSafeString(localTime, "d");
        }

        public static string DateTimeToWeekDay(DateTime time) {
            DateTime localTime = time.ToLocalTime();
            DateTime now = DateTime.Now;
            if (time == DateTime.MinValue) {
                return string.Empty;
            }
            // Unlike DateTimeToString2, today takes this branch as well and shows just the weekday
            // name.
            if (localTime.Date.Year == now.Year) {
                string prefix = GetWeekDaySymbolShort(localTime);
                if (Math.Abs((now.Date - localTime.Date).Days) > 6) {
                    string pattern = GetShortDateWithoutYearPattern();
                    try {
                        return prefix + " " + ToSafeString(localTime, pattern);
                    } catch (FormatException) {
                        // Japonian culture uses symbols in the short pattern that we are not able to convert to the right version for the version when the full year is not shown.
                        // Example value: "m'月'd'日'"
                        return localTime.ToString("m");
                    }
                } 
                // Past dates within the week use the LastWeekDayName wording. Today and future
                // dates use the plain weekday name.
                return now.Date > localTime.Date
                    ? string.Format(Controls_base.LastWeekDayName, GetWeekDaySymbol(localTime))
                    : GetWeekDaySymbol(localTime);
            }

            return DateTimeToShortDate(localTime);
        }

        public static string DateTimeToShortDate(DateTime time) {
            string longPattern = CurrentDateTimeFormat.LongDatePattern;
            // Only the full day name "dddd" is removed, along with the spaces and punctuation
            // right after it. For example, "dddd, MMMM d, yyyy" becomes "MMMM d, yyyy".
            int dayNameIndex = longPattern.IndexOf("dddd");
            if (dayNameIndex >= 0) {
                longPattern = longPattern.Replace("dddd", String.Empty);
                // Indexes now refer to the pattern after removal. dayNameIndex is where the text
                // that followed "dddd" now starts.
                int end = dayNameIndex;
                for (int i = dayNameIndex; i < longPattern.Length; i++) {
                    if (char.IsWhiteSpace(longPattern[i]) || char.IsPunctuation(longPattern[i]))
                        end = i + 1;
                    else
                        break;
                }
                if (end != dayNameIndex) {
                    longPattern = longPattern.Substring(0, dayNameIndex) + longPattern.Substring(end);
                }
            }
            return ToSafeString(time, longPattern);
        }

        public static string DateTimeToShorterDate(DateTime date, bool showYear) {
            string longPattern = CurrentDateTimeFormat.LongDatePattern;
            longPattern = longPattern.Replace("dddd", String.Empty);
            //some dates can contain short form of the day of the week at the beginning.
            bool insideQuote = false;
            // Leading text is cut up to the first month or day letter outside quotes, which drops
            // any short weekday or literal in front.
            for (int i = 0; i < longPattern.Length; i++) {
                if (longPattern[i] == '\'') {
                    insideQuote = !insideQuote;
                } else if (!insideQuote && (longPattern[i] == 'm' || longPattern[i] == 'M' || longPattern[i] == 'd' || longPattern[i] == 'D')) {
                    longPattern = longPattern.Substring(i);
                    break;
                }
            }

            //some cultures (hu) contain year in the middle of the pattern.
            insideQuote = false;
            // Trailing text after the last month or day letter is cut as well, which drops the
            // year even when it sits in the middle of the pattern.
            for (int i = longPattern.Length - 1; i >= 0; i--) {
                if (longPattern[i] == '\'') {
                    insideQuote = !insideQuote;
                } else if (!insideQuote && (longPattern[i] == 'm' || longPattern[i] == 'M' || longPattern[i] == 'd' || longPattern[i] == 'D')) {
                    longPattern = longPattern.Substring(0, i + 1);
                    break;
                }
            }


            // "MMMM" becomes "MMM" and "dd" becomes "d". For example, "MMMM dd" becomes "MMM d".
            longPattern = longPattern.Replace("MMMM", "MMM");
            longPattern = longPattern.Replace("dd", "d");
            if (showYear) {
                longPattern += " yyyy";
            }

            // Quotes are swapped for '|' so quoted literals are printed as plain characters, and
            // they are restored after formatting. A '|' in the formatted output is also turned
            // into a quote.
            longPattern = longPattern.Replace("'", "|");
            string result;
            try {
                result = ToSafeString(date, longPattern);
            } catch (FormatException) {
                //Shouldn't happen but we want to prevent any crashes even if some locale setting is wrong.
                result = ToSafeString(date, "MMM d");
            }
            return result.Replace("|", "'");
        }

        public static string DateTimeToShorterTime(DateTime time) {
            string pattern = CurrentDateTimeFormat.ShortTimePattern;
            // Removing the space before the AM/PM marker and lowercasing gives compact output. For
            // example, "h:mm tt" gives "3:05pm".
            pattern = pattern.Replace(" tt", "tt");
            return ToSafeString(time, pattern).ToLower();
        }

        public static string ToUIString(this DateTime time) {
            string uiString;

            CultureInfo culture = PreferredCulture;
            // MinValue and dates the preferred calendar cannot represent show NoDateString instead
            // of being formatted.
            if (time == DateTime.MinValue || culture.Calendar.MinSupportedDateTime > time || time > culture.Calendar.MaxSupportedDateTime)
                uiString = Implementation.NoDateString;
            else if (time.Date == DateTime.Now.Date)
                uiString = ToLongTimeString(time);
            else {
                string prefix = GetWeekDaySymbolShort(time);
                uiString = string.Format("{0} {1} {2}", prefix, ToSafeString(time, "d"), ToShortTimeString(time));
            }
            return uiString;
        }

        public static string ConvertPastIntervalToString(DateTime date) {
            TimeSpan interval = DateTime.Now - date;
            // Future dates and anything under a full minute count as "now". Casts truncate, so 59
            // seconds still counts as 0 minutes.
            if (interval.TotalMilliseconds < 0 || (int)interval.TotalMinutes == 0)
                return Controls_base.Now;
            // Anything older than 30 days falls back to an absolute date.
            if (interval.TotalDays > 30)
                return DateTimeToString2(date);
            // The singular and plural wording are separate resources, so a count of exactly 1 is
            // tested first.
            if ((int)interval.TotalMinutes == 1)
                return Controls_base.IntervalMinuteAgo;
            if ((int)interval.TotalHours == 0)
                return string.Format(Controls_base.IntervalMinutesAgo, (int)interval.TotalMinutes);
            if ((int)interval.TotalHours == 1)
                return Controls_base.IntervalHourAgo;
            if ((int)interval.TotalDays == 0)
                return string.Format(Controls_base.IntervalHoursAgo, (int)interval.TotalHours);
            if ((int)interval.TotalDays == 1)
                return Controls_base.IntervalDayAgo;
            return string.Format(Controls_base.IntervalDaysAgo, (int)interval.TotalDays);
        }
    }
}
