/*
 * Parses two response codes that take arguments. UIDNEXT needs a single unsigned number and fails
 * otherwise. ANNOTATIONS reads space-separated tokens in any order, taking the first number as a
 * size limit and a recognised word as a support level; its parse never fails and falls back to
 * Full with no size limit.
 */
using System.Buffers;
using System.Diagnostics.CodeAnalysis;

using static RenriVel.Imap.Base.ImapSyntax;

namespace RenriVel.Imap.Base;

public class UidNextResponseCode : IResponseCode
{
	public uint UidNext { get; }

	private UidNextResponseCode(uint uid) =>
		UidNext = uid;

	internal static bool TryParse(in ReadOnlySequence<byte> input, [NotNullWhen(true)] out UidNextResponseCode? uidNext)
	{
		uidNext = null;

		if (!input.TryReadUnsignedInt(out uint uid))
		{
			return false;
		}

		uidNext = new UidNextResponseCode(uid);
		return true;
	}

	public static implicit operator uint(UidNextResponseCode uidNext) => uidNext.UidNext;

	public override string ToString() => $"[UIDNEXT {UidNext}]";
}

public class AnnotationsResponseCode : IResponseCode
{
	/// <remarks>
	/// Do not reorder!
	/// </remarks>
	private static readonly SequenceComparable[] LEVELS =
		 SequenceComparable.FromEnum<SupportLevel>();

	public SupportLevel Level { get; }

	/// <summary>
	/// -1 means no size limit was given.
	/// </summary>
	public int SizeLimit { get; } = -1;

	private AnnotationsResponseCode(SupportLevel level, int sizeLimit)
	{
		Level = level;
		SizeLimit = sizeLimit;
	}

	internal static bool TryParse(in ReadOnlySequence<byte> input, [NotNullWhen(true)] out AnnotationsResponseCode? annotations)
	{
		annotations = null;

		// The order of params doesn't matter, but we'll manage that
		bool expectSizeLimit = true;
		SupportLevel level = SupportLevel.Full;
		int sizeLimit = -1;

		SequenceReader<byte> reader = new(input);
		while (true)
		{
			// The space is consumed, so the next pass starts at the following token; when no space
			// remains, the rest of the input becomes the last token.
			bool succeded = reader.TryReadTo(out ReadOnlySequence<byte> current, WSP, true);
			
			// NOTE: If we haven't found the space, buy we have remaining data, then we have an issue with parsing
			if (!expectSizeLimit || !succeded)
			{
				current = reader.Sequence.Slice(reader.Position);
				if (current.IsEmpty)
				{
					break;
				}
			}

			// Only the first numeric token becomes the size limit, capped at int.MaxValue, e.g.
			// 4294967295 becomes 2147483647. After a trailing number the loop runs once more on
			// that same token, which then reaches the level check and the final break.
			if (sizeLimit == -1 && current.TryReadUnsignedInt(out uint sizeLimitResult))
			{
				sizeLimit = (int)Math.Min(sizeLimitResult, int.MaxValue);
				continue;
			}

			SupportLevel supportLevelResult = (SupportLevel)LEVELS.Switch(current);
			// The unsigned cast turns any negative result into a huge value, so one comparison
			// admits only None, ReadOnly and NoPrivate; anything else, Full included, leaves the
			// current level unchanged.
			level = (uint)supportLevelResult <= (uint)SupportLevel.NoPrivate ? supportLevelResult : level;

			if (!succeded)
			{
				break;
			}
		}

		annotations = new(level, sizeLimit);
		return true;
	}

	public override string ToString()
	{
		return $"[ANNOTATIONS {SizeLimit} {Level}]";
	}

	public enum SupportLevel
	{
		None = 0,
		ReadOnly = 1,
		NoPrivate = 2,
		Full = 3
	}
}
