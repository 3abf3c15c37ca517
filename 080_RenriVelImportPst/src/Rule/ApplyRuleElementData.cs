namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// A mandatory pst rule action element data container
/// </summary>
public class ApplyRuleElementData : ExtendedRuleElementData, IMandatoryRule
{
	/// <summary>
	/// Instantiates a new instance of the ApplyRuleElementData class
	/// </summary>
	/// <param name="identifier">The element identifier</param>
	public ApplyRuleElementData(uint identifier) : base(identifier)
	{
	}

	/// <summary>
	/// The flags for the message rule element
	/// </summary>
	public RuleElementFlag Flags { get; set; }
}
