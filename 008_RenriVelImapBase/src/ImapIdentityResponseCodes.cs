/*
 * Parses response codes that hold one number each: UIDVALIDITY, HIGHESTMODSEQ and MODSEQ.
 * TryParseUidValidity is also used by the COPYUID and APPENDUID parsers and accepts more than a
 * plain 32-bit number, mapping negative and oversized values back into uint. The modification
 * sequence parsers accept only values that fit in a non-negative long.
 */
using System.Buffers;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Imap.Base;

public class UidValidityResponseCode : IResponseCode
{
	public uint UidValidity { get; }

	private UidValidityResponseCode(uint validity) => UidValidity = validity;


	internal static bool TryParse(in ReadOnlySequence<byte> input, [NotNullWhen(true)] out UidValidityResponseCode? uidValidity)
	{
		uidValidity = null;

		if (!TryParseUidValidity(input, out uint validityValue))
		{
			return false;
		}

		uidValidity = new(validityValue);
		return true;
	}

	/// <summary>
	/// Tries three forms in order: a plain uint, a minus sign followed by digits, then a number too
	/// large for uint. Returns false only when none of them matches.
	/// </summary>
	internal static bool TryParseUidValidity(in ReadOnlySequence<byte> input, out uint uidValidity)
	{
		uidValidity = 0;
		if (input.TryReadUnsignedInt(out uint uid))
		{
			uidValidity = uid;
		}
		else if (!input.IsEmpty && input.FirstSpan[0] == (byte)'-' && input.Slice(1).TryReadUnsignedLong(out ulong negUid))
		{
			// Negating and then casting wraps into the uint range, e.g. "-1" becomes 4294967295
			// and "-2" becomes 4294967294.
			uidValidity = (uint)-(long)negUid;
		}
		else if (!input.IsEmpty && input.TryReadUnsignedLong(out ulong longUid))
		{
			// Correcting an issue with Protonmail that does a cast from uint32 to int32, then uint32.
			uidValidity = (uint)longUid;
		}
		else
		{
			return false;
		}

		return true;
	}

	public static implicit operator uint(UidValidityResponseCode uidNext) => uidNext.UidValidity;

	public override string ToString() => $"[UIDVALIDITY {UidValidity}]";
}

public class HighestModSeqResponseCode : IResponseCode
{
	public long HighestModSeq { get; }

	private HighestModSeqResponseCode(long modseq) => HighestModSeq = modseq;

	internal static bool TryParse(in ReadOnlySequence<byte> input, [NotNullWhen(true)] out HighestModSeqResponseCode? highestModSeq)
	{
		highestModSeq = null;

		// Values above long.MaxValue are rejected so that the cast to long below cannot turn
		// negative.
		if (!input.TryReadUnsignedLong(out ulong modseq) || modseq > long.MaxValue)
		{
			return false;
		}

		highestModSeq = new((long)modseq);
		return true;
	}

	public static implicit operator long(HighestModSeqResponseCode highestModSeq) => highestModSeq.HighestModSeq;

	public override string ToString() => $"[HIGHESTMODSEQ {HighestModSeq}]";
}

public class ModSeqResponseCode : IResponseCode
{
	public long ModSeq { get; }

	private ModSeqResponseCode(long modseq) => ModSeq = modseq;

	internal static bool TryParse(in ReadOnlySequence<byte> input, [NotNullWhen(true)] out ModSeqResponseCode? highestModSeq)
	{
		highestModSeq = null;

		if (!input.TryReadUnsignedLong(out ulong modseq) || modseq > long.MaxValue)
		{
			return false;
		}

		highestModSeq = new((long)modseq);
		return true;
	}

	public static implicit operator long(ModSeqResponseCode highestModSeq) => highestModSeq.ModSeq;

	/// <summary>
	/// Keeps only the low 32 bits of ModSeq.
	/// </summary>
	public static implicit operator uint(ModSeqResponseCode highestModSeq) => (uint)highestModSeq.ModSeq;

	public override string ToString() => $"[MODSEQ {ModSeq}]";
}
