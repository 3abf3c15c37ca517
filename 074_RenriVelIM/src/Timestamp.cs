using System;
using System.Globalization;

namespace RenriVel.Accounts.IM;

/// <summary>
/// A chat service's point in time, kept as microseconds since the Unix epoch (UTC). Chat services give it as
/// milliseconds, as seconds, or as Slack's "seconds.microseconds" text, which also serves as a message id.
/// </summary>
public readonly struct Timestamp : IEquatable<Timestamp>, IComparable<Timestamp>
{
    private readonly long microseconds;

    /// <summary>
    /// From milliseconds since the epoch.
    /// </summary>
    public Timestamp(long milliseconds)
    {
        microseconds = milliseconds * 1000;
    }

    /// <summary>
    /// From seconds since the epoch, with a fraction.
    /// </summary>
    public Timestamp(double seconds)
    {
        microseconds = (long)Math.Round(seconds * 1_000_000d);
    }

    private Timestamp(long microseconds, bool _)
    {
        this.microseconds = microseconds;
    }

    /// <summary>
    /// The time since the epoch.
    /// </summary>
    public TimeSpan TimeSpan => TimeSpan.FromTicks(microseconds * 10);

    /// <summary>
    /// The time as a UTC date.
    /// </summary>
    public DateTime Date => DateTime.SpecifyKind(new DateTime(1970, 1, 1).AddTicks(microseconds * 10), DateTimeKind.Utc);

    public static Timestamp Parse(DateTime dateTime) =>
        new((dateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).Ticks / 10, true);

    public static Timestamp Parse(DateTimeOffset dateTime) => Parse(dateTime.UtcDateTime);

    /// <summary>
    /// Parses "seconds.microseconds" (Slack's ts); the fraction may have fewer digits.
    /// </summary>
    public static Timestamp Parse(string value)
    {
        var dot = value.IndexOf('.');
        var seconds = long.Parse(dot < 0 ? value : value.Substring(0, dot), CultureInfo.InvariantCulture);
        var fraction = dot < 0 ? "" : value.Substring(dot + 1);
        var micro = fraction.Length == 0 ? 0 : long.Parse(fraction.PadRight(6, '0').Substring(0, 6), CultureInfo.InvariantCulture);
        return new(seconds * 1_000_000 + micro, true);
    }

    /// <summary>
    /// "seconds.microseconds", the form Parse(string) reads.
    /// </summary>
    public override string ToString() =>
        (microseconds / 1_000_000).ToString(CultureInfo.InvariantCulture) + "." + (microseconds % 1_000_000).ToString("D6", CultureInfo.InvariantCulture);

    public bool Equals(Timestamp other) => microseconds == other.microseconds;

    public override bool Equals(object? obj) => obj is Timestamp other && Equals(other);

    public override int GetHashCode() => microseconds.GetHashCode();

    public int CompareTo(Timestamp other) => microseconds.CompareTo(other.microseconds);

    public static bool operator ==(Timestamp a, Timestamp b) => a.Equals(b);

    public static bool operator !=(Timestamp a, Timestamp b) => !a.Equals(b);

    public static bool operator <(Timestamp a, Timestamp b) => a.microseconds < b.microseconds;

    public static bool operator >(Timestamp a, Timestamp b) => a.microseconds > b.microseconds;

    public static bool operator <=(Timestamp a, Timestamp b) => a.microseconds <= b.microseconds;

    public static bool operator >=(Timestamp a, Timestamp b) => a.microseconds >= b.microseconds;
}
