/*
 * Get-only tab colors for active, inactive and hovered tabs, each given as a foreground and
 * background pair, plus an underline for the active tab and a border color.
 */
using System.ComponentModel;
using System.Drawing;

namespace RenriVel.Common.UI.Themes.TabColors
{
	public interface ITabColors
	{
		[Description("Text color of active tab")]
		Color TabForeColor { get; }

		[Description("Background color of active tab")]
		Color TabBackColor { get; }

		[Description("Text color of inactive tab")]
		Color TabInactiveForeColor { get; }

		[Description("Background color of inactive tab")]
		Color TabInactiveBackColor { get; }

		[Description("Text color of tab when the mouse is over")]
		Color TabHoverForeColor { get; }

		[Description("Background color of tab when the mouse is over")]
		Color TabHoverBackColor { get; }

		[Description("Color of underline of the active tab")]
		Color TabUnderlineColor { get; }

		[Description("Color of borders of tab")]
		Color TabBorderColor { get; }

		/// <summary>
		/// This is the only non-color member, an int spacing value whose unit the interface does
		/// not state.
		/// </summary>
		[Description("Inner space around text of a tab")]
		int TabSpace { get; }
	}
}
