/*
 * Paints rounded-rectangle check boxes with GDI+ and picks background, tick and border colors per
 * CheckBoxState. The theme-based DrawCheckBox and DrawOverrideCheckBox look up a color set with
 * GetStateColors or GetOverrideStateColors, then pass it to the explicit-color DrawCheckBox. That
 * method fills the background, draws a tick for checked states or a dash for mixed states, and
 * strokes a border. DrawColorCheckBox draws a color swatch instead: its border color is derived
 * from the swatch color and drawn only under contrast or state conditions. Each painting method
 * enables antialiasing only for its own duration.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms.VisualStyles;

using RenriVel.Common.UI.Themes;
using RenriVel.Utils;

namespace RenriVel.Common.UI.Controls.Renderer
{
	/// <summary>
	/// A class that provides methods for drawing check boxes.
	/// </summary>
	public static class CheckBoxRenderer
	{
		/// <summary>
		/// Gets the size of a check box.
		/// </summary>
		/// <param name="baseControl">Control from which the DPI will be used for scaling.</param>
		public static Size GetGlyphSize(Control baseControl)
		{
			// The 16x16 base size is scaled by the DPI of the given control.
			return ScaleUtils.Scale(baseControl, new Size(16, 16));
		}

		/// <summary>
		/// Draws a check box from specified colors and restrictions.
		/// <paramref name="rect"/> restriction can enlarge or shrink the check box in any direction.
		/// </summary>
		public static void DrawCheckBox(Graphics gr, Rectangle rect, ICheckBoxColors colors, CheckBoxState state)
		{
			var stateColors = GetStateColors(colors, state);
			DrawCheckBox(gr, rect, state, stateColors.Background, stateColors.Checkmark, stateColors.Border);
		}
		
		/// <summary>
		/// Draws a check box with override colors from specified colors and restrictions.
		/// <paramref name="rect"/> restriction can enlarge or shrink the check box in any direction.
		/// </summary>
		public static void DrawOverrideCheckBox(Graphics gr, Rectangle rect, ICheckBoxColors colors, CheckBoxState state)
		{
			var stateColors = GetOverrideStateColors(colors, state);
			DrawCheckBox(gr, rect, state, stateColors.Background, stateColors.Checkmark, stateColors.Border);
		}
		
		/// <summary>
		/// Draws a check box with specified values and restrictions.
		/// <paramref name="checkBoxRect"/> restriction can enlarge or shrink the check box in any direction.
		/// </summary>
		public static void DrawCheckBox(Graphics gr, Rectangle checkBoxRect, CheckBoxState state,
			Color backColor, Color tickColor, Color borderColor)
		{
			using var interruptMode = ExtendedGraphics.SetSmoothingModeTemporarily(gr, smoothingMode: SmoothingMode.AntiAlias);

			// Radius and border thickness come from the rectangle before it is shrunk below. A
			// 16x16 box gives radius 4, thickness 1 and offset 0. A 32x32 box gives radius 8,
			// thickness 2 and offset 1.
			float radius = Math.Min(checkBoxRect.Width, checkBoxRect.Height) / 4.0f;
			float borderThickness = Math.Max(1.0f, Math.Min(checkBoxRect.Width, checkBoxRect.Height) / 16f);
			// A pen is centered on its path, so insetting by half the thickness keeps the stroke
			// inside the box. A 1-pixel pen gets no inset.
			float borderOffset = borderThickness > 1 ? borderThickness / 2 : 0;

			// Shrinks one pixel per side, so a 16x16 box at (0,0) is filled as 14x14 at (1,1). The
			// tick and dash use this shrunk rectangle.
			checkBoxRect.Inflate(-1, -1);
			var rc = new RectangleF(checkBoxRect.Location, checkBoxRect.Size);

			using (var brush = new SolidBrush(backColor))
			{
				ExtendedGraphics.FillRoundRectangle(gr, brush, rc.X, rc.Y, rc.Width, rc.Height, radius);
			}
			
			// An empty or transparent tick color suppresses both tick and dash. Unchecked states
			// never draw a mark.
			if (!tickColor.IsEmpty && !tickColor.IsTransparent())
			{
				if (state is CheckBoxState.CheckedNormal or CheckBoxState.CheckedHot or CheckBoxState.CheckedPressed or CheckBoxState.CheckedDisabled)
				{
					CommonPaintUtils.DrawTick(gr, checkBoxRect, tickColor);
				}
				else if (state is CheckBoxState.MixedNormal or CheckBoxState.MixedHot or CheckBoxState.MixedPressed or CheckBoxState.MixedDisabled)
				{
					DrawDash(gr, checkBoxRect, tickColor);
				}
			}

			if (!borderColor.IsEmpty  && !borderColor.IsTransparent())
			{
				var borderRect = new RectangleF(rc.Location, checkBoxRect.Size);
				using var borderPen = new Pen(borderColor, borderThickness);
				// Moving the origin by the offset and shrinking by the full thickness keeps both
				// edges of the stroke within the filled area.
				ExtendedGraphics.DrawRoundRectangle(gr, borderPen,
					borderRect.X + borderOffset, borderRect.Y + borderOffset,
					borderRect.Width - borderThickness, borderRect.Height - borderThickness, radius);
			}
		}

		/// <summary>
		/// Draws the mixed-state mark as a horizontal line.
		/// </summary>
		private static void DrawDash(Graphics g, Rectangle r, Color dashColor)
		{
			// The pen width is 15% of the height, for example 2.1 for a 14-pixel-high box.
			using var pen = new Pen(dashColor, r.Height * 0.15f);
			pen.SetLineCap(LineCap.Round, LineCap.Round, DashCap.Flat);

			var smoothingModeBefore = g.PixelOffsetMode;
			g.PixelOffsetMode = PixelOffsetMode.None;
			// The line runs at mid-height, from 25% to 70% of the width. Pixel offset is disabled
			// just for this line and restored afterwards.
			g.DrawLine(pen, new PointF(r.X + r.Width * 0.25f, r.Y + r.Height * 0.5f), new PointF(r.X + r.Width * 0.7f, r.Y + r.Height * 0.5f));
			g.PixelOffsetMode = smoothingModeBefore;
		}

		/// <summary>
		/// Draws a color swatch check box: the fill is the swatch color itself. Unlike
		/// DrawCheckBox, the tick or dash is drawn whatever the tick color. A border appears only
		/// when the swatch is close to the control background or the state is CheckedNormal or
		/// MixedNormal.
		/// </summary>
		public static void DrawColorCheckBox(Graphics gr, Rectangle checkBoxRect, CheckBoxState state,
			Color controlBackColor, Color color, Color tickColor)
		{
			using var interruptMode = ExtendedGraphics.SetSmoothingModeTemporarily(gr, smoothingMode: SmoothingMode.AntiAlias);

			float radius = Math.Min(checkBoxRect.Width, checkBoxRect.Height) / 4.0f;
			float borderThickness = Math.Max(1.0f, Math.Min(checkBoxRect.Width, checkBoxRect.Height) / 16f);
			float borderOffset = borderThickness > 1 ? borderThickness / 2 : 0;

			checkBoxRect.Inflate(-1, -1);
			var rc = new RectangleF(checkBoxRect.Location, checkBoxRect.Size);

			using (var brush = new SolidBrush(color))
			{
				ExtendedGraphics.FillRoundRectangle(gr, brush, rc.X, rc.Y, rc.Width, rc.Height, radius);
			}

			// There is no empty or transparent check on tickColor here, unlike DrawCheckBox.
			if (state is CheckBoxState.CheckedNormal or CheckBoxState.CheckedHot or CheckBoxState.CheckedPressed or CheckBoxState.CheckedDisabled)
			{
				CommonPaintUtils.DrawTick(gr, checkBoxRect, tickColor);
			}
			else if (state is CheckBoxState.MixedNormal or CheckBoxState.MixedHot or CheckBoxState.MixedPressed or CheckBoxState.MixedDisabled)
			{
				DrawDash(gr, checkBoxRect, tickColor);
			}

			// True only for CheckedNormal and MixedNormal. Hot, pressed and disabled variants do
			// not count.
			bool done = state is CheckBoxState.CheckedNormal or CheckBoxState.MixedNormal;
			// True when the YIQ contrast between the swatch and the control background is below
			// 20.
			bool hasContrast = color.GetYiqContrast(controlBackColor) < 20;
			if (!controlBackColor.IsTransparent() && (hasContrast || done))
			{
				// The single-argument GetYiqContrast value below 80 selects the sign of the
				// lightness shift.
				bool dark = color.GetYiqContrast() < 80;
				// When both conditions hold the shift is 0.6, otherwise 0.4. For example, a
				// CheckedHot swatch close to the background gets 0.4.
				float balance = hasContrast && done ? 0.6f : 0.4f;

				// The border takes the swatch color shifted by +balance when dark is true, and by
				// -balance otherwise.
				var borderColor = ColorMixer.ChangeLightnessNonLinear(color, dark ? balance : -balance);
				var borderRect = new RectangleF(checkBoxRect.Location, checkBoxRect.Size);
				using var borderPen = new Pen(borderColor, borderThickness);
				ExtendedGraphics.DrawRoundRectangle(gr, borderPen,
					borderRect.X + borderOffset, borderRect.Y + borderOffset,
					borderRect.Width - borderThickness, borderRect.Height - borderThickness, radius);
			}
		}

		/// <summary>
		/// Maps each of the twelve CheckBoxState values to its theme color set. Any other value
		/// throws ArgumentOutOfRangeException.
		/// </summary>
		public static ICheckBoxStateColors GetStateColors(ICheckBoxColors colors, CheckBoxState state)
		{
			return state switch
			{
				CheckBoxState.CheckedNormal => colors.CheckedColors,
				CheckBoxState.CheckedHot => colors.CheckedHoverColors,
				CheckBoxState.CheckedPressed => colors.CheckedPressedColors,
				CheckBoxState.CheckedDisabled => colors.CheckedDisabledColors,
				CheckBoxState.UncheckedNormal => colors.UncheckedColors,
				CheckBoxState.UncheckedHot => colors.UncheckedHoverColors,
				CheckBoxState.UncheckedPressed => colors.UncheckedPressedColors,
				CheckBoxState.UncheckedDisabled => colors.UncheckedDisabledColors,
				CheckBoxState.MixedNormal => colors.IndeterminateColors,
				CheckBoxState.MixedHot => colors.IndeterminateHoverColors,
				CheckBoxState.MixedPressed => colors.IndeterminatePressedColors,
				CheckBoxState.MixedDisabled => colors.IndeterminateDisabledColors,
				_ => throw new ArgumentOutOfRangeException(nameof(state), state, null)
			};
		}	
		
		/// <summary>
		/// Same mapping as GetStateColors, but to the override color sets used by
		/// DrawOverrideCheckBox.
		/// </summary>
		private static ICheckBoxStateColors GetOverrideStateColors(ICheckBoxColors colors, CheckBoxState state)
		{
			return state switch
			{
				CheckBoxState.CheckedNormal => colors.CheckedOverrideColors,
				CheckBoxState.CheckedHot => colors.CheckedHoverOverrideColors,
				CheckBoxState.CheckedPressed => colors.CheckedPressedOverrideColors,
				CheckBoxState.CheckedDisabled => colors.CheckedDisabledOverrideColors,
				CheckBoxState.UncheckedNormal => colors.UncheckedOverrideColors,
				CheckBoxState.UncheckedHot => colors.UncheckedHoverOverrideColors,
				CheckBoxState.UncheckedPressed => colors.UncheckedPressedOverrideColors,
				CheckBoxState.UncheckedDisabled => colors.UncheckedDisabledOverrideColors,
				CheckBoxState.MixedNormal => colors.IndeterminateOverrideColors,
				CheckBoxState.MixedHot => colors.IndeterminateHoverOverrideColors,
				CheckBoxState.MixedPressed => colors.IndeterminatePressedOverrideColors,
				CheckBoxState.MixedDisabled => colors.IndeterminateDisabledOverrideColors,
				_ => throw new ArgumentOutOfRangeException(nameof(state), state, null)
			};
		}
	}
}
