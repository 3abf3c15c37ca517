namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// People or public group pst rule action or condition element data container
/// </summary>
public class PeopleOrPublicGroupListRuleElementData : ExtendedRuleElementData, IConditionRule, IActionRule, IExceptionRule
{
	/// <summary>
	/// Instantiates a new instance of the PeopleOrPublicGroupListRuleElementData class
	/// </summary>
	/// <param name="identifier">The element identifier</param>
	public PeopleOrPublicGroupListRuleElementData(uint identifier) : base(identifier)
	{
	}

	/// <summary>
	/// A list of people or public group property value arrays
	/// </summary>
	public List<PropertyValueArray> Values { get; } = new();
}
