namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// Display message in new item alert window pst rule action or condition element data container
/// </summary>
public class DisplayMessageInNewItemAlertWindowRuleElementData : ExtendedRuleElementData, IActionRule
{
	/// <summary>
	/// Instantiates a new instance of the DisplayMessageInNewItemAlertWindowRuleElementData class
	/// </summary>
	/// <param name="identifier">The element identifier</param>
	/// <param name="message">The message</param>
	public DisplayMessageInNewItemAlertWindowRuleElementData(uint identifier, string message) : base(identifier)
	{
		// The message text is stored as given and stays unchanged here.
		Message = message;
	}

	/// <summary>
	/// The message
	/// </summary>
	public string Message { get; set; }
}
