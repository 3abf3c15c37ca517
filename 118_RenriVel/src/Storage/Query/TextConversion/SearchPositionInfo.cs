/*
 * Read-only description of a search-text token: its type, any prefix and separators, and the
 * composed condition and value-type restriction tied to it.
 */
namespace RenriVel.Storage.Query.TextConversion;

/// <summary>
/// The prefixSeparator parameter comes before separator here, the reverse of the property order, so
/// positional callers must follow this order.
/// </summary>
public class SearchPositionInfo(Token token, string? prefix, TokenType tokenType, IComposedConditionItem? condition,
	ConditionValueType conditionValueRestriction, string? prefixSeparator, string? separator)
{
	private readonly Token token = token;

	private readonly string? prefix = prefix;

	private readonly TokenType tokenType = tokenType;

	private readonly IComposedConditionItem? condition = condition;

	private readonly ConditionValueType conditionValueRestriction = conditionValueRestriction;

	private readonly string? separator = separator;

	private readonly string? prefixSeparator = prefixSeparator;

	public Token Token => token;
	public string? Prefix => prefix;
	public TokenType TokenType => tokenType;
	public IComposedConditionItem? Condition => condition;
	public ConditionValueType ConditionValueRestriction => conditionValueRestriction;
	public string? Separator => separator;
	public string? PrefixSeparator => prefixSeparator;
}
