using System.Collections.Generic;

namespace RenriVel.UI.Rules
{
	/// <summary>
	/// One topic of the rule library: its localized name and the templates listed under it.
	/// </summary>
	internal sealed record RuleLibraryGroupDefinition(string Name, IReadOnlyList<RuleLibraryTemplateDefinition> Templates);

	/// <summary>
	/// The action a library template applies; only AddTag carries a display name (the tag label).
	/// </summary>
	internal sealed record RuleLibraryActionDefinition(RuleLibraryActionType Type, string DisplayName);
}
