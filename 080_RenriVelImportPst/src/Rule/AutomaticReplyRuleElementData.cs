namespace RenriVel.Import.Pst.Rule
{
	/// <summary>
	/// Automatic reply pst rule action or condition element data container
	/// </summary>
	public class AutomaticReplyRuleElementData : ExtendedRuleElementData,IActionRule
	{
		/// <summary>
		/// Instantiates a new instance of the AutomaticReplyRuleElementData class
		/// </summary>
		/// <param name="identifier">The element identifier</param>
		/// <param name="messageEntryId">The message entry identifier</param>
		/// <param name="function">The function</param>
		public AutomaticReplyRuleElementData(uint identifier, FlatEntry messageEntryId, string function) : base(identifier)
		{
			// The entry identifier is kept by reference, and the function string is stored as
			// given.
			MessageEntryId = messageEntryId;
			Function = function;
		}

		/// <summary>
		/// The message entry identifier
		/// </summary>
		public FlatEntry MessageEntryId { get; set; }

		/// <summary>
		/// The function
		/// </summary>
		public string Function { get; set; }
	}
}
