/*
 * Represents a named placeholder that recognizes a key by its Name and produces replacement text
 * through a delegate supplied at construction. TryProcess checks CanProcess before calling that
 * delegate. The ToString overloads turn the placeholder back into its braced text form, optionally
 * with a bracketed fallback.
 */
using System;

namespace RenriVel.UI.MassMail;

public class Variable
{
	private readonly DisplayNameCallback displayNameCallback;
	protected readonly VariableAction2 action;

	public string DisplayName => displayNameCallback();
	public string Name { get; protected set; }
    public VariableType VariableType { get; set; }
	public VariableCategory Category {get;}

    /// <summary>
    /// Wraps a one-argument action in the two-argument form by discarding the key, so both
    /// constructors store the same delegate type.
    /// </summary>
    public Variable(string name, DisplayNameCallback displayNameCallback, VariableCategory category, VariableAction action, VariableType variableType = VariableType.General)
		: this(name, displayNameCallback, category, (o, k) => action(o), variableType)
	{
	}

	public bool SupportsFallback { get; init; } = true;

	public Variable(string name, DisplayNameCallback displayNameCallback, VariableCategory category, VariableAction2 action, VariableType variableType = VariableType.General)
	{
		this.displayNameCallback = displayNameCallback;
        Category = category;
        this.action = action;
		this.Name = name;
        this.VariableType = variableType;
    }

	public virtual bool CanProcess(in ReadOnlySpan<char> key) => key.Trim().Equals(Name.AsSpan(), StringComparison.OrdinalIgnoreCase);

	public virtual bool TryProcess(in ReadOnlySpan<char> key, string fallback, object context, out string replace)
	{
		if (!CanProcess(in key))
        {
            replace = null;
			return false;
		}

		var replacementText = action(context, key);

		// Empty replacement text counts as missing. The fallback is then used, with each literal
		// backslash-n turned into a real newline; a null fallback gives null, yet the method still
		// returns true.
		replace = !string.IsNullOrEmpty(replacementText) 
			? replacementText
			: fallback?.Replace("\\n", "\n");

		return true;
	}

	public override string ToString()
	{
#pragma warning disable S6618 // "string.Create" should be used for language features
		return $"{{{Name}}}";
#pragma warning restore S6618 // "string.Create" should be used for language features
	}

	public string ToString(string fallback)
	{
		return ToString(Name, fallback);
	}

	protected string ToString(string name, string fallback)
	{
		// With name "City" and fallback "Paris" this returns {City[Paris]}. When SupportsFallback
		// is false or the fallback is empty, it returns {City}.
		return SupportsFallback && !string.IsNullOrEmpty(fallback)
#pragma warning disable S6618 // "string.Create" should be used for language features
			? string.Format("{{{0}[{1}]}}", name, fallback)
#pragma warning restore S6618 // "string.Create" should be used for language features
			: "{" + name + "}";
	}
}
