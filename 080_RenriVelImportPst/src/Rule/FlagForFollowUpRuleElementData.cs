namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// Flag for follow up pst rule action or condition element data container
/// </summary>
public class FlagForFollowUpRuleElementData : ExtendedRuleElementData, IActionRule
{
	/// <summary>
	/// Instantiates a new instance of the FlagForFollowUpRuleElementData class
	/// </summary>
	/// <param name="identifier">The element identifier</param>
	/// <param name="actionName">The action name</param>
	public FlagForFollowUpRuleElementData(uint identifier, string actionName) : base(identifier)
	{
		// FollowUp is not set here and stays zero until set separately.
		ActionName = actionName;
	}

	/// <summary>
	/// The follow up value
	/// </summary>
	public uint FollowUp { get; set; }

	/// <summary>
	/// The action name
	/// </summary>
	public string ActionName { get; set; }
}
