namespace RenriVel.UI.Rules
{
	/// <summary>
	/// Values of Settings.DefaultRuleType, where a new rule is created: Ask (the settings default)
	/// shows the rule type dialog, whose options Local and Server are numbered in the order of
	/// FormOptionSelect.SelectedOption.
	/// </summary>
	public static class RuleType
	{
		public const int Ask = -1;
		public const int Local = 0;
		public const int Server = 1;
	}
}
