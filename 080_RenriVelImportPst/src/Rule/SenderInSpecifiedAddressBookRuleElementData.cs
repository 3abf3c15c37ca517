namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// Sender in specified address book pst rule action or condition element data container
/// </summary>
public class SenderInSpecifiedAddressBookRuleElementData : ExtendedRuleElementData, IConditionRule, IExceptionRule
{
	/// <summary>
	/// Instantiates a new instance of the SenderInSpectifiedAddressBookRuleElementData class
	/// </summary>
	/// <param name="identifier">The element data identifier</param>
	/// <param name="entryId">The entry identifier</param>
	/// <param name="accountName">The account name</param>
	public SenderInSpecifiedAddressBookRuleElementData(uint identifier, FlatEntry entryId, string accountName) : base(identifier)
	{
		// The entry identifier is kept by reference, so changes made through the caller's copy
		// also show here.
		EntryId = entryId;
		AccountName = accountName;
	}

	/// <summary>
	/// The entry identifier
	/// </summary>
	public FlatEntry EntryId { get; set; }

	/// <summary>
	/// The account name
	/// </summary>
	public string AccountName { get;set; }
}
