namespace RenriVel.Import.Pst.Rule
{
	/// <summary>
	/// Run script pst rule action or condition element data container
	/// </summary>
	public class RunScriptRuleElementData : ExtendedRuleElementData, IActionRule
	{
		/// <summary>
		/// Instantiates a new instance of the RunScriptRuleElementData class
		/// </summary>
		/// <param name="identifier">The element identifier</param>
		/// <param name="name">The name</param>
		/// <param name="function">The function</param>
		public RunScriptRuleElementData(uint identifier, string name, string function) : base(identifier)
		{
			// Both strings are stored exactly as supplied, with no check for null or empty.
			Name = name;
			Function = function;
		}

		/// <summary>
		/// The name
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The function
		/// </summary>
		public string Function { get; set; }
	}
}
