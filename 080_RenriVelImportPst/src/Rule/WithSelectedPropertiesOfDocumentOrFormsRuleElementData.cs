namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// With selected properties of document or forms pst rule action or condition element data container
/// </summary>
public class WithSelectedPropertiesOfDocumentOrFormsRuleElementData : ExtendedRuleElementData, IConditionRule, IExceptionRule
{
	/// <summary>
	/// Instantiates a new instance of the WithSelectedPropertiesOfDocumentOrFormsRuleElementData class
	/// </summary>
	/// <param name="identifier">The element identifier</param>
	public WithSelectedPropertiesOfDocumentOrFormsRuleElementData(uint identifier) : base(identifier)
	{
	}

	/// <summary>
	/// The forms
	/// </summary>
	public List<string> Forms { get; } = new();

	/// <summary>
	/// The document properties
	/// </summary>
	public List<DocumentProperty> DocumentProperties { get; } = new();

	/// <summary>
	/// The classes
	/// </summary>
	public List<string> Classes { get; } = new();
}
