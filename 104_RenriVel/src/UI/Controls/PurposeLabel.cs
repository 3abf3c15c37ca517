/*
 * Right-aligned label that uses the hand cursor and takes the active theme's focused-border color
 * while the mouse is over it, returning to the theme's label color when the mouse leaves.
 */
namespace RenriVel.UI.Controls
{
	using System;
	using System.Windows.Forms;
	using RenriVel.Common.UI.Controls;
	using RenriVel.Common.UI.Themes;

	public class PurposeLabel : RightAlignedLabel
	{
		public PurposeLabel()
		{
			// Skipped in the designer; OnMouseEnter sets the hand cursor again at run time.
			if (!UIUtils.DesignMode)
			{
				Cursor = Common.UI.CommonUIUtils.HandCursor;
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);

			ForeColor = ThemeManager.Instance.GetActiveTheme(this).FocusedInputControlBorder;
			Cursor = Common.UI.CommonUIUtils.HandCursor;
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			ForeColor = ThemeManager.Instance.GetActiveTheme(this).Label;
		}
	}
}
