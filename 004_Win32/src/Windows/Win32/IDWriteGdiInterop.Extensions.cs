namespace Windows.Win32;

/// <summary>
/// These helpers pin the LOGFONTW and BOOL arguments for the GDI interop calls.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
/// <summary>Provides extension methods for working with COM interfaces and structs.</summary>
public static class Graphics_DirectWrite_IDWriteGdiInterop_Extensions
{
    /// <summary>Initializes an IDWriteFont object from a LOGFONT structure.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="logFont">The structure from which to initialize the font.</param>
    /// <param name="font">Receives the created font.</param>
    public static unsafe void CreateFontFromLOGFONT(this Windows.Win32.Graphics.DirectWrite.IDWriteGdiInterop @this, in Windows.Win32.Graphics.Gdi.LOGFONTW logFont, out Windows.Win32.Graphics.DirectWrite.IDWriteFont font)
    {
        fixed (Windows.Win32.Graphics.Gdi.LOGFONTW* plogFont = &logFont)
        {
            @this.CreateFontFromLOGFONT(plogFont, out font);
        }
    }

    /// <summary>Converts an IDWriteFont object to a LOGFONT structure.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="font">The font to be converted.</param>
    /// <param name="logFont">Receives the converted font data.</param>
    /// <param name="isSystemFont">Receives a value indicating whether the font specified was the system font.</param>
    public static unsafe void ConvertFontToLOGFONT(this Windows.Win32.Graphics.DirectWrite.IDWriteGdiInterop @this, Windows.Win32.Graphics.DirectWrite.IDWriteFont font, out Windows.Win32.Graphics.Gdi.LOGFONTW logFont, out Windows.Win32.Foundation.BOOL isSystemFont)
    {
        // isSystemFont is pinned in the outer block and logFont in the inner one. Both are filled
        // in by the single native call.
        fixed (Windows.Win32.Foundation.BOOL* pisSystemFont = &isSystemFont)
        {
            fixed (Windows.Win32.Graphics.Gdi.LOGFONTW* plogFont = &logFont)
            {
                @this.ConvertFontToLOGFONT(font, plogFont, pisSystemFont);
            }
        }
    }

    /// <summary>Converts an IDWriteFontFace object to a LOGFONT structure.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="font">The font to be converted.</param>
    /// <param name="logFont">Receives the converted font data.</param>
    public static unsafe void ConvertFontFaceToLOGFONT(this Windows.Win32.Graphics.DirectWrite.IDWriteGdiInterop @this, Windows.Win32.Graphics.DirectWrite.IDWriteFontFace font, out Windows.Win32.Graphics.Gdi.LOGFONTW logFont)
    {
        fixed (Windows.Win32.Graphics.Gdi.LOGFONTW* plogFont = &logFont)
        {
            @this.ConvertFontFaceToLOGFONT(font, plogFont);
        }
    }
}
