namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// A pst rule action or condition element data container
/// </summary>
public class SimpleRuleElementData : ExtendedRuleElementData, IConditionRule, IActionRule, IExceptionRule
{
	/// <summary>
	/// Instantiates a new instance of the SimpleRuleElementData class
	/// </summary>
	/// <param name="identifier">The element identifier</param>
	public SimpleRuleElementData(uint identifier) : base(identifier)
	{
	}
}
