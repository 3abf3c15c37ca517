namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// Received in specific date span pst rule action or condition element data container
/// </summary>
public class ReceivedInSpecificDateSpanRuleElementData : ExtendedRuleElementData, IConditionRule, IExceptionRule
{
	/// <summary>
	/// Instantiates a new instance of the ReceivedInSpecificDateSpanRuleElementData class
	/// </summary>
	/// <param name="identifier">The element data identifier</param>
	/// <param name="afterDate">After date</param>
	/// <param name="beforeDate">Before date</param>
	public ReceivedInSpecificDateSpanRuleElementData(uint identifier, byte[] afterDate, byte[] beforeDate) : base(identifier)
	{
		// The arrays are stored as given, with no copy and no check for null.
		AfterDate = afterDate;
		// The include flags are not set here and stay false until set separately.
		BeforeDate = beforeDate;
	}

	/// <summary>
	/// Include after date
	/// </summary>
	public bool IncludeAfterDate { get; set; }

	/// <summary>
	/// After date
	/// </summary>
	public byte[] AfterDate { get; set; }

	/// <summary>
	/// Include before date
	/// </summary>
	public bool IncludeBeforeDate { get; set; }

	/// <summary>
	/// Before date
	/// </summary>
	public byte[] BeforeDate { get; set; }
}
