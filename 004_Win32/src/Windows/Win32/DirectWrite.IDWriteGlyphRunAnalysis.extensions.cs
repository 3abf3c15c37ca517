/*
 * Extension methods for a glyph run analysis object that let callers pass RECT bounds by out or in
 * reference; each method pins the struct with fixed and forwards its address to the interface
 * method of the same name.
 */
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.DirectWrite;

namespace Windows.Win32;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_DirectWrite_IDWriteGlyphRunAnalysis_Extensions
{
	public static unsafe void GetAlphaTextureBounds(this IDWriteGlyphRunAnalysis @this,
		DWRITE_TEXTURE_TYPE textureType, out RECT textureBounds)
	{
		fixed (RECT* pTextureBounds = &textureBounds)
		{
			@this.GetAlphaTextureBounds(textureType, pTextureBounds);
		}
	}

	public static unsafe void CreateAlphaTexture(this IDWriteGlyphRunAnalysis @this,
		DWRITE_TEXTURE_TYPE textureType, in RECT textureBounds, out byte alphaValues, uint bufferSize)
	{
		fixed (RECT* pTextureBounds = &textureBounds)
		{
			// alphaValues goes through by reference as the first output byte and bufferSize is
			// passed unchanged, so the caller alone sizes the storage behind it.
			@this.CreateAlphaTexture(textureType, pTextureBounds, out alphaValues, bufferSize);
		}
	}
}
