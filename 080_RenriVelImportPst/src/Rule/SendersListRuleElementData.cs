namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// Senders list pst rule action or condition element data container
/// </summary>
public class SendersListRuleElementData : ExtendedRuleElementData, IConditionRule
{
	/// <summary>
	/// Instantiates a new instance of the SendersListRuleElementData class
	/// </summary>
	/// <param name="identifier">The element identifier</param>
	/// <param name="name">The name</param>
	public SendersListRuleElementData(uint identifier, string name) : base(identifier)
	{
		// The name is stored exactly as supplied, with no check for null or empty.
		Name = name;
	}

	/// <summary>
	/// The name
	/// </summary>
	public string Name { get; set; }
}
