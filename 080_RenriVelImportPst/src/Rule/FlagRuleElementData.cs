namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// Flag pst rule action or condition element data container
/// </summary>
public class FlagRuleElementData : ExtendedRuleElementData, IActionRule
{
	/// <summary>
	/// Instantiates a new instance of the FlagRuleElementData class
	/// </summary>
	/// <param name="identifier">The element identifier</param>
	/// <param name="actionName">The action name</param>
	public FlagRuleElementData(uint identifier, string actionName) : base(identifier)
	{
		// Days is not set here and stays zero until set separately.
		ActionName = actionName;
	}

	/// <summary>
	/// The days
	/// </summary>
	public uint Days { get; set; }

	/// <summary>
	/// The action name
	/// </summary>
	public string ActionName { get; set; }
}
