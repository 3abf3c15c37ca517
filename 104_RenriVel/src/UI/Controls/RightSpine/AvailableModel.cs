namespace RenriVel.UI.Controls.RightSpine
{
	/// <summary>
	/// A model offered in the AI chat sidebar: its label, its id sent to the service, and its
	/// cost multiplier (-1.0 for custom models).
	/// </summary>
	public record AvailableModel(string DisplayName, string Id, double Factor);
}
