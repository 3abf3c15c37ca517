using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace Windows.Win32;

/// <summary>
/// <para>The <c>IWICBitmapSource</c> interface represents a bitmap. It defines common methods for retrieving bitmap data and metadata from a decoder or frame. It is implemented by frame decoders, format converters, bitmap scalers, and bitmap clippers. The interface provides common methods for retrieving data, regardless of whether the data comes from a decoder, a format converter, a scaler, or a clipper.</para>
/// </summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_Imaging_IWICBitmapSource_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.Imaging.IWICBitmapSource.GetPixelFormat(global::System.Guid*)" />
    public static unsafe void GetPixelFormat(this Windows.Win32.Graphics.Imaging.IWICBitmapSource @this, out global::System.Guid pPixelFormat)
    {
        fixed (global::System.Guid* pPPixelFormat = &pPixelFormat)
        {
            @this.GetPixelFormat(pPPixelFormat);
        }
    }
}
