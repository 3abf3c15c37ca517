#pragma warning disable IDE0130 // Namespace does not match folder structure
namespace RenriVel.Utils;

internal static class DateTimeUtils
{
    #region internal-class-methods

    public static DateTime DateTimeSafeSubtractTimeSpan(DateTime date, TimeSpan span)
    {
        try
        {
            // Only TimeSpan.MinValue overflows on negation, because its magnitude is one tick
            // beyond MaxValue.
            span = -span;
        }
        catch (OverflowException)
        {
            // If the span Ticks is a positive number, then use MinValue to ensure a negative time span.
            // The opposite applies when the value is negative.
            if (span.Ticks >= 0)
            {
                span = TimeSpan.MinValue;
            }
            else
            {
                // Reached only for MinValue, so MaxValue is the nearest representable opposite.
                span = TimeSpan.MaxValue;
            }
        }

        return DateTimeSafeAddTimeSpan(date, span);
    }

    public static DateTime DateTimeSafeAddTimeSpan(DateTime date, TimeSpan span)
    {
        // The date time safe methods are used due to DateTime.MinValue.Add method issues
        try
        {
            // Throws when the result falls outside DateTime's range; the sign of span decides
            // which bound is returned.
            return date + span;
        }
        catch (ArgumentOutOfRangeException)
        {
            // If the span Ticks is a positive number, then use MaxValue to ensure a positive time span.
            if (span.Ticks >= 0)
            {
                return DateTime.MaxValue;
            }

            return DateTime.MinValue;
        }
    }

    #endregion
}
