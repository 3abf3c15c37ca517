namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// Apply retention policy pst rule action or condition element data container
/// </summary>
public class ApplyRetentionPolicyRuleElementData : ExtendedRuleElementData, IActionRule
{
	/// <summary>
	/// Instantiates a new instance of the ApplyretentionPolicyRuleElementData class
	/// </summary>
	/// <param name="identifier">The element identifier</param>
	/// <param name="name">The name</param>
	public ApplyRetentionPolicyRuleElementData(uint identifier, string name) : base(identifier)
	{
		// Guid is not set here and stays Guid.Empty until set separately.
		Name = name;
	}

	/// <summary>
	/// The guid
	/// </summary>
	public Guid Guid { get; set; }

	/// <summary>
	/// The name
	/// </summary>
	public string Name { get; set; }
}
