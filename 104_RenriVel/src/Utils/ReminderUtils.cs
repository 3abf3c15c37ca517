/*
 * Turns time spans into localized reminder and due-time phrases. Both public methods pass a span
 * and a two-placeholder format string to GetTimeString, which picks the largest unit reaching one
 * and returns null below one second; each caller substitutes its own fallback for that null.
 */
using RenriVel.Resources.UI;
using System;

namespace RenriVel.Utils
{
    public static class ReminderUtils
    {
        public static string ReminderInText(TimeSpan reminderAdvance)
        {
            // An exact zero advance gets its own resource, since GetTimeString would return null
            // for it.
            if (reminderAdvance.TotalSeconds == 0)
            {
                return Controls_base.Minutes0;
            }

            var result = GetTimeString(Resources.UI.Forms.ReminderBefore, reminderAdvance);
            return result ?? string.Empty;
        }

        public static string ExpressDue(DateTime start)
        {
            // A past start gives negative ticks and selects the "ago" format; Duration then makes
            // the span positive so unit selection works the same either way.
            var span = start - DateTime.Now;
            var beforeOrAfter = span.Ticks < 0;
            span = span.Duration();
            var result = GetTimeString(beforeOrAfter ? Resources.UI.Forms.ReminderAgo : Resources.UI.Forms.ReminderIn, span);
            return result ?? (Resources.UI.Forms.Now);
        }

        private static string GetTimeString(string formatString, TimeSpan span)
        {
            string f = null;
            //Days?
            if (span.TotalDays >= 1)
            {
                // Days are truncated. The count is shown alone when the leftover is under 0.05 day
                // or the Hours part is zero; otherwise, e.g. 2 days 5 hours (TotalDays 2.21), the
                // two arguments become "2 <days>" and "5 <hours>".
                double d = (int)span.TotalDays;
                if (Math.Abs(span.TotalDays - d) < 0.05 || span.Hours == 0)
                {
                    f = string.Format(formatString, d, d > 1 ? Controls_base.Days2
                        : Resources.UI.Forms.Day);
                }
                else
                {
                    f = string.Format(formatString, d + " " + (d > 1 ? Controls_base.Days2 : Resources.UI.Forms.Day),
                        span.Hours + " " + (span.Hours > 1 ? Controls_base.Hours4 : Resources.UI.Forms.Hour));
                }
                return f;
            }
            else if (span.TotalHours >= 1)
            {
                // Same rule in hours, where 0.05 hour is three minutes, so 1 hour 2 minutes prints
                // only the hour count.
                double d = (int)span.TotalHours;
                if (Math.Abs(span.TotalHours - d) < 0.05 || span.Minutes == 0)
                {
                    f = string.Format(formatString, d,
                            d > 1 ? Controls_base.Hours4 : Resources.UI.Forms.Hour);
                }
                else
                {
                    f = string.Format(formatString, d + " " + (d > 1 ? Controls_base.Hours4 : Resources.UI.Forms.Hour),
                        span.Minutes + " " + (span.Minutes > 1 ? Controls_base.Minutes5 : Resources.UI.Forms.Minute));
                }

                return f;
            }
            else if (span.TotalMinutes >= 1)
            {
                // Minutes are rounded with Math.Round's default to-even rule: 90 seconds gives
                // 1.5, which rounds to 2.
                double d = Math.Round(span.TotalMinutes);
                {
                    f = string.Format(formatString,
                          d, d > 1 ? Controls_base.Minutes5 : Resources.UI.Forms.Minute);
                }
                return f;
            }
            else if (span.TotalSeconds >= 1)
            {
                double d = Math.Round(span.TotalSeconds);
                {

                    f = string.Format(formatString, d,
                              d > 1 ? Controls_base.Seconds : Resources.UI.Forms.Second);
                }
                return f;
            }

            return f;
        }
    }
}
