namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// Categories pst rule action or condition element data container
/// </summary>
public class CategoriesListRuleElementData : ExtendedRuleElementData, IConditionRule, IActionRule, IExceptionRule
{
	/// <summary>
	/// Instantiates a new instance of the CategoriesListRuleElementData class
	/// </summary>
	/// <param name="identifier">The element identifier</param>
	public CategoriesListRuleElementData(uint identifier) : base(identifier)
	{
	}

	/// <summary>
	/// The category collection
	/// </summary>
	public List<string> Categories { get; } = new();
}
