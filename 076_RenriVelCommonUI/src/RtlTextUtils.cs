/*
 * Finds right-to-left runs in a string and maps a horizontal pixel position to a character index
 * within that string. GetRtlRanges gets bidi categories through the non-public
 * CharUnicodeInfo.GetBidiCategory. GetCharIndexInString starts from a proportional guess. It then
 * walks forwards or backwards, comparing cumulative widths against the target. Widths come from
 * precomputed textExtents or from TextRendererEx. Inside an RTL run the target is mirrored. The
 * walk repeats while it crosses into or out of a run. Failures are rethrown as
 * ApplicationException, with the inputs stored in Data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace RenriVel.Common.UI;

public static class RtlTextUtils
{
	/// <summary>
	/// The cast bidi result is compared against these values: 64 for right-to-left and 32 for
	/// left-to-right, with any other value treated as neither.
	/// </summary>
	public enum StrongBidiCategory
	{
		Other = 0,
		StrongLeftToRight = StrongRightToLeft >> 1,
		StrongRightToLeft = 1 << 6
	}

	/// <summary>
	/// A run starts at the first strong right-to-left char and closes just before the next strong
	/// left-to-right one, so neutral chars keep it open. For RTL letters at 3–5, a space at 6 and
	/// an LTR letter at 7, the range is 3..6.
	/// </summary>
	public static IEnumerable<TextRange> GetRtlRanges(string text)
	{
		// The lookup happens once per call; if the method is absent it is null, and the first
		// Invoke throws. Empty text never invokes it.
		var getBidiMethod = typeof(CharUnicodeInfo).GetMethod("GetBidiCategory",
			BindingFlags.Static | BindingFlags.NonPublic, null, [typeof(string), typeof(int)], null);

		// The argument array is reused, and only the index slot is overwritten on each step.
		object[] getBidiMethodParameters = [text, 0];

		var ranges = new List<TextRange>();

		var rangeStart = -1;
		for(var pos = 0; pos < text.Length;)
		{
			getBidiMethodParameters[1] = pos;
			var getBidiResult = (StrongBidiCategory)getBidiMethod!.Invoke(null, getBidiMethodParameters)!;
			if (getBidiResult == StrongBidiCategory.StrongRightToLeft)
			{
				if(rangeStart == -1)
				{
					rangeStart = pos;
				}
			}
			else if(rangeStart >= 0 && getBidiResult == StrongBidiCategory.StrongLeftToRight)
			{
				ranges.Add(new TextRange(rangeStart, pos - 1));
				rangeStart = -1;
			}

			// Skip low surrogate.
			pos += char.IsSurrogatePair(text, pos) ? 2 : 1;
		}

		// A run still open at the end of the text extends to the last char.
		if (rangeStart >= 0)
		{
			ranges.Add(new TextRange(rangeStart, text.Length - 1));
		}

		return ranges;
	}

	/// <summary>
	/// Every measurement uses these flags, so widths of prefixes and whole strings stay comparable.
	/// </summary>
	private static readonly TextFormatFlags formatFlags =
		TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak | TextFormatFlags.ExpandTabs | TextFormatFlags.NoPrefix |
		TextFormatFlags.TextBoxControl | TextFormatFlags.NoPadding | TextFormatFlags.PreserveGraphicsClipping;

	/// <summary>
	/// textExtents holds cumulative widths, where element i is the width of chars 0..i.
	/// textRangesOffset converts indexes in text to the coordinates used by rtlRanges.
	/// </summary>
	public static int GetCharIndexInString(float[]? textExtents, Font font, List<TextRange>? rtlRanges, ReadOnlySpan<char> text, int textRangesOffset, int pos)
	{
		try
		{
			return GetCharIndexInStringInternal(textExtents, font, rtlRanges, text, textRangesOffset, pos);
		}
		catch(Exception ex)
		{
			throw new ApplicationException("Failed getting char index", ex)
			{
				Data =
				{
					{"textExtents", textExtents != null ? string.Join(",", textExtents) : "-"},
					{"rtlRanges", rtlRanges != null ? string.Join(",", rtlRanges) : "-"},
					{"text", text.ToString()},
					{"textRangesOffset", textRangesOffset},
					{"pos", pos}
				}
			};
		}
	}

	private static int GetCharIndexInStringInternal(float[]? textExtents, Font font, List<TextRange>? rtlRanges, ReadOnlySpan<char> text, int textRangesOffset, int pos)
	{
		var size = new Size(int.MaxValue, int.MaxValue);

		var extents = textExtents != null ? (float)textExtents.LastOrDefault() : TextRendererEx.MeasureText(text, font, size, formatFlags).Width;

		// Null char index initial guess.
		var charIndex = Math.Max(0, Math.Min(text.Length - 1, pos * text.Length / (extents > 0 ? (int)extents : 1)));

		// Avoid starting with the low surrogate.
		if(charIndex >= 0 && charIndex < text.Length && char.IsSurrogate(text[charIndex]))
		{
			charIndex = Math.Max(0, charIndex - 1);
		}

		bool changed;
		var prevExtents = 0f;
		int charCount;
		TextRange? currentTextRange = null;
		int dAdd;
		do
		{
			charCount = charIndex;

			changed = false;
			prevExtents = 0;

			int rtlSectionLength;

			// Inside an RTL run, only the run's slice is measured and cp becomes the distance from
			// the run's right edge. For example, a width before the run of 40, a run width of 60
			// and pos 70 give cp 30.
			var rtlRange = getRtlRange(rtlRanges, charIndex + textRangesOffset);
			var cp = (float)pos;
			var t = text;
			dAdd = 0;
			if (rtlRange != null)
			{
				var start = rtlRange.Value.Start;
				start = Math.Max(0, start - textRangesOffset);
				var end = rtlRange.Value.End;
				end -= textRangesOffset;

				var drawStartPosition = Math.Max(start, 0);
				t = text.Slice(drawStartPosition, Math.Min(text.Length - drawStartPosition, end - drawStartPosition + 1));

				float beforeWidth;
				float currentWidth;
				if (textExtents != null)
				{
					beforeWidth = drawStartPosition > 0 ? textExtents[drawStartPosition - 1] : 0f;
					// Extents are rebased to the slice start by subtracting the width before it,
					// and this array replaces textExtents from here on.
					textExtents = textExtents.Skip(drawStartPosition).Take(t.Length).Select(e => e - beforeWidth).ToArray();
					currentWidth = textExtents.LastOrDefault();
				}
				else
				{
					beforeWidth = TextRendererEx.MeasureText(text[..drawStartPosition], font, size,
						formatFlags).Width;
					currentWidth = TextRendererEx.MeasureText(t, font, size,
						formatFlags).Width;
				}
				// The starting count is the number of chars from charIndex to the run end, capped
				// at the slice length.
				rtlSectionLength = Math.Min(t.Length, end - charIndex + 1);
				cp = beforeWidth + currentWidth - pos;
				prevExtents = textExtents != null ? rtlSectionLength > 0 ? textExtents[rtlSectionLength - 1] : 0 : TextRendererEx.MeasureText(t[..rtlSectionLength], font, size,
					formatFlags).Width;

				// dAdd turns counts relative to the slice back into indexes within text.
				dAdd = drawStartPosition;
				charCount = rtlSectionLength;
				currentTextRange = rtlRange;
			}
			else
			{
				prevExtents = textExtents != null ? charIndex > 0 ? textExtents[charIndex - 1] : 0 : TextRendererEx.MeasureText(t[..charIndex], font, size,
					formatFlags).Width;
			}

			// The walk goes forwards when the width before the current boundary does not exceed
			// the target, and backwards otherwise.
			if(prevExtents <= cp && pos >= 0)
			{
				// Measure forwards.
				var l = charCount;
				while (l <= t.Length)
				{
					var e = textExtents != null? l > 0 ? textExtents[l - 1] : 0 : TextRendererEx.MeasureText(t[..l], font, size, formatFlags).Width;
					// This rounds to the nearest boundary. With prev 30 and e 38, cp 33 stops at
					// 30 (5 >= 3), while cp 35 moves on to 38.
					if (e > cp && e - cp >= cp - prevExtents)
					{
						break;
					}

					prevExtents = e;
					charCount = l;

					charIndex = (charCount + dAdd);

					if (rtlRange != null)
					{
						// When the index leaves the current RTL run, the outer loop repeats with
						// the new index.
						changed = !rtlRange.Value.IsPositionInside(charIndex + textRangesOffset);
					}
					else
					{
						var actualRtlRange = getRtlRange(rtlRanges, charIndex + textRangesOffset);
						// When plain text is being measured, the outer loop repeats if the new
						// index lands in an RTL range and either no range was set yet or the range
						// equals the previous one.
						changed = actualRtlRange != null && (currentTextRange == null || actualRtlRange.Value.Equals(currentTextRange.Value));
					}

					// A surrogate pair is crossed in one step, so the count never splits a
					// character.
					l += l < t.Length - 1 && char.IsSurrogatePair(t[l], t[l + 1]) ? 2 : 1;
				}
			}
			else
			{
				// Measure backwards.
				var l = charCount;
				while (l >= 0)
				{
					var e = textExtents != null? l > 0 ? textExtents[l - 1] : 0 : TextRendererEx.MeasureText(t[..l], font, size, formatFlags).Width;

					// This mirrors the forward test, stopping at the boundary nearest to cp.
					if (e <= cp && cp - e >= prevExtents - cp)
					{
						break;
					}

					prevExtents = e;
					charCount = l;

					charIndex = (charCount + dAdd);

					if (rtlRange != null)
					{
						changed = !rtlRange.Value.IsPositionInside(charIndex + textRangesOffset);
					}
					else
					{
						var actualRtlRange = getRtlRange(rtlRanges, charIndex + textRangesOffset);
						changed = actualRtlRange != null && (currentTextRange == null || actualRtlRange.Value.Equals(currentTextRange.Value));
					}

					l -= l < t.Length && char.IsLowSurrogate(t[l]) ? 2 : 1;
				}
			}
		} while(changed);

		// The result is the count within the slice plus the slice start, or plain charCount when
		// no RTL run applied.
		return charCount + dAdd;
	}

	/// <summary>
	/// This convenience overload computes the RTL ranges itself, uses offset 0, and measures with
	/// TextRendererEx.
	/// </summary>
	public static int GetCharIndexInString(Font font, string text, int pos)
	{
		var ranges = new List<TextRange>(GetRtlRanges(text));
		return GetCharIndexInString(null, font, ranges, text, 0, pos);
	}

	/// <summary>
	/// Returns the first range that contains the position; because IsPositionInside accepts one
	/// past End, the char after a run also matches.
	/// </summary>
	private static TextRange? getRtlRange(List<TextRange>? ranges, int textPosition)
	{
		if(ranges != null)
		{
			foreach(var range in ranges)
			{
				if(range.IsPositionInside(textPosition))
				{
					return range;
				}
			}
		}

		return null;
	}
}
