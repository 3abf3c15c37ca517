namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// Path pst rule action or condition element data container
/// </summary>
public class PathRuleElementData : ExtendedRuleElementData, IActionRule
{
	/// <summary>
	/// Instantiates a new instance of the PathRuleElementData class
	/// </summary>
	/// <param name="identifier">The element identifier</param>
	/// <param name="path">The path</param>
	public PathRuleElementData(uint identifier, string path) : base(identifier)
	{
		// The path is stored exactly as supplied, with no check.
		Path = path;
	}

	/// <summary>
	/// The path
	/// </summary>
	public string Path { get; set; }
}
