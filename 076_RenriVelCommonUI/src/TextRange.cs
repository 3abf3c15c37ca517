/*
 * Holds an inclusive character range from Start to End, used for RTL runs and compared by value.
 */
namespace RenriVel.Common.UI;
public struct TextRange
{
	private int start;
	public int Start
	{
		get => start;
		set => start = value;
	}

	private int end;

	public int End
	{
		get => end;
		set => end = value;
	}

	/// <summary>
	/// The range also accepts the position one past End, so a range from 3 to 6 matches positions 3
	/// through 7.
	/// </summary>
	public bool IsPositionInside(int position)
	{
		return start <= position && position <= end + 1;
	}

	public TextRange(int start, int end)
	{
		this.start = start;
		this.end = end;
	}

	public override bool Equals(object? obj)
	{
		if (obj is TextRange range)
		{
			// Two ranges are equal when both bounds match.
			return range.End == End && range.Start == Start;
		}
		return base.Equals(obj);
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	public override string ToString()
	{
		return $"Start={start}, End={end}";
	}
}
