/*
 * Represents an inclusive range of unsigned numbers with value equality on both bounds; a
 * one-number range prints as that number, a wider one as start:end.
 */
namespace RenriVel.Imap.Base;

public class Sequence : IEquatable<Sequence>
{
	internal Sequence(uint rangeStart, uint rangeEnd)
	{
		// Bounds given in reverse are swapped, e.g. (9, 3) stores 3 to 9.
		if (rangeStart > rangeEnd)
		{
			RangeStart = rangeEnd;
			RangeEnd = rangeStart;
		}
		else
		{
			RangeStart = rangeStart;
			RangeEnd = rangeEnd;
		}
	}

	internal Sequence(Sequence sq) : this(sq.RangeStart, sq.RangeEnd)
	{
	}

	internal Sequence Reset(uint rangeSingle) => Reset(rangeSingle, rangeSingle);

	/// <summary>
	/// Unlike the constructor, Reset stores the bounds as given without swapping, so callers must
	/// pass a start no greater than the end; it returns this object for chaining.
	/// </summary>
	internal Sequence Reset(uint rangeStart, uint rangeEnd)
	{
		RangeStart = rangeStart;
		RangeEnd = rangeEnd;
		return this;
	}

	public uint RangeStart { get; internal set; }
	public uint RangeEnd { get; internal set; }
	/// <summary>
	/// Counts both ends, e.g. 3 to 9 gives 7 and a single number gives 1.
	/// </summary>
	public uint Count => (RangeEnd - RangeStart) + 1;

	public override string ToString()
	{
		if (RangeStart != RangeEnd)
		{
			return $"{RangeStart}:{RangeEnd}";
		}

		return $"{RangeStart}";
	}

	public bool Equals(Sequence? other)
	{
		return other is not null && (ReferenceEquals(other, this) || other.RangeStart == RangeStart && other.RangeEnd == RangeEnd);
	}

	public override int GetHashCode() => HashCode.Combine(RangeStart, RangeEnd);
	public static bool operator ==(Sequence? left, Sequence? right) => (left is null && right is null) || (left is not null && right is not null && left.Equals(right));
	public static bool operator !=(Sequence? left, Sequence? right) => !(left == right);
	public override bool Equals(object? obj) => obj is Sequence sequence && sequence.Equals(this);
}
