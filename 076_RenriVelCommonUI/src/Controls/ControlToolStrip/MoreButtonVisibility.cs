/*
 * Three modes for the more button: always shown, automatic, hidden.
 */
namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
	public enum MoreButtonVisibility
	{
		AlwaysShow,
		AutoShow,
		Hidden
	}
}
