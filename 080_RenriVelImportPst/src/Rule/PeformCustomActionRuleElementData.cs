namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// Perform custom action pst rule action or condition element data container
/// </summary>
public class PeformCustomActionRuleElementData : ExtendedRuleElementData, IActionRule
{
	/// <summary>
	/// Instantiates a new instance of the PeformCustomActionRuleElementData class
	/// </summary>
	/// <param name="identifier">The element identifier</param>
	public PeformCustomActionRuleElementData(uint identifier) : base(identifier)
	{
	}

	/// <summary>
	/// The location
	/// </summary>
	public string Location { get; set; } = string.Empty;

	/// <summary>
	/// The name
	/// </summary>
	public string Name { get; set; } = string.Empty;

	/// <summary>
	/// The option
	/// </summary>
	public string Options { get; set; } = string.Empty;

	/// <summary>
	/// The action's value
	/// </summary>
	public string ActionValue { get; set; } = string.Empty;
}
