namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// Size in specific range pst rule action or condition element data container
/// </summary>
public class SizeInSpecificRangeRuleElementData : ExtendedRuleElementData, IConditionRule, IExceptionRule
{
	/// <summary>
	/// Instantiates a new insatnce of the SizeInSpecificRangeRuleElementData class
	/// </summary>
	/// <param name="identifier">The element identifier</param>
	public SizeInSpecificRangeRuleElementData(uint identifier) : base(identifier)
	{
	}

	/// <summary>
	/// Minimum size
	/// </summary>
	public uint MinSize { get; set; }

	/// <summary>
	/// Maximum size
	/// </summary>
	public uint MaxSize { get; set; }
}
