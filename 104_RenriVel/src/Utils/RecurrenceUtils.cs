/*
 * Builds a localized recurrence description such as "Occurs every 3 days" from a frequency and an
 * interval count, taking every phrase from the Forms resources and choosing the singular unit only
 * when count is exactly 1.
 */
using RenriVel.Resources.UI;
using RenriVel.Schedule.Recurrence;

namespace RenriVel.Utils
{
    public static class RecurrenceUtils
    {
        public static string RecurrenceText(RecurrenceFrequency freq, int count)
        {
            string recurrence = "";
            recurrence += Forms.OccursEvery; //Occurs every
            recurrence += " ";
            recurrence += count.ToString();
            recurrence += " ";
            // Any count other than 1, including 0, takes the plural unit; a frequency not listed
            // here appends no unit, so the text ends with the space added above.
            switch (freq)
            {
                case RecurrenceFrequency.Secondly:
                    recurrence += count == 1 ? Forms.Second : Forms.Seconds;
                    break;
                case RecurrenceFrequency.Minutely:
                    recurrence += count == 1 ? Forms.Minute : Forms.Minutes;
                    break;
                case RecurrenceFrequency.Hourly:
                    recurrence += count == 1 ? Forms.Hour : Forms.Hours;
                    break;
                case RecurrenceFrequency.Daily:
                    recurrence += count == 1 ? Forms.Day : Forms.Days;
                    break;
                case RecurrenceFrequency.Weekly:
                    recurrence += count == 1 ? Forms.Week : Forms.Weeks;
                    break;
                case RecurrenceFrequency.Monthly:
                    recurrence += count == 1 ? Forms.Month : Forms.Months;
                    break;
                case RecurrenceFrequency.Yearly:
                    recurrence += count == 1 ? Forms.Year : Forms.Years;
                    break;

            }
            return recurrence;
        }
    }
}
