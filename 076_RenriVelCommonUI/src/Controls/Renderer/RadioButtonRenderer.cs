/*
 * Paints radio button glyphs as layered filled ellipses inside a square centered in the target
 * rectangle. The color set depends on checked, hot and disabled state. Targets up to 24 pixels
 * wide take a quick path that uses only ellipse fills, so a border shows as a ring of outer fill.
 * Wider targets fill a 95% ellipse, then stroke a border pen over it, optionally after a gradient
 * shadow clipped inside the ring. GetGlyphBounds produces the centered square and
 * GetCenteredEllipseBounds scales it about its center. Smoothing, interpolation and pixel offset
 * modes are set temporarily for the call.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms.VisualStyles;

using RenriVel.Common.UI.Themes;
using RenriVel.Utils;

namespace RenriVel.Common.UI.Controls.Renderer;

/// <summary>
/// Provides functions for drawing a radio buttons.
/// </summary>
public static class RadioButtonRenderer
{
	/// <summary>
	/// The unscaled glyph size; GetGlyphSize scales it by the control's DPI.
	/// </summary>
	private static readonly Size defaultGlyphSize = new(16, 16);

	/// <summary>
	/// Diameter ratios relative to the glyph bounds. For 16-pixel bounds: center dot 6, border fill
	/// 14, small-path inner fill 13.5.
	/// </summary>
	private const float centerDotRatio = 0.375f, borderFillRatio = 0.875f, borderFillRatioSmall = 0.84375f; // Radio button/whole
	/// <summary>
	/// For 16-pixel bounds the border ellipse is 15 across and the pen is 1 thick, though the pen
	/// code raises that to at least 1.5.
	/// </summary>
	private const float borderRatio = 0.9375f, borderThicknessRatio = 0.0625f; // Radio button/whole

	/// <summary>
	/// Gets the size of a radio button.
	/// </summary>
	/// <param name="baseControl">Control from which the DPI will be used for scaling.</param>
	public static Size GetGlyphSize(Control baseControl)
	{
		return ScaleUtils.Scale(baseControl, defaultGlyphSize);
	}

	/// <summary>
	/// Draws a radio button from specified colors and restrictions.
	/// <paramref name="rect"/> restriction can enlarge or shrink the radio button in any direction.
	/// </summary>
	public static void DrawRadioButton(Control baseControl, IRadioButtonColors colors, Graphics gr, Rectangle rect, RadioButtonState state)
	{
		using var interruptMode = ExtendedGraphics.SetSmoothingModeTemporarily(gr, smoothingMode: SmoothingMode.AntiAlias, interpolationMode: InterpolationMode.HighQualityBicubic, pixelOffsetMode: PixelOffsetMode.HighQuality);

		// Records whether an outer ring was painted. The small path then shrinks the inner fill to
		// leave the ring visible, and the large path strokes the border pen.
		bool borderDrawn = false;

		var stateColors = GetStateColors(colors, state);

		var glyphBounds = GetGlyphBounds(rect);

		// Small size rendering (fast)
		if (rect.Width <= 24)
		{
			// Draw whole background ellipse or border if needed
			if (!stateColors.Border.IsEmptyOrTransparent() &&
				stateColors.Background != stateColors.Border && 
				stateColors.InnerBorder != stateColors.Border)
			{
				// The whole glyph is flooded with the border color; the inner fills below leave
				// only a ring of it showing.
				using var brush = new SolidBrush(stateColors.Border);
				gr.FillEllipse(brush, glyphBounds);

				borderDrawn = true;
			}

			// Draw inner ellipse or border if needed
			if (!stateColors.InnerBorder.IsEmptyOrTransparent() &&
				stateColors.Background != stateColors.InnerBorder)
			{
				using (var brush = new SolidBrush(stateColors.InnerBorder))
				{
					// With a ring present, the inner fill is 84.375% of the bounds. For 15-pixel
					// bounds that is about 12.66, leaving a ring about 1.17 wide.
					gr.FillEllipse(brush, borderDrawn ?
						GetCenteredEllipseBounds(in glyphBounds, borderFillRatioSmall) : glyphBounds);
				}
				
				using (var brush = new SolidBrush(stateColors.Background)) // Draw center ellipse
				{
					// The center dot reuses the background color at 37.5% of the bounds.
					gr.FillEllipse(brush, GetCenteredEllipseBounds(in glyphBounds, centerDotRatio));
				}
			}
			else
			{
				using var brush = new SolidBrush(stateColors.Background);
				gr.FillEllipse(brush, borderDrawn ?
					GetCenteredEllipseBounds(in glyphBounds, borderFillRatioSmall) : glyphBounds);
			}

			// The small path never strokes a pen or draws the shadow.
			return;
		}

		// Medium/large size rendering (slow)
		if (!stateColors.InnerBorder.IsEmptyOrTransparent() &&
			stateColors.Background != stateColors.InnerBorder)
		{
			// Draw whole ellipse or border if needed with reduced size (to avoid artifacts)
			if (!stateColors.Border.IsEmptyOrTransparent() &&
				stateColors.Border != stateColors.InnerBorder)
			{
				using (var brush = new SolidBrush(stateColors.InnerBorder))
				{
					// Filled at 95% so the border pen drawn later covers the fill's edge.
					gr.FillEllipse(brush, GetCenteredEllipseBounds(in glyphBounds, 0.95f));

					borderDrawn = true;
				}
			}
			else
			{
				using var brush = new SolidBrush(stateColors.InnerBorder);
				gr.FillEllipse(brush, glyphBounds);
			}

			using (var brush = new SolidBrush(stateColors.Background)) // Draw center ellipse
			{
				gr.FillEllipse(brush, GetCenteredEllipseBounds(in glyphBounds, centerDotRatio));
			}
		}
		else
		{
			// Draw whole ellipse or border if needed with reduced size (to avoid artifacts)
			if (!stateColors.Border.IsEmptyOrTransparent() &&
				stateColors.Border != stateColors.Background)
			{
				using (var brush = new SolidBrush(stateColors.Background))
				{
					gr.FillEllipse(brush, GetCenteredEllipseBounds(in glyphBounds, 0.95f));

					borderDrawn = true;
				}
			}
			else
			{
				using var brush = new SolidBrush(stateColors.Background);
				gr.FillEllipse(brush, glyphBounds);
			}
		}

		// Draw border if was drawn in previous if block
		if (!stateColors.Border.IsEmptyOrTransparent() & borderDrawn)
		{
			// Draw border effect
			if (!stateColors.BorderShadow.IsEmptyOrTransparent())
			{
				// The shadow is painted before the pen so the border stroke covers its outer edge.
				DrawBorderShadow(gr, GetCenteredEllipseBounds(in glyphBounds, 0.95f), stateColors.BorderShadow);
			}

			// Pen width is 6.25% of the bounds with a floor of 1.5. A 32x32 target gives 31-pixel
			// bounds and a 1.9375 pen.
			using var borderPen = new Pen(stateColors.Border, Math.Max(1.5f, glyphBounds.Width * borderThicknessRatio));
			gr.DrawEllipse(borderPen, GetCenteredEllipseBounds(in glyphBounds, borderRatio));
		}
	}

	private static RectangleF GetGlyphBounds(Rectangle rect)
	{
		// A 30x20 rectangle at (0,0) gives a 20-pixel square at (5,0). After the half-pixel
		// inflate it becomes (5.5, 0.5, 19, 19).
		float size = Math.Min(rect.Width, rect.Height);
		float left = rect.X + (rect.Width - size) / 2f;
		float top = rect.Y + (rect.Height - size) / 2f;

		var glyphBounds = new RectangleF(left, top, size, size);
		// Sizes of 1 or less skip the inflate, which would otherwise leave no positive size.
		if (size > 1)
		{
			glyphBounds.Inflate(-0.5f, -0.5f);
		}

		return glyphBounds;
	}

	/// <summary>
	/// Bounds (0,0,16,16) with ratio 0.375 give a 6x6 rectangle at (5,5).
	/// </summary>
	private static RectangleF GetCenteredEllipseBounds(in RectangleF bounds, float ratio)
	{
		float width = bounds.Width * ratio;
		float height = bounds.Height * ratio;

		return new RectangleF(
			bounds.X + (bounds.Width - width) / 2f,
			bounds.Y + (bounds.Height - height) / 2f,
			width,
			height);
	}
		
	/// <summary>
	/// The gradient ellipse is 1.2 times the size, centered horizontally, with its top pushed down
	/// 4% of the height. It fades from transparent at the center to the given color at its rim.
	/// Clipped to the inner ellipse, the colored band shows mainly near the top edge.
	/// </summary>
	private static void DrawBorderShadow(Graphics gr, RectangleF bounds, Color color)
	{
		using var innerPath = new GraphicsPath();
		innerPath.AddEllipse(bounds);

		using var path = new GraphicsPath();
		var drawBounds = new RectangleF(bounds.Location, bounds.Size);
		drawBounds.Width *= 1.2f;
		drawBounds.Height *= 1.2f;
		drawBounds.X -= (drawBounds.Width - bounds.Width) / 2f;
		drawBounds.Y += bounds.Height * 0.04f;
		path.AddEllipse(drawBounds);
			
		// The graphics state is saved so that Restore removes the clip set below.
		var graphicsState = gr.Save();
		gr.SetClip(innerPath, CombineMode.Intersect);
		using var pgb = new PathGradientBrush(path)
		{
			CenterPoint = new PointF(drawBounds.Left + drawBounds.Width / 2f, drawBounds.Top + drawBounds.Height * 0.5f),
			CenterColor = Color.Transparent,
			SurroundColors = [color],
			FocusScales = new PointF(0.9f, 0.9f),
		};
		gr.FillPath(pgb, path);

		gr.Restore(graphicsState);
	}

	/// <summary>
	/// Disabled states ignore hover. Pressed states are not hot, so they use the plain checked or
	/// unchecked colors: for example, CheckedPressed maps to CheckedColors.
	/// </summary>
	private static IRadioButtonStateColors GetStateColors(IRadioButtonColors colors, RadioButtonState state)
	{
		return IsDisabled(state) ?
			(IsChecked(state) ? colors.DisabledCheckedColors : colors.DisabledUncheckedColors) :
			(IsChecked(state) ?
				(IsHot(state) ? colors.CheckedHoverColors : colors.CheckedColors) :
				(IsHot(state) ? colors.UncheckedHoverColors : colors.UncheckedColors));
	}

	private static bool IsChecked(RadioButtonState state)
	{
		return state is RadioButtonState.CheckedNormal or RadioButtonState.CheckedHot or RadioButtonState.CheckedPressed or RadioButtonState.CheckedDisabled;
	}

	private static bool IsDisabled(RadioButtonState state)
	{
		return state is RadioButtonState.UncheckedDisabled or RadioButtonState.CheckedDisabled;
	}

	private static bool IsHot(RadioButtonState state)
	{
		return state is RadioButtonState.UncheckedHot or RadioButtonState.CheckedHot;
	}
}
