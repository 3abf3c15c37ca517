namespace RenriVel.Import.Pst.Rule
{
	/// <summary>
	/// Add to relevance pst rule action or condition element data container
	/// </summary>
	public class AddToRelevanceRuleElementData : ExtendedRuleElementData, IActionRule
	{
		/// <summary>
		/// Instantiates a new instance of the AddToRelevanceRuleElementData class
		/// </summary>
		/// <param name="identifier">The element identifier</param>
		public AddToRelevanceRuleElementData(uint identifier) : base(identifier)
		{
		}

		/// <summary>
		/// Number
		/// </summary>
		public uint Number { get; set; }
	}
}
