namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// An unhandled or mandatory pst rule action element data container
/// </summary>
public class UnknownRuleElementData : ExtendedRuleElementData, IMandatoryRule
{
	/// <summary>
	/// Instantiates a new instance of the UnknowRuleElementData class
	/// </summary>
	/// <param name="identifier">The element identifier</param>
	public UnknownRuleElementData(uint identifier) : base(identifier)
	{
	}

	/// <summary>
	/// The flags for the message rule element
	/// </summary>
	public uint Flags { get; set; }
}
