namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// Importance pst rule action or condition element data container
/// </summary>
public class ImportanceRuleElementData : ExtendedRuleElementData, IConditionRule, IActionRule, IExceptionRule
{
	/// <summary>
	/// Instantiates a new instance of the ImportanceRuleElementData class
	/// </summary>
	/// <param name="identifier">The element identifier</param>
	public ImportanceRuleElementData(uint identifier) : base(identifier)
	{
	}

	/// <summary>
	/// The importance
	/// </summary>
	public ImportanceType Importance { get; set; }
}
