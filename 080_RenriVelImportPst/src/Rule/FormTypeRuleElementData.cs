namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// Form type pst rule action or condition element data container
/// </summary>
public class FormTypeRuleElementData : RuleElementData, IConditionRule, IExceptionRule
{
	/// <summary>
	/// Instantiates a new instance of the FormTypeRuleElementData class
	/// </summary>
	/// <param name="identifier">The element data identifier</param>
	public FormTypeRuleElementData(uint identifier) : base(identifier)
	{
	}

	/// <summary>
	/// A collection of forms
	/// </summary>
	public List<Form> Forms { get; } = new();
}
