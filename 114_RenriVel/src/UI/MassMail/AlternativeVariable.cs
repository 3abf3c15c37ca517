/*
 * Extends the base placeholder so it matches either of two names, Name or AlternativeName, each
 * compared after trimming the key and ignoring case. Replacement and fallback handling work as in
 * the base class, and the extra ToString overload can render the placeholder under either name.
 */
using System;

namespace RenriVel.UI.MassMail;

public class AlternativeVariable : Variable
{
	private readonly DisplayNameCallback displayAlternativeDescriptionCallback;

	public string AlternativeName { get; private set; }
	public string DisplayAlternativeDescription => displayAlternativeDescriptionCallback(); 

	public AlternativeVariable(string name, string alternativeName, DisplayNameCallback displayNameCallback, DisplayNameCallback displayAlternativeDescriptionCallback, VariableCategory category, VariableAction2 action, VariableType variableType = VariableType.General)
	: base(name, displayNameCallback, category, action, variableType)
	{
		
		this.AlternativeName = alternativeName;
		this.displayAlternativeDescriptionCallback = displayAlternativeDescriptionCallback;
	}

	/// <summary>
	/// The key is trimmed first, so "  name " matches a Name of "Name". A key equal to neither name
	/// returns false.
	/// </summary>
	public override bool CanProcess(in ReadOnlySpan<char> key)
	{
		var trimmed = key.Trim();
		if (trimmed.Equals(this.Name.AsSpan(), StringComparison.OrdinalIgnoreCase))
		{
			return true;
		}

		if (trimmed.Equals(this.AlternativeName.AsSpan(), StringComparison.OrdinalIgnoreCase))
		{
			return true;
		}

		return false;
	}

	public override bool TryProcess(in ReadOnlySpan<char> key, string fallback, object context, out string replace)
	{
		if (!CanProcess(in key))
		{
			replace = null;
			return false;
		}

		// The action receives the key as passed in, without trimming, so it sees the caller's
		// original spacing.
		var replacementText = action(context, key);

		replace = !string.IsNullOrEmpty(replacementText)
			? replacementText
			: fallback?.Replace("\\n", "\n");

		return true;
	}

	public string ToString(string fallback, bool alternative)
	{
		return ToString(alternative ? this.AlternativeName : this.Name, fallback);
	}
}
