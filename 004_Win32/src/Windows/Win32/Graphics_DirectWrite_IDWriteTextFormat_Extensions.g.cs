namespace Windows.Win32;

#pragma warning disable
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static unsafe partial class Graphics_DirectWrite_IDWriteTextFormat_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteTextFormat.SetTrimming" />
    public static unsafe void SetTrimming(this Windows.Win32.Graphics.DirectWrite.IDWriteTextFormat @this, in global::Windows.Win32.Graphics.DirectWrite.DWRITE_TRIMMING trimmingOptions, [global::System.Runtime.InteropServices.Optional] global::Windows.Win32.Graphics.DirectWrite.IDWriteInlineObject trimmingSign)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_TRIMMING* ptrimmingOptions = &trimmingOptions)
        {
            @this.SetTrimming(ptrimmingOptions, trimmingSign);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteTextFormat.GetTrimming" />
    public static unsafe void GetTrimming(this Windows.Win32.Graphics.DirectWrite.IDWriteTextFormat @this, out global::Windows.Win32.Graphics.DirectWrite.DWRITE_TRIMMING trimmingOptions, out global::Windows.Win32.Graphics.DirectWrite.IDWriteInlineObject trimmingSign)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_TRIMMING* ptrimmingOptions = &trimmingOptions)
        {
            @this.GetTrimming(ptrimmingOptions, out trimmingSign);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteTextFormat.GetLineSpacing" />
    public static unsafe void GetLineSpacing(this Windows.Win32.Graphics.DirectWrite.IDWriteTextFormat @this, out global::Windows.Win32.Graphics.DirectWrite.DWRITE_LINE_SPACING_METHOD lineSpacingMethod, out float lineSpacing, out float baseline)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_LINE_SPACING_METHOD* plineSpacingMethod = &lineSpacingMethod)
        {
            @this.GetLineSpacing(plineSpacingMethod, out lineSpacing, out baseline);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteTextFormat.GetFontFamilyName" />
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public static unsafe void GetFontFamilyName(this Windows.Win32.Graphics.DirectWrite.IDWriteTextFormat @this, global::System.Span<char> fontFamilyName)
    {
        fixed (char* pfontFamilyName = &fontFamilyName.GetPinnableReference())
        {
            @this.GetFontFamilyName(pfontFamilyName, (uint)fontFamilyName.Length);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteTextFormat.GetLocaleName" />
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public static unsafe void GetLocaleName(this Windows.Win32.Graphics.DirectWrite.IDWriteTextFormat @this, global::System.Span<char> localeName)
    {
        fixed (char* plocaleName = &localeName.GetPinnableReference())
        {
            @this.GetLocaleName(plocaleName, (uint)localeName.Length);
        }
    }
}
#pragma warning restore
