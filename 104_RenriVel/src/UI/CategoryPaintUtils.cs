/*
 * Draws a list of categories into a rectangle and returns the x coordinate where the drawing
 * ended. Categories are drawn either as rounded bubbles with their names or, more compactly, as
 * recolored tag icons. In Auto mode, the summed bubble width from GetTotalCategoryWidth is checked
 * against the bounds, and the compact icon path is used when the bubbles do not fit. An item
 * matching IsGmailLabelImportant gets a separate icon instead of a bubble or tag. That icon comes
 * first in the bubble layout and last in the compact layout. The width helpers use the same
 * spacing as the drawing code, so callers can size space before drawing.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using RenriVel.Categories;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Themes;
using RenriVel.UI;
using RenriVel.Utils;

namespace RenriVel.UI;

public static class CategoryPaintUtils
{
	public const int CategoryCloudTextPadding = 8;
	public const int CategoryCloudMargin = 4;
	/// <summary>
	/// Bubble height is the font height plus 2 pixels. DrawCategories clamps this value to the
	/// bounds height.
	/// </summary>
	public static int GetCategoryBubbleHeight(Font categoryFont)
	{
		return categoryFont.Height + 2;
	}

	/// <summary>
	/// true forces Compact and false means Auto, so Full cannot be requested through this overload.
	/// </summary>
	public static int DrawCategories(Graphics graphics, Rectangle bounds, IEnumerable<CategoryItem> collection, Font categoryFont, Dictionary<string, int>? stringWidthCache, SizeF scaleFactor, Pen fallbackColorPen, Control themeSource, bool useCompact = false)
	{
		return DrawCategories(graphics, bounds, collection, categoryFont, stringWidthCache, scaleFactor, fallbackColorPen, themeSource, useCompact ? CompactCategoryStyle.Compact : CompactCategoryStyle.Auto);
	}

	public static int DrawCategories(Graphics graphics, Rectangle bounds, IEnumerable<CategoryItem> collection, Font categoryFont, Dictionary<string, int>? stringWidthCache, SizeF scaleFactor, Pen fallbackColorPen, Control themeSource, CompactCategoryStyle compactStyle)
	{
		// Full draws bubbles whatever their width. In Auto, bubbles are drawn only if the total
		// width fits: for example, bounds 200 wide and a total of 210 falls through to compact
		// icons.
		if (compactStyle != CompactCategoryStyle.Compact && (compactStyle == CompactCategoryStyle.Full || GetTotalCategoryWidth(collection, categoryFont, scaleFactor, stringWidthCache) <= bounds.Width))
		{
			int num = bounds.X;
			int categoryCornerRadius = ThemeManager.Instance.GetActiveTheme(themeSource).CategoryCornerRadius;
			// The caller's smoothing mode is saved here and restored before returning, so
			// antialiasing does not carry over into the caller's later drawing.
			SmoothingMode smoothingMode = graphics.SmoothingMode;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			int num2 = Math.Min(bounds.Height, GetCategoryBubbleHeight(categoryFont));
			Rectangle rectangle;
			// Only the first matching item becomes the important icon. The loop below skips it by
			// comparing each item against this one.
			CategoryItem gmailImportantTag = collection.FirstOrDefault((CategoryItem c) => c.IsGmailLabelImportant());
			if (gmailImportantTag != null)
			{
				Rectangle bounds2 = bounds;
				bounds2.X = num;
				Size size = ScaleUtils.Scale(scaleFactor, new Size(16, 16));
				DrawGmailImportant(graphics, gmailImportantTag, bounds2, size, fallbackColorPen.Color);
				// The icon size is scaled, but the 4-pixel gap after it is not.
				num += size.Width + 4;
			}
			foreach (CategoryItem item in collection)
			{
				if (item != gmailImportantTag)
				{
					string displayName = item.DisplayName;
					// The cache is keyed by display name. With a null cache, every name is
					// measured on every paint.
					if (stringWidthCache == null || !stringWidthCache.TryGetValue(displayName, out var value))
					{
						value = TextRenderer.MeasureText(graphics, displayName, categoryFont, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding).Width;
						if (stringWidthCache != null)
						{
							stringWidthCache[displayName] = value;
						}
					}
					// Adds 8 pixels of padding on each side, unscaled: text 40 wide gives a bubble
					// 56 wide.
					value += 16;
					// Centers the bubble vertically: with a bounds height of 24 and a bubble
					// height of 17, the bubble starts 3 pixels down.
					rectangle = new Rectangle(num, bounds.Y + (bounds.Height - num2) / 2, value, num2);
					Rectangle rect = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
					Color color;
					if (item.TryGetDrawingColor(out var drawingColor))
					{
						using (SolidBrush brush = new SolidBrush(drawingColor))
						{
							// The fill is shifted half a pixel up and left, while the outline in
							// the else branch shrinks by 1 to stay inside the rectangle.
							graphics.FillRoundRectangle(brush, (float)rectangle.X - 0.5f, (float)rectangle.Y - 0.5f, rectangle.Width, rectangle.Height, categoryCornerRadius);
						}
						// The text color is taken from a ColorPreset built on the fill color, not
						// from the fallback pen.
						color = new ColorPreset(drawingColor).ContentText;
					}
					else
					{
						graphics.DrawRoundRectangle(fallbackColorPen, rectangle.X, rectangle.Y, rectangle.Width - 1, rectangle.Height - 1, categoryCornerRadius);
						color = fallbackColorPen.Color;
					}
					TextRendererEx.DrawText(graphics, displayName, categoryFont, rect, color, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.NoPadding);
					num += rectangle.Width + 4;
				}
			}
			// Removes the gap after the last bubble so the result is the right edge. If nothing
			// was drawn, the result stays at bounds.X.
			if (num > bounds.X)
			{
				num -= 4;
			}
			graphics.SmoothingMode = smoothingMode;
			return num;
		}
		return DrawCompactCategories(graphics, bounds, collection, scaleFactor, fallbackColorPen.Color);
	}

	private static void DrawGmailImportant(Graphics graphics, CategoryItem gmailImportantTag, Rectangle bounds, Size size, Color fallbackColor)
	{
		Color color = (gmailImportantTag.TryGetDrawingColor(out var drawingColor) ? drawingColor : fallbackColor);
		Image img = RenriVel.MultiResImageResources.LabelImportant.GetSuitableImageForSizeRecolored(graphics, size, Color.Black, color);
		// Places the icon at the left edge and centers it vertically in the bounds.
		Rectangle rectangle = new Rectangle(bounds.X, bounds.Y + (bounds.Height - size.Width) / 2, size.Width, size.Height);
		graphics.DrawImage(img, rectangle);
	}

	public static int DrawCompactCategories(Graphics graphics, Rectangle bounds, IEnumerable<CategoryItem> collection, SizeF scaleFactor, Color fallbackColor)
	{
		// num is an offset from bounds.X, not an absolute x coordinate.
		int num = 0;
		Size size = ScaleUtils.Scale(scaleFactor, new Size(16, 16));
		CategoryItem categoryItem = null;
		foreach (CategoryItem item in collection)
		{
			// The important label is held back and drawn after all tags, separated by a scaled
			// 2-pixel gap.
			if (item.IsGmailLabelImportant())
			{
				categoryItem = item;
				continue;
			}
			// Stops at the first icon that would cross the right edge. In that case the held-back
			// important icon is never drawn.
			if (bounds.X + num + size.Width > bounds.Right)
			{
				return bounds.X + num;
			}
			Color color2 = (item.TryGetDrawingColor(out var drawingColor) ? drawingColor : fallbackColor);
			Image img = RenriVel.MultiResImageResources.TagSmall.GetSuitableImageForSizeRecolored(graphics, size, Color.Black, color2).EnsureNotNull();
			Rectangle bounds2 = new Rectangle(bounds.X + num, bounds.Y + (bounds.Height - size.Height) / 2, size.Width, size.Height);
			graphics.DrawImage(img, bounds2);
			num += size.Width;
		}
		if (categoryItem != null)
		{
			int num2 = ScaleUtils.Scale(scaleFactor, 2);
			Rectangle bounds3 = bounds;
			bounds3.X += num + num2;
			DrawGmailImportant(graphics, categoryItem, bounds3, size, fallbackColor);
			num += size.Width + num2;
		}
		return bounds.X + num;
	}

	/// <summary>
	/// Each icon is centered in a slot of width spacing: with spacing 20 and a 16-pixel icon, icons
	/// start 2 pixels in and then every 20 pixels.
	/// </summary>
	public static int DrawCompactCategoriesWithOutline(Graphics graphics, Rectangle bounds, IEnumerable<CategoryItem> collection, SizeF scaleFactor, Color fallbackColor, Color backColor, int spacing, bool useSmall = false)
	{
		Size size = ScaleUtils.Scale(scaleFactor, new Size(16, 16));
		int num = (spacing - size.Width) / 2;
		foreach (CategoryItem item in collection)
		{
			if (bounds.X + num + size.Width > bounds.Right)
			{
				return bounds.X + num;
			}
			Color color2 = (item.TryGetDrawingColor(out var drawingColor) ? drawingColor : fallbackColor);
			Image img = RenriVel.MultiResImageResources.TagSmall.GetSuitableImageForSizeRecolored(graphics, size, Color.Black, color2).EnsureNotNull();
			Rectangle rectangle = new Rectangle(bounds.X + num, bounds.Y + (bounds.Height - size.Height) / 2, size.Width, size.Height);
			graphics.DrawImage(img, rectangle);
			// When the YIQ contrast between the tag color and the background is below 70, an
			// outline icon in the fallback color is drawn on top.
			if (color2.GetYiqContrast(backColor) < 70)
			{
				Image img2 = RenriVel.MultiResImageResources.TagOutlineSmall.GetSuitableImageForSizeRecolored(graphics, size, Color.Black, fallbackColor).EnsureNotNull();
				graphics.DrawImage(img2, rectangle);
			}
			num += spacing;
		}
		return bounds.X + num;
	}

	/// <summary>
	/// Gives the bubble-layout width: 4-pixel gaps only between items, each name's width plus 16,
	/// and a scaled 16 for the important icon. Item order does not change the sum.
	/// </summary>
	public static int GetTotalCategoryWidth(IEnumerable<CategoryItem> categories, Font categoryFont, SizeF scaleFactor, Dictionary<string, int>? stringWidthCache)
	{
		int num = 0;
		foreach (CategoryItem category in categories)
		{
			if (category.IsGmailLabelImportant())
			{
				if (num > 0)
				{
					num += 4;
				}
				num += ScaleUtils.Scale(scaleFactor, 16);
				continue;
			}
			string displayName = category.DisplayName;
			int value;
			// Fills the same name-keyed cache that DrawCategories reads.
			if (stringWidthCache == null || !stringWidthCache.TryGetValue(displayName, out value))
			{
				value = TextRenderer.MeasureText(displayName, categoryFont, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding).Width;
				if (stringWidthCache != null)
				{
					stringWidthCache[displayName] = value;
				}
			}
			value += 16;
			if (num > 0)
			{
				num += 4;
			}
			num += value;
		}
		return num;
	}

	/// <summary>
	/// Each item counts as one scaled icon, and the important label adds a scaled gap. At scale
	/// 1.5, three tags plus the important label give 4×24+3=99.
	/// </summary>
	public static int GetTotalCategoryCompactWidth(IEnumerable<CategoryItem> categories, SizeF scaleFactor)
	{
		int num = 0;
		int num2 = ScaleUtils.Scale(scaleFactor, 16);
		int num3 = ScaleUtils.Scale(scaleFactor, 2);
		foreach (CategoryItem category in categories)
		{
			num += num2;
			if (category.IsGmailLabelImportant())
			{
				num += num3;
			}
		}
		return num;
	}

	/// <summary>
	/// Auto picks bubbles or icons depending on fit; Compact and Full force one layout.
	/// </summary>
	public enum CompactCategoryStyle
	{
		Auto = 0,
		Compact = 1,
		Full = 2
	}
}
