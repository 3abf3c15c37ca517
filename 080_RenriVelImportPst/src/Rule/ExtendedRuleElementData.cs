namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// Base of all extended condition and action pst rule elements data container
/// </summary>
public abstract class ExtendedRuleElementData : RuleElementData
{
	/// <summary>
	/// Instatiates a new instance pf the ExtendedRuleElementData class
	/// </summary>
	/// <param name="identifier">The element identifier</param>
	public ExtendedRuleElementData(uint identifier) : base(identifier)
	{
	}

	/// <summary>
	/// Indicates whether the element data is an extension to Outlook functionalty
	/// </summary>
	public bool Extended { get; set;}

	/// <summary>
	/// Provides for backward compatability for the readRule function
	/// </summary>
	public bool Reserved { get; set;}
}
