/*
 * Keeps one rendered check box bitmap per CheckBoxState and copies it into the target rectangle,
 * re-rendering through CheckBoxRenderer.DrawCheckBox only on a cache miss or when the requested
 * size differs from the cached one. Colors are fixed at construction. Dispose frees every cached
 * bitmap.
 */
using System.Drawing.Drawing2D;

using RenriVel.Common.UI.Themes;
using System.Windows.Forms.VisualStyles;

namespace RenriVel.Common.UI.Controls.Renderer;

public class CachedCheckBoxRenderer : IDisposable
{
	private ICheckBoxColors colors;
	private readonly Dictionary<CheckBoxState, (Size size, Image bitmap)> cachedGlyphs;

	public CachedCheckBoxRenderer(ICheckBoxColors colors)
	{
		this.colors = colors;
		cachedGlyphs = [];
	}

	public void DrawCheckBox(Graphics g, Rectangle rect, CheckBoxState state)
	{
		var glyphSize = new Size(rect.Width, rect.Height);
		// On a miss, cache is the default tuple, so its bitmap is null and the ?. below skips
		// disposal. On a size change, the stale bitmap is disposed before it is replaced.
		if (!cachedGlyphs.TryGetValue(state, out var cache) || cache.size != glyphSize)
		{
			cache.bitmap?.Dispose();
			var bitmap = new Bitmap(glyphSize.Width, glyphSize.Height);
			cachedGlyphs[state] = cache = (glyphSize, bitmap);

			using var graphics = Graphics.FromImage(bitmap);
			CheckBoxRenderer.DrawCheckBox(graphics, new Rectangle(0, 0, bitmap.Width, bitmap.Height), colors, state);
		}

		var smoothingModeBefore = g.PixelOffsetMode;
		// Pixel offset is switched off only for the copy and then restored to the caller's mode.
		g.PixelOffsetMode = PixelOffsetMode.None;
		g.DrawImage(cache.bitmap, rect, 0, 0, cache.bitmap.Width, cache.bitmap.Height, GraphicsUnit.Pixel);
		g.PixelOffsetMode = smoothingModeBefore;
	}

	public void Dispose()
	{
		foreach (var cachedGlyph in cachedGlyphs.Values)
		{
			cachedGlyph.bitmap.Dispose();
		}

		cachedGlyphs.Clear();
		GC.SuppressFinalize(this);
	}

	~CachedCheckBoxRenderer()
	{
		Dispose();
	}
}
