using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

namespace Windows.Win32;

/// <summary>
/// <para>The <c>IWICPalette</c> interface describes the color table for an index pixel format.</para>
/// </summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_Imaging_IWICPalette_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.Imaging.IWICPalette.InitializeCustom(uint*, uint)" />
    [OverloadResolutionPriority(1)]
    public static void InitializeCustom(this Windows.Win32.Graphics.Imaging.IWICPalette @this, uint[] pColors)
    {
        @this.InitializeCustom(pColors, (uint)(pColors is null ? 0 : pColors.Length));
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.Imaging.IWICPalette.GetType(Windows.Win32.Graphics.Imaging.WICBitmapPaletteType*)" />
    public static unsafe void GetType(this Windows.Win32.Graphics.Imaging.IWICPalette @this, out Windows.Win32.Graphics.Imaging.WICBitmapPaletteType pePaletteType)
    {
        fixed (Windows.Win32.Graphics.Imaging.WICBitmapPaletteType* pPePaletteType = &pePaletteType)
        {
            @this.GetType(pPePaletteType);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.Imaging.IWICPalette.GetColors(uint, uint*, uint*)" />
    [OverloadResolutionPriority(1)]
    public static void GetColors(this Windows.Win32.Graphics.Imaging.IWICPalette @this, uint[] pColors, out uint pcActualColors)
    {
        @this.GetColors((uint)(pColors is null ? 0 : pColors.Length), pColors, out pcActualColors);
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.Imaging.IWICPalette.IsBlackWhite(Windows.Win32.Foundation.BOOL*)" />
    public static unsafe void IsBlackWhite(this Windows.Win32.Graphics.Imaging.IWICPalette @this, out Windows.Win32.Foundation.BOOL pfIsBlackWhite)
    {
        fixed (Windows.Win32.Foundation.BOOL* pPfIsBlackWhite = &pfIsBlackWhite)
        {
            @this.IsBlackWhite(pPfIsBlackWhite);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.Imaging.IWICPalette.IsGrayscale(Windows.Win32.Foundation.BOOL*)" />
    public static unsafe void IsGrayscale(this Windows.Win32.Graphics.Imaging.IWICPalette @this, out Windows.Win32.Foundation.BOOL pfIsGrayscale)
    {
        fixed (Windows.Win32.Foundation.BOOL* pPfIsGrayscale = &pfIsGrayscale)
        {
            @this.IsGrayscale(pPfIsGrayscale);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.Imaging.IWICPalette.HasAlpha(Windows.Win32.Foundation.BOOL*)" />
    public static unsafe void HasAlpha(this Windows.Win32.Graphics.Imaging.IWICPalette @this, out Windows.Win32.Foundation.BOOL pfHasAlpha)
    {
        fixed (Windows.Win32.Foundation.BOOL* pPfHasAlpha = &pfHasAlpha)
        {
            @this.HasAlpha(pPfHasAlpha);
        }
    }
}
