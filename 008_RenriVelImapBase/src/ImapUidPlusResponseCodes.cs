/*
 * Parses the response codes whose arguments are space-separated fields. COPYUID reads a UID
 * validity and two sequence sets, APPENDUID a UID validity and one UID, and MESSAGELIMIT two
 * unsigned numbers. Every field but the last must end in a space; the last may instead run to the
 * end of the input, and any text after it is ignored. Validity fields go through
 * UidValidityResponseCode.TryParseUidValidity.
 */
using System.Buffers;
using System.Diagnostics.CodeAnalysis;

using static RenriVel.Imap.Base.ImapSyntax;

namespace RenriVel.Imap.Base;

public class CopyUidResponseCode : IResponseCode
{
	public uint UidValidity { get; }

	public SequenceSet From { get; }

	public SequenceSet To { get; }

	private CopyUidResponseCode(uint uidValidity, SequenceSet from, SequenceSet to)
	{
		UidValidity = uidValidity;
		From = from;
		To = to;
	}

	internal static bool TryParse(in ReadOnlySequence<byte> input, [NotNullWhen(true)] out CopyUidResponseCode? copyUid)
	{
		copyUid = null;

		SequenceReader<byte> reader = new(input);
		// Example: "38505 304,319:320 3956:3958" yields validity 38505, From 304,319:320 and To
		// 3956:3958.
		if (!reader.TryReadTo(out ReadOnlySequence<byte> current, WSP, true) ||
			!UidValidityResponseCode.TryParseUidValidity(current, out uint validity))
		{
			return false;
		}

		// Skips any further spaces, so several spaces between fields are accepted.
		reader.AdvancePast(WSP);

		// SequenceSet.ParseFrom can throw on malformed text; the catch turns that into a failed
		// parse.
		try
		{
			if (!reader.TryReadTo(out current, WSP, true))
			{
				return false;
			}

			SequenceSet from = SequenceSet.ParseFrom(current);

			reader.AdvancePast(WSP);

			if (!reader.TryReadTo(out current, WSP, true))
			{
				// With no space left, an empty remainder means the field is missing and parsing
				// fails; otherwise the rest of the input is the final field.
				if (reader.End)
				{
					return false;
				}

				current = reader.Sequence.Slice(reader.Position);
			}

			SequenceSet to = SequenceSet.ParseFrom(current);
			copyUid = new CopyUidResponseCode(validity, from, to);
			return true;
		}
		catch
		{
			return false;
		}
	}

	public override string ToString() => $"[COPYUID {UidValidity} {From} {To}]";
}

public class AppendUidResponseCode : IResponseCode
{
	public uint UidValidity { get; }

	public uint Uid { get; }

	private AppendUidResponseCode(uint uidValidity, uint uid)
	{
		UidValidity = uidValidity;
		Uid = uid;
	}

	internal static bool TryParse(in ReadOnlySequence<byte> input, [NotNullWhen(true)] out AppendUidResponseCode? appendUid)
	{
		appendUid = null;

		SequenceReader<byte> reader = new(input);
		if (!reader.TryReadTo(out ReadOnlySequence<byte> current, WSP, true) ||
			!UidValidityResponseCode.TryParseUidValidity(current, out uint validity))
		{
			return false;
		}

		reader.AdvancePast(WSP);

		if (!reader.TryReadTo(out current, WSP, true))
		{
			if (reader.End)
			{
				return false;
			}

			current = reader.Sequence.Slice(reader.Position);
		}

		if (!current.TryReadUnsignedInt(out uint uid))
		{
			return false;
		}

		appendUid = new AppendUidResponseCode(validity, uid);
		return true;
	}

	public override string ToString() => $"[APPENDUID {UidValidity} {Uid}]";
}

public class MessageLimitResponseCode : IResponseCode
{
	public uint Limit { get; }

	public uint LowestProcessedUid { get; }

	private MessageLimitResponseCode(uint limit, uint uid)
	{
		Limit = limit;
		LowestProcessedUid = uid;
	}

	internal static bool TryParse(in ReadOnlySequence<byte> input, [NotNullWhen(true)] out MessageLimitResponseCode? messageLimit)
	{
		messageLimit = null;

		SequenceReader<byte> reader = new(input);
		// Unlike the two codes above, the first field here is a plain uint, without the negative
		// or oversized forms that TryParseUidValidity accepts.
		if (!reader.TryReadTo(out ReadOnlySequence<byte> current, WSP, true) ||
			!current.TryReadUnsignedInt(out uint limit))
		{
			return false;
		}

		reader.AdvancePast(WSP);

		if (!reader.TryReadTo(out current, WSP, true))
		{
			if (reader.End)
			{
				return false;
			}

			current = reader.Sequence.Slice(reader.Position);
		}

		if (!current.TryReadUnsignedInt(out uint uid))
		{
			return false;
		}

		messageLimit = new MessageLimitResponseCode(limit, uid);
		return true;
	}

	public override string ToString() => $"[MESSAGELIMIT {Limit} {LowestProcessedUid}]";
}
