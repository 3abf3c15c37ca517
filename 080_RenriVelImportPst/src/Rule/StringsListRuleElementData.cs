namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// Strings pst rule action or condition element data container
/// </summary>
public class StringsListRuleElementData : RuleElementData, IConditionRule, IExceptionRule
{
	/// <summary>
	/// Instantiates a new instance of the StringsListRuleElementData class
	/// </summary>
	/// <param name="identifier">The element identifier</param>
	public StringsListRuleElementData(uint identifier) : base(identifier)
	{
	}

	/// <summary>
	/// The collection of strings
	/// </summary>
	public List<string> Values { get; } = new();
}
