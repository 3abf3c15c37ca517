namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// Defer delivery pst rule action or condition element data container
/// </summary>
public class DeferDeliveryRuleElementData : ExtendedRuleElementData, IActionRule
{
	/// <summary>
	/// Instantiates a new instance of the DeferDeliveryRuleElementData class
	/// </summary>
	/// <param name="identifier">The element identifier</param>
	public DeferDeliveryRuleElementData(uint identifier) : base(identifier)
	{
	}

	/// <summary>
	/// The minutes
	/// </summary>
	public uint Minutes { get; set; }
}
