// Replacement for System.DateOnly and System.TimeOnly (.NET 6+ BCL types that net48 lacks and no
// package serves): a date without a time and a time of day, with the members the program calls.
// Declared in the RenriVel namespace, where every user finds it: as System.DateOnly the System.Text.Json
// source generator would take it for the .NET 6 type and name a converter net48's library lacks.
using System;

namespace RenriVel
{
    public readonly struct DateOnly : IEquatable<DateOnly>, IComparable<DateOnly>
    {
        private readonly int dayNumber;

        public DateOnly(int year, int month, int day)
        {
            dayNumber = (int)(new DateTime(year, month, day).Ticks / TimeSpan.TicksPerDay);
        }

        private DateOnly(int dayNumber)
        {
            this.dayNumber = dayNumber;
        }

        public int Year => ToDateTime(TimeOnly.MinValue).Year;

        public int Month => ToDateTime(TimeOnly.MinValue).Month;

        public int Day => ToDateTime(TimeOnly.MinValue).Day;

        public static DateOnly FromDateTime(DateTime dateTime) => new DateOnly((int)(dateTime.Ticks / TimeSpan.TicksPerDay));

        public DateTime ToDateTime(TimeOnly time) => new DateTime(dayNumber * TimeSpan.TicksPerDay + time.Ticks);

        public bool Equals(DateOnly other) => dayNumber == other.dayNumber;

        public override bool Equals(object obj) => obj is DateOnly other && Equals(other);

        public override int GetHashCode() => dayNumber;

        public int CompareTo(DateOnly other) => dayNumber.CompareTo(other.dayNumber);

        public static bool operator ==(DateOnly left, DateOnly right) => left.dayNumber == right.dayNumber;

        public static bool operator !=(DateOnly left, DateOnly right) => left.dayNumber != right.dayNumber;

        public override string ToString() => ToDateTime(TimeOnly.MinValue).ToShortDateString();
    }

    public readonly struct TimeOnly : IEquatable<TimeOnly>
    {
        public TimeOnly(long ticks)
        {
            Ticks = ticks;
        }

        public static TimeOnly MinValue => new TimeOnly(0);

        public long Ticks { get; }

        public bool Equals(TimeOnly other) => Ticks == other.Ticks;

        public override bool Equals(object obj) => obj is TimeOnly other && Equals(other);

        public override int GetHashCode() => Ticks.GetHashCode();
    }
}
