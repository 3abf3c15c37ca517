namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// On this computer only pst rule action or condition element data container
/// </summary>
public class OnThisComputerOnlyRuleElementData : ExtendedRuleElementData, IConditionRule
{
	/// <summary>
	/// Instantiates a new instance of On this computer only pst rule action or condition element data container
	/// </summary>
	/// <param name="identifier">The element identifier</param>
	public OnThisComputerOnlyRuleElementData(uint identifier) : base(identifier)
	{
	}

	/// <summary>
	/// The guid
	/// </summary>
	public Guid Guid { get; set; }
}
