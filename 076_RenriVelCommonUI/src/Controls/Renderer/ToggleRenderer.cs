/*
 * Paints a toggle switch as a pill-shaped track and a round thumb. The thumb sits at the right for
 * checked states, the center for mixed states, and the left otherwise. Track and border colors
 * come from baseStateColors, which is the checked set for the same interaction when
 * alwaysCheckedAppearance is true. The thumb color always follows the actual state. Mixed states
 * borrow the checked color sets.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms.VisualStyles;

using RenriVel.Common.UI.Themes;
using RenriVel.Utils;

namespace RenriVel.Common.UI.Controls.Renderer;

public static class ToggleRenderer
{
	/// <summary>
	/// Mixed states reuse the checked colors, and any value outside the enum falls back to
	/// UncheckedColors instead of throwing.
	/// </summary>
	public static IToggleStateColors GetStateColors(IToggleColors colors, CheckBoxState state)
	{
		return state switch
		{
			CheckBoxState.CheckedNormal => colors.CheckedColors,
			CheckBoxState.CheckedPressed => colors.CheckedPressedColors,
			CheckBoxState.CheckedHot => colors.CheckedHoverColors,
			CheckBoxState.CheckedDisabled => colors.CheckedDisabledColors,
			CheckBoxState.UncheckedNormal => colors.UncheckedColors,
			CheckBoxState.UncheckedPressed => colors.UncheckedPressedColors,
			CheckBoxState.UncheckedHot => colors.UncheckedHoverColors,
			CheckBoxState.UncheckedDisabled => colors.UncheckedDisabledColors,
			CheckBoxState.MixedNormal => colors.CheckedColors,			// Fallback
			CheckBoxState.MixedPressed => colors.CheckedPressedColors,	// Fallback
			CheckBoxState.MixedHot => colors.CheckedHoverColors,		// Fallback
			CheckBoxState.MixedDisabled => colors.CheckedDisabledColors,// Fallback
			_ => colors.UncheckedColors
		};
	}

	public static void DrawToggle(Graphics graphics, Rectangle bounds, IToggleColors colors,
		CheckBoxState state, int thumbSize, bool alwaysCheckedAppearance = false)
	{
		// Empty or negative bounds draw nothing.
		if (bounds.Width <= 0 || bounds.Height <= 0)
		{
			return;
		}

		var selectedStateColors = GetStateColors(colors, state);
		var baseStateColors = alwaysCheckedAppearance ? GetCheckedStateColors(colors, state) : selectedStateColors;

		var rect = new RectangleF(bounds.Location, bounds.Size);
		// The thumb is clamped to between 1 and the track height. For example, 20 in a 16-pixel
		// track becomes 16, and 0 becomes 1.
		int actualThumbSize = Math.Max(1, Math.Min(thumbSize, (int)rect.Height));
		// The same gap serves as the horizontal inset, so the thumb sits equally far from the top
		// and from the end. With height 20 and thumb 14 the gap is 3, and a checked thumb in a
		// 40-wide track at x=0 lands at x=23.
		float thumbYOffset = ((rect.Height - actualThumbSize) / 2.0f);
		bool isChecked = state is CheckBoxState.CheckedNormal or CheckBoxState.CheckedPressed or CheckBoxState.CheckedHot or CheckBoxState.CheckedDisabled;
		bool isMixed = state is CheckBoxState.MixedNormal or CheckBoxState.MixedPressed or CheckBoxState.MixedHot or CheckBoxState.MixedDisabled;
		RectangleF thumbRect;
		if (isChecked)
		{
			thumbRect = new RectangleF(rect.Right - thumbYOffset - actualThumbSize, rect.Top + thumbYOffset, actualThumbSize, actualThumbSize);
		}
		else if (isMixed)
		{
			thumbRect = new RectangleF(rect.Left + (rect.Width - actualThumbSize) / 2f, rect.Top + thumbYOffset, actualThumbSize, actualThumbSize);
		}
		else
		{
			thumbRect = new RectangleF(rect.Left + thumbYOffset, rect.Top + thumbYOffset, actualThumbSize, actualThumbSize);
		}

		// Antialiasing is restored in finally even if a draw call throws.
		var previousMode = graphics.SmoothingMode;
		graphics.SmoothingMode = SmoothingMode.AntiAlias;

		try
		{
			using (var trackBrush = new SolidBrush(baseStateColors.Track))
			{
				ExtendedGraphics.FillRoundRectangle(
					graphics,
					trackBrush,
					rect.X,
					rect.Y,
					rect.Width,
					rect.Height,
					rect.Height / 2.0f);
			}

			// A border is drawn only when its color is non-empty with nonzero alpha. It uses the
			// same half-thickness inset as the check box border.
			if (!baseStateColors.Border.IsEmpty && baseStateColors.Border.A > 0)
			{
				float borderThickness = Math.Max(1.0f, rect.Height / 16f);
				float borderOffset = borderThickness > 1 ? borderThickness / 2 : 0;

				using var borderPen = new Pen(baseStateColors.Border, borderThickness);
				ExtendedGraphics.DrawRoundRectangle(
					graphics,
					borderPen,
					rect.X + borderOffset,
					rect.Y + borderOffset,
					rect.Width - borderThickness,
					rect.Height - borderThickness,
					(int)Math.Round(rect.Height / 2.0f));
			}

			if (!selectedStateColors.Thumb.IsEmpty && selectedStateColors.Thumb.A > 0)
			{
				using var thumbBrush = new SolidBrush(selectedStateColors.Thumb);
				ExtendedGraphics.FillRoundRectangle(
					graphics,
					thumbBrush,
					thumbRect.X,
					thumbRect.Y,
					thumbRect.Width,
					thumbRect.Height,
					actualThumbSize / 2.0f);
			}
		}
		finally
		{
			graphics.SmoothingMode = previousMode;
		}
	}

	/// <summary>
	/// Maps any state to the checked color set of the same interaction: pressed, hot or disabled.
	/// Normal and all other values fall back to CheckedColors.
	/// </summary>
	private static IToggleStateColors GetCheckedStateColors(IToggleColors colors, CheckBoxState state)
	{
		return state switch
		{
			CheckBoxState.CheckedPressed 
			or CheckBoxState.MixedPressed
			or CheckBoxState.UncheckedPressed => colors.CheckedPressedColors,
			CheckBoxState.CheckedHot 
			or CheckBoxState.MixedHot
			or CheckBoxState.UncheckedHot => colors.CheckedHoverColors,
			CheckBoxState.CheckedDisabled
			or CheckBoxState.MixedDisabled
			or CheckBoxState.UncheckedDisabled => colors.CheckedDisabledColors,
			_ => colors.CheckedColors
		};
	}
}
