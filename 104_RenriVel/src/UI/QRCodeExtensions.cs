/*
 * Renders QRCoder module data as a bitmap with GDI+, filling one square of pixelsPerModule pixels
 * per module, and computes that bitmap's side length so callers can size a target first. When
 * quiet zones are off, both calculations drop four modules from each side of the module matrix,
 * e.g. a 29-module matrix at 4 px gives 116 px with zones and 84 px without.
 */
using System.Drawing;
using QRCoder;

namespace RenriVel.UI;

/// <summary>
/// Code extensions.
/// </summary>
public static class QRCodeExtensions
{
	public static int GetGraphicSize(this QRCodeData data, int pixelsPerModule, bool drawQuietZones = true)
	{
		return (data.ModuleMatrix.Count - (drawQuietZones ? 0 : 4 * 2)) * pixelsPerModule;
	}

	public static Bitmap GetGraphic(this QRCodeData data, int pixelsPerModule)
	{
		return GetGraphic(data, pixelsPerModule, Color.Black, Color.White, drawQuietZones: true);
	}

	public static Bitmap GetGraphic(this QRCodeData data, int pixelsPerModule, Color darkColor, Color lightColor, bool drawQuietZones = true)
	{
		var size = (data.ModuleMatrix.Count - (drawQuietZones ? 0 : 4 * 2)) * pixelsPerModule;
		var quietZonePixels = drawQuietZones ? 0 : 4 * pixelsPerModule;
		Bitmap bitmap = new Bitmap(size, size);

		using (Graphics gfx = Graphics.FromImage(bitmap))
		{
			using SolidBrush lightBrush = new SolidBrush(lightColor);
			using SolidBrush darkBrush = new SolidBrush(darkColor);

			for (int xi = 0; xi < size + quietZonePixels; xi += pixelsPerModule)
			{
				for (int yi = 0; yi < size + quietZonePixels; yi += pixelsPerModule)
				{
					// (xi + pixelsPerModule) / pixelsPerModule - 1 equals xi / pixelsPerModule, so
					// rows follow yi and columns xi; without quiet zones the first four modules
					// are drawn at negative coordinates and clipped.
					if (data.ModuleMatrix[(yi + pixelsPerModule) / pixelsPerModule - 1][(xi + pixelsPerModule) / pixelsPerModule - 1])
					{
						gfx.FillRectangle(darkBrush, new Rectangle(xi - quietZonePixels, yi - quietZonePixels, pixelsPerModule, pixelsPerModule));
					}
					else
					{
						gfx.FillRectangle(lightBrush, new Rectangle(xi - quietZonePixels, yi - quietZonePixels, pixelsPerModule, pixelsPerModule));
					}
				}
			}
			gfx.Save();
		}

		return bitmap;
	}
}
