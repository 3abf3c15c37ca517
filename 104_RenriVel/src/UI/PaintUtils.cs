using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Categories;
using RenriVel.Common.UI;
using RenriVel.Storage.Application;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;
using RenriVel.UI.Categories;
using RenriVel.Utils;

namespace RenriVel.UI;

public static class PaintUtils
{
	/// <summary>
	/// The size of an image scaled to fit in <paramref name="maxSize"/> (see CommonPaintUtils).
	/// </summary>
	public static Size GetScaledImageSize(Size imageSize, Size maxSize, bool enlarge = false) => CommonPaintUtils.GetScaledImageSize(imageSize, maxSize, enlarge);

	/// <summary>
	/// Fonts through the common font cache.
	/// </summary>
	public static Font CreateFont(FontFamily family, float emSize, FontStyle style = FontStyle.Regular) => FontCache.CreateFont(family, emSize, style);

	public static Font CreateFont(Font prototype, FontStyle style) => FontCache.CreateFont(prototype, style);

	/// <summary>
	/// Lightens (or darkens) every channel of the image by <paramref name="amount"/>.
	/// </summary>
	/// <param name="bitmap">Image to lighten.</param>
	/// <param name="amount">From -255 to 255.</param>
	public static unsafe void LightenImage(Bitmap bitmap, int amount)
	{
		// -255 <= amount <= 255
		if (amount < -255 || amount > 255)
		{
			// Out-of-range amounts leave the bitmap untouched rather than being clamped.
			return;
		}
		Rectangle rec = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
		// Locking as 32bpp ARGB gives four bytes per pixel whatever the stored format, so the loop
		// can step byte by byte.
		System.Drawing.Imaging.BitmapData bmData = bitmap.LockBits(rec, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
		int stride = bmData.Stride;
		nint Scan0 = bmData.Scan0;
		int v = 0;
		byte* p = (byte*)(void*)Scan0;

		// Stride can exceed the pixel bytes of a row; this padding is skipped at the end of each
		// row so the next row starts aligned.
		int nOffset = stride - bitmap.Width * 4;
		int nWidth = bitmap.Width * 4;

		for (int y = 0; y < bitmap.Height; ++y)
		{
			// Every byte is shifted, alpha included, so a positive amount also makes translucent
			// pixels more opaque.
			for (int x = 0; x < nWidth; ++x)
			{
				// Each byte is clamped to 0..255, e.g. 240 + 30 gives 255 and 10 - 30 gives 0.
				v = *p + amount;

				if (v < 0)
				{
					v = 0;
				}
				if (v > 255)
				{
					v = 255;
				}
				*p = (byte)v;

				++p;
			}
			p += nOffset;
		}

		// Changes are written back to the bitmap only once it is unlocked.
		bitmap.UnlockBits(bmData);
	}

	/// <summary>
	/// Returns the first display category's colour, adjusted to stay readable on the background, or
	/// the fallback when category colours are off or the item has no category.
	/// </summary>
	public static Color GetCategorizableItemColorForDataGrid(ICategorizableItem item, IViewProvider viewProvider, Color background, Color fallbackColor)
	{
		if (Program.Settings.UseCategoryColorsForLists)
		{
			CategoryItem firstCategory = CommonOperations.GetDisplayCategories(item, viewProvider, true, false).FirstOrDefault();
			if (firstCategory is not null)
			{
				return ChangeColorForLowContrast(firstCategory.GetDrawingColor(), background);
			}
		}

		return fallbackColor;
	}

	/// <summary>
	/// Shifts <paramref name="clr"/> color so it reaches minimal contrast to <paramref name="backColor"/>.
	/// </summary>
	/// <returns>Shifted <paramref name="clr"/>.</returns>
	public static Color ChangeColorForLowContrast(Color clr, Color backColor)
	{
		// Below a YIQ contrast of 65 the lightness is shifted by the shortfall, keeping hue and
		// saturation.
		int yiqContrast = clr.GetYiqContrast(backColor);
		// 65 is quite large contrast, but my primary target are font colors
		if (yiqContrast < 65)
		{
			// RGB to HSL
			// clr.GetHue() returns hue in [0, 360) degree scale
			float h = clr.GetHue() / 360.0f;
			float s = clr.GetSaturation();
			float l = clr.GetBrightness();
			// Example: contrast 45 on a dark background raises lightness by 0.20, capped at 1; on
			// a light background it lowers it by 0.20, floored at 0.
			if (backColor.IsDarkColor())
			{
				// contrast is at most 100
				// lighten already light colors
				clr = new HslColor(h * 360.0f, s, Math.Min(1, l + (65 - yiqContrast) / 100.0f)).ToRgbColor();
			}
			else
			{
				// darken already dark colors
				clr = new HslColor(h * 360.0f, s, Math.Max(0, l - (65 - yiqContrast) / 100.0f)).ToRgbColor();
			}
		}

		return clr;
	}

	/// <summary>
	/// Returns a new bitmap the same size as the input with the text centred in its middle band;
	/// the input image is not modified.
	/// </summary>
	public static Image DrawTextIntoCalendarBitmap(Image bmp, string text, Color clr, Font font)
	{
		var size = bmp.Size;
		// create bitmap with properties equal as original bitmap (yes, I'm too lazy to do something like GetFormat)
		var bitmap = new Bitmap(size.Width, size.Height);
		// draw entire original bitmap
		var rect = new Rectangle(0, 0, size.Width, size.Height);
		// The text band starts 35% down, spans the middle 80% of the width and is half the width
		// tall, e.g. 6,11 to 26,27 for a 32x32 icon.
		var rectf = new RectangleF(0.1f * size.Width, 0.35f * size.Height, 0.8f * size.Width, size.Width / 2.0f);
		// The font height in pixels equals the band height, so the text fills the band.
		var fontMonth = FontCache.CreateFont(font.FontFamily, rectf.Height, FontStyle.Bold, GraphicsUnit.Pixel);
		using (var g = Graphics.FromImage(bitmap))
		{
			g.DrawImage(bmp, rect);
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
			using (var brush = new SolidBrush(clr))
			{
				g.DrawString(text, fontMonth, brush, rectf,
					new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center }
				);
			}
		}
		return bitmap;
	}

