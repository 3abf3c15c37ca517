namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// Sensitivity pst rule action or condition element data container
/// </summary>
public class SensitivityRuleElementData : ExtendedRuleElementData, IConditionRule, IActionRule, IExceptionRule
{
	/// <summary>
	/// Instantiates a new instance of the SensitivityRuleElementData class
	/// </summary>
	/// <param name="identifier">The element identifier</param>
	public SensitivityRuleElementData(uint identifier) : base(identifier)
	{
	}

	/// <summary>
	/// The sensitivity
	/// </summary>
	public SensitivityType	 Sensitivity { get; set; }
}
