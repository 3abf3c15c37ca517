/*
 * Extends an option button so that, after its normal caption, a Recommended label is painted on
 * the same line in the theme's warning color.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes;
using RenriVel.Utils;
using RenriVel;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.WizardInitialControls
{
	public class ControlOptionButtonWithRecommended : ControlOptionButton
	{
		protected override void DrawText(string text, PaintEventArgs e, Color foreColor, ref Rectangle textRectangle, TextFormatFlags flagsToUse, int textWidth)
		{
			base.DrawText(text, e, foreColor, ref textRectangle, flagsToUse, textWidth);
			TextFormatFlags textFormatFlag = TextFormatFlags.HidePrefix | TextFormatFlags.VerticalCenter;
			// Measures the caption without padding to find where it ends; the label starts there
			// and runs to the control's right edge, or gets zero width.
			Size size = TextRenderer.MeasureText(base.Text, this.captionFont, new Size(this.textRect.Width, 2147483647), textFormatFlag | TextFormatFlags.NoPadding);
			Rectangle rectangle = this.textRect;
			rectangle.X = rectangle.Left + size.Width;
			rectangle.Width = Math.Max(0, base.ClientRectangle.Right - rectangle.X);
			Color accountWarning = RenriVel.Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(this).AccountWarning;
			// If the warning color and the text color differ in darkness, the text color is used
			// instead.
			if (accountWarning.IsDarkColor() != foreColor.IsDarkColor())
			{
				accountWarning = foreColor;
			}
			// Drawn in gray when the button is disabled; a label too long for the space ends in an
			// ellipsis.
			TextRenderer.DrawText(e.Graphics, RenriVel.Resources.UI_base.Recommended, this.captionFont, rectangle, (base.Enabled ? accountWarning : SystemColors.GrayText), textFormatFlag | TextFormatFlags.EndEllipsis);
		}
	}
}