	/// <summary>
	/// Measures <paramref name="text"/> with <paramref name="font"/>.
	/// </summary>
	/// <param name="g"><see cref="Graphics"/> instance to use.</param>
	/// <param name="text"><see cref="string"/> to measure.</param>
	/// <param name="font"><see cref="Font"/> to use.</param>
	/// <returns>Tuple containing info box size and its inner text size.</returns>
	public static (Size, Size) MeasureInfoBox(Graphics g, string text, Font font)
	{
		// Empty or null text yields empty sizes, matching DrawInfoBox, which draws nothing for
		// such text.
		if (string.IsNullOrEmpty(text))
		{
			return (Size.Empty, Size.Empty);
		}

		Size textSize;
		// Without a Graphics the text is measured against the screen device context.
		if (g is not null)
		{
			textSize = TextRenderer.MeasureText(g, text, font);
		}
		else
		{
			textSize = TextRenderer.MeasureText(text, font);
		}

		// The box adds 4 pixels of width and 2 of height around the text, e.g. text 40x15 gives a
		// 44x17 box.
		return (new Size(textSize.Width + 4, textSize.Height + 2), textSize);
	}

	/// <summary>
	/// Draws <paramref name="text"/> into box defined by <paramref name="rectangle"/> and specified <paramref name="font"/>.
	/// <para/>
	/// Draws and fills box
	/// </summary>
	/// <param name="g"><see cref="Graphics"/> instance to use.</param>
	/// <param name="text"><see cref="string"/> to draw.</param>
	/// <param name="font">Font to use to draw text.</param>
	/// <param name="foregroundColor">Foreground color.</param>
	/// <param name="backgroundColor">Background color.</param>
	/// <param name="strokeColor">Stroke color.</param>
	/// <param name="rectangle">Box dimensions.</param>
	/// <param name="cornerRadius">Corner radius.</param>
	public static void DrawInfoBox(Graphics g, string text, Font font, Color foregroundColor, Color backgroundColor, Color strokeColor, Rectangle rectangle, int cornerRadius)
	{
		if (string.IsNullOrEmpty(text) == true)
		{
			return;
		}

		// Smoothing mode and text hint are restored at the end so the caller's Graphics is left as
		// it was.
		var smoothingMode = g.SmoothingMode;
		g.SmoothingMode = SmoothingMode.HighQuality;

		var argumentRectangle = new RectangleF(rectangle.Location, rectangle.Size);
		// The half-pixel shift puts antialiased edges on pixel boundaries so a one-pixel stroke
		// renders crisply.
		argumentRectangle.X -= 0.5f;
		argumentRectangle.Y -= 0.5f;

		// Text moves one pixel right only when a background or stroke is drawn; transparent boxes
		// keep the text exactly in the rectangle.
		var doLeftJustify = false;
		if (backgroundColor.IsTransparent() == false)
		{
			doLeftJustify = true;
			using (var backgroundBrush = new SolidBrush(backgroundColor))
			{
				g.FillRoundRectangle(backgroundBrush, argumentRectangle, cornerRadius);
			}
		}
		if (strokeColor.IsTransparent() == false)
		{
			doLeftJustify = true;
			using (var pen = new Pen(strokeColor))
			{
				g.DrawRoundRectangle(pen, argumentRectangle, cornerRadius);
			}
		}

		var renderingHint = g.TextRenderingHint;
		// Draw inner text sharply
		g.SmoothingMode = SmoothingMode.Default;
		g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
		if (doLeftJustify == true)
		{
			// Make one pixel space to the left (TextFormatFlags.LeftAndRightPadding doesn't really do it)
			++rectangle.X;
		}
		// Draw inner text
		TextRenderer.DrawText(g, text, font, rectangle, foregroundColor,
			TextFormatFlags.NoPadding | TextFormatFlags.PreserveGraphicsTranslateTransform
			| TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter
		);

		g.TextRenderingHint = renderingHint;
		g.SmoothingMode = smoothingMode;
	}
}
