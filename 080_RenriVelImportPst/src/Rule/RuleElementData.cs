namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// The base of pst rule action and condition elements data containers
/// </summary>
public abstract class RuleElementData
{
	/// <summary>
	/// Instantiates a new instance of the RuleElementData class
	/// </summary>
	/// <param name="identifier">The element identifier</param>
	protected RuleElementData(uint identifier)
	{
		// The identifier is fixed at construction and cannot be changed afterwards.
		Identifier = identifier;
	}

	/// <summary>
	/// The identifier of the element
	/// </summary>
	public uint Identifier { get; }
}
