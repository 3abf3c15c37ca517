using System;

namespace RenriVel.Storage;

/// <summary>
/// Provides value fixups used when sorting items.
/// </summary>
public static class ItemSort
{
    /// <summary>
    /// Fixup a date value that is stored as its ticks.
    /// </summary>
    /// <param name="id">The identifier.</param>
    public static IComparable FixupDate(IComparable id)
    {
        // A long is read as UTC ticks, and every other value, a DateTime included, is returned
        // unchanged. Negative or too-large ticks make the DateTime constructor throw.
        if (id is long ticks)
        {
            return new DateTime(ticks, DateTimeKind.Utc);
        }

        return id;
    }

    /// <summary>
    /// Fixup a date value that is stored as its ticks, and is to be sorted in reverse order.
    /// </summary>
    /// <param name="id">The identifier.</param>
    public static IComparable FixupDateReverseMinimum(IComparable id)
    {
        DateTime dateTime;

        if (id is long ticks)
        {
            dateTime = new DateTime(ticks, DateTimeKind.Utc);
        }
        else if (id is DateTime dt)
        {
            dateTime = dt;
        }
        else
        {
            return id;
        }

        // An unset date (ticks 0 or DateTime.MinValue) becomes MaxValue, so it ranks above every
        // real date.
        if (dateTime == DateTime.MinValue)
        {
            return DateTime.MaxValue;
        }

        return dateTime;
    }

    /// <summary>
    /// Fixup a date value to use the minimal time of the date only.
    /// </summary>
    public static IComparable DateOnly(IComparable id)
    {
        DateTime dateTime;

        if (id is long ticks)
        {
            dateTime = new DateTime(ticks, DateTimeKind.Utc);
        }
        else if (id is DateTime dt)
        {
            dateTime = dt;
        }
        else
        {
            return id;
        }

        // Drops the time of day but keeps Kind, so two times on one day compare equal.
        return dateTime.Date;
    }
}
