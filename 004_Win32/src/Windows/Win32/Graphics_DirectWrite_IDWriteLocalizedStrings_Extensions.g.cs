namespace Windows.Win32;

#pragma warning disable
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static unsafe partial class Graphics_DirectWrite_IDWriteLocalizedStrings_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteLocalizedStrings.FindLocaleName" />
    public static unsafe void FindLocaleName(this Windows.Win32.Graphics.DirectWrite.IDWriteLocalizedStrings @this, string localeName, out uint index, out global::Windows.Win32.Foundation.BOOL exists)
    {
        fixed (global::Windows.Win32.Foundation.BOOL* pexists = &exists)
        {
            fixed (char* plocaleName = localeName)
            {
                @this.FindLocaleName(plocaleName, out index, pexists);
            }
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteLocalizedStrings.GetLocaleName" />
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public static unsafe void GetLocaleName(this Windows.Win32.Graphics.DirectWrite.IDWriteLocalizedStrings @this, uint index, global::System.Span<char> localeName)
    {
        fixed (char* plocaleName = &localeName.GetPinnableReference())
        {
            @this.GetLocaleName(index, plocaleName, (uint)localeName.Length);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteLocalizedStrings.GetString" />
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public static unsafe void GetString(this Windows.Win32.Graphics.DirectWrite.IDWriteLocalizedStrings @this, uint index, global::System.Span<char> stringBuffer)
    {
        fixed (char* pstringBuffer = &stringBuffer.GetPinnableReference())
        {
            @this.GetString(index, pstringBuffer, (uint)stringBuffer.Length);
        }
    }
}
#pragma warning restore
