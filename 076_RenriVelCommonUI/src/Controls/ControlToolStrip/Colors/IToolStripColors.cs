/*
 * Groups a strip's colours: plain, highlighted and underlined button palettes, plus separator
 * colour.
 */
using System.Drawing;

using RenriVel.Common.UI.Themes;

namespace RenriVel.Common.UI.Controls.ControlToolStrip.Colors
{
	public interface IToolStripColors
	{
		IButtonColors ButtonColors { get; }
		IButtonColors HighlightedButtonColors { get; }
		IButtonUnderlinedColors UnderlinedButtonColors { get; }
		Color SeparatorColor { get; }
	}
}
