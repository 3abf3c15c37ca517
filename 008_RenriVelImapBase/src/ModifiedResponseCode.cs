/*
 * Parses a MODIFIED response code into the sequence set of UIDs it lists; the result converts
 * implicitly to that set.
 */
using System.Buffers;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Imap.Base;

public class ModifiedResponseCode : IResponseCode
{	
	public SequenceSet Uids { get; }

	private ModifiedResponseCode(SequenceSet uids) => Uids = uids;

	internal static bool TryParse(in ReadOnlySequence<byte> input, [NotNullWhen(true)] out ModifiedResponseCode? modified)
	{
		modified = null;
		try
		{
			SequenceSet set = SequenceSet.ParseFrom(input);
			// An empty set counts as a failure, as does any exception thrown by ParseFrom.
			if (set.IsEmpty)
			{
				return false;
			}

			modified = new(set);
			return true;
		}
		catch
		{
			return false;
		}
	}

	public static implicit operator SequenceSet(ModifiedResponseCode modified) => modified.Uids;

	public override string ToString() => $"[MODIFIED {Uids}]";
}
