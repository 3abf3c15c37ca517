namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// Flagged for action condition element data container
/// </summary>
public class FlaggedForActionRuleElementData : ExtendedRuleElementData, IConditionRule, IExceptionRule
{
	/// <summary>
	/// Instantiates a new instance of the FlaggedForActionRuleElementData class
	/// </summary>
	/// <param name="identifier">The element identifier</param>
	/// <param name="action">The action</param>
	public FlaggedForActionRuleElementData(uint identifier, string action) : base(identifier)
	{
		// The action is set here but can still be replaced later through the property setter.
		Action = action;
	}

	/// <summary>
	/// The action
	/// </summary>
	public string Action { get; set; }
}
