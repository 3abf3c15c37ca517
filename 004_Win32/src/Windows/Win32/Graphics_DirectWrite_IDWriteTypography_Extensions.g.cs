namespace Windows.Win32;

#pragma warning disable
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static unsafe partial class Graphics_DirectWrite_IDWriteTypography_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteTypography.GetFontFeature" />
    public static unsafe void GetFontFeature(this Windows.Win32.Graphics.DirectWrite.IDWriteTypography @this, uint fontFeatureIndex, out global::Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_FEATURE fontFeature)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_FEATURE* pfontFeature = &fontFeature)
        {
            @this.GetFontFeature(fontFeatureIndex, pfontFeature);
        }
    }
}
#pragma warning restore
