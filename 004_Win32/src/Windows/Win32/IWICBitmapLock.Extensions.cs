using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace Windows.Win32;

/// <summary>
/// <para>Provides read or write access to bitmap data.</para>
/// </summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_Imaging_IWICBitmapLock_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.Imaging.IWICBitmapLock.GetPixelFormat(global::System.Guid*)" />
    public static unsafe void GetPixelFormat(this Windows.Win32.Graphics.Imaging.IWICBitmapLock @this, out global::System.Guid pPixelFormat)
    {
        fixed (global::System.Guid* pPPixelFormat = &pPixelFormat)
        {
            @this.GetPixelFormat(pPPixelFormat);
        }
    }
}
