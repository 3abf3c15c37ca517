/*
 * Parses a PERMANENTFLAGS response code. The parenthesised flag list is split on spaces, each
 * token is matched against a fixed set of system and well-known keyword flags, and each match is
 * stored as the constant's own text. \* sets CustomFlags instead of being listed, and unrecognised
 * tokens are dropped. For example (\Seen \Deleted \*) gives Flags [\Seen, \Deleted] and
 * CustomFlags true.
 */
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Collections;

using static RenriVel.Imap.Base.ImapSyntax;

namespace RenriVel.Imap.Base;

public class PermanentFlagsResponseCode : IResponseCode, IEnumerable<string>
{
	/// <summary>
	/// List of delimiter characters. Order important for performance (most frequest first)
	/// </summary>
	private static readonly byte[] LIST_DELIMITERS = [WSP, RPAREN];

	#region Well-Known Flags

	private static readonly SequenceComparable F_ANSWERED = "\\Answered";
	private static readonly SequenceComparable F_FLAGGED = "\\Flagged";
	private static readonly SequenceComparable F_DELETED = "\\Deleted";
	private static readonly SequenceComparable F_DRAFT = "\\Draft";
	private static readonly SequenceComparable F_SEEN = "\\Seen";
	private static readonly SequenceComparable F_FORWARDED = "$Forwarded";
	private static readonly SequenceComparable F_SENT = "$MDNSent";
	private static readonly SequenceComparable F_RECEIVED = "$MDNReceived";
	private static readonly SequenceComparable F_PINNED = "$Pinned";

	private static readonly SequenceComparable F_CUSTOM = "\\*";

	#endregion

	public IReadOnlyList<string> Flags { get; }

	public bool CustomFlags { get; }

	private PermanentFlagsResponseCode(IReadOnlyList<string> flags, bool customFlags)
	{
		Flags = flags;
		CustomFlags = customFlags;
	}

	internal static bool TryParse(in ReadOnlySequence<byte> input, [NotNullWhen(true)] out PermanentFlagsResponseCode? permanentFlags)
	{
		permanentFlags = null;

		SequenceReader<byte> reader = new(input);
		// Input with no opening parenthesis fails; anything before the parenthesis is skipped.
		if (!reader.TryAdvanceTo(LPAREN, true))
		{
			return false;
		}

		// Parse list of flags
		List<string> flagsList = [];
		bool hasCustom = false;

		// When the closing parenthesis is found, IsNext consumes it, which ends the loop; text
		// after it is not read.
		while (!reader.IsNext(RPAREN, true))
		{
			reader.AdvancePast(WSP);

			// The delimiter is left in place so the loop check still sees a closing parenthesis; a
			// list with neither delimiter ahead is unterminated and fails.
			if (!reader.TryReadToAny(out ReadOnlySequence<byte> current, LIST_DELIMITERS, false))
			{
				return false;
			}

			// An empty token means the next byte is already the closing parenthesis, because
			// spaces were skipped just before.
			if (current.IsEmpty)
			{
				continue;
			}

			// TYPE SAFETY: The order is important here
			if (current.EqualsTo(F_ANSWERED))				flagsList.Add(F_ANSWERED.Source);
			else if (current.EqualsTo(F_FLAGGED))			flagsList.Add(F_FLAGGED.Source);
			else if (current.EqualsTo(F_DELETED))			flagsList.Add(F_DELETED.Source);
			else if (current.EqualsTo(F_DRAFT))				flagsList.Add(F_DRAFT.Source);
			else if (current.EqualsTo(F_SEEN))				flagsList.Add(F_SEEN.Source);
			else if (current.EqualsTo(F_FORWARDED))			flagsList.Add(F_FORWARDED.Source);
			else if (current.EqualsTo(F_SENT))				flagsList.Add(F_SENT.Source);
			else if (current.EqualsTo(F_RECEIVED))			flagsList.Add(F_RECEIVED.Source);
			else if (current.EqualsTo(F_PINNED))			flagsList.Add(F_PINNED.Source);
			else if (current.EqualsTo(F_CUSTOM))			hasCustom = true;
		}

		permanentFlags = new(flagsList, hasCustom);
		return true;
	}

	/// <summary>
	/// \* is not stored in Flags, so it never appears in this text, even when CustomFlags is true.
	/// </summary>
	public override string ToString() => $"[PERMANENTFLAGS {string.Join(' ', Flags)}]";

	public IEnumerator<string> GetEnumerator() => ((IEnumerable<string>)Flags).GetEnumerator();

	IEnumerator IEnumerable.GetEnumerator() => ((IEnumerable<string>)Flags).GetEnumerator();
}
