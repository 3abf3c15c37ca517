namespace Windows.Win32;

#pragma warning disable
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static unsafe partial class Graphics_DirectWrite_IDWriteFont_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteFont.GetInformationalStrings" />
    public static unsafe void GetInformationalStrings(this Windows.Win32.Graphics.DirectWrite.IDWriteFont @this, global::Windows.Win32.Graphics.DirectWrite.DWRITE_INFORMATIONAL_STRING_ID informationalStringID, out global::Windows.Win32.Graphics.DirectWrite.IDWriteLocalizedStrings informationalStrings, out global::Windows.Win32.Foundation.BOOL exists)
    {
        fixed (global::Windows.Win32.Foundation.BOOL* pexists = &exists)
        {
            @this.GetInformationalStrings(informationalStringID, out informationalStrings, pexists);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteFont.GetMetrics" />
    public static unsafe void GetMetrics(this Windows.Win32.Graphics.DirectWrite.IDWriteFont @this, out global::Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_METRICS fontMetrics)
    {
        fixed (global::Windows.Win32.Graphics.DirectWrite.DWRITE_FONT_METRICS* pfontMetrics = &fontMetrics)
        {
            @this.GetMetrics(pfontMetrics);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteFont.HasCharacter" />
    public static unsafe void HasCharacter(this Windows.Win32.Graphics.DirectWrite.IDWriteFont @this, uint unicodeValue, out global::Windows.Win32.Foundation.BOOL exists)
    {
        fixed (global::Windows.Win32.Foundation.BOOL* pexists = &exists)
        {
            @this.HasCharacter(unicodeValue, pexists);
        }
    }
}
#pragma warning restore
