namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// Through account pst rule action or condition element data container
/// </summary>
public class ThroughAccountRuleElementData : ExtendedRuleElementData, IConditionRule, IExceptionRule
{
	/// <summary>
	/// Instantiates a new instance of the ThroughAccountRuleElementData class
	/// </summary>
	/// <param name="identifier">The element data identifier</param>
	/// <param name="accountName">The name of the account</param>
	/// <param name="unknown">Unknown</param>
	public ThroughAccountRuleElementData(uint identifier, string accountName, string unknown) : base(identifier)
	{
		// Both strings are stored as given; the unknown value is kept as it stands, without being
		// read.
		AccountName = accountName;
		Unknown = unknown;
	}

	/// <summary>
	/// The account name
	/// </summary>
	public string AccountName { get; set; }

	/// <summary>
	/// Unknown
	/// </summary>
	public string Unknown { get; set; }
}
