using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace Windows.Win32;

/// <summary>
/// <para>Use the <c>IWICBitmap</c> interface to describe a bitmap, interact directly with its pixels, and create instances of <c>IWICBitmapLock</c> for locking a rectangle for read or write access. A bitmap can be created using any of the following WIC methods: <c><see href="https://learn.microsoft.com/windows/win32/api/wincodec/nf-wincodec-iwicimagingfactory-createbitmap">IWICImagingFactory::CreateBitmap</see></c>, <c><see href="https://learn.microsoft.com/windows/win32/api/wincodec/nf-wincodec-iwicimagingfactory-createbitmapfromhbitmap">IWICImagingFactory::CreateBitmapFromHBITMAP</see></c>, <c><see href="https://learn.microsoft.com/windows/win32/api/wincodec/nf-wincodec-iwicimagingfactory-createbitmapfromhicon">IWICImagingFactory::CreateBitmapFromHICON</see></c>, <c><see href="https://learn.microsoft.com/windows/win32/api/wincodec/nf-wincodec-iwicimagingfactory-createbitmapfrommemory">IWICImagingFactory::CreateBitmapFromMemory</see></c>, <c><see href="https://learn.microsoft.com/windows/win32/api/wincodec/nf-wincodec-iwicimagingfactory-createbitmapfromsource">IWICImagingFactory::CreateBitmapFromSource</see></c>, <c><see href="https://learn.microsoft.com/windows/win32/api/wincodec/nf-wincodec-iwicimagingfactory-createbitmapfromsourcerect">IWICImagingFactory::CreateBitmapFromSourceRect</see></c>.</para>
/// </summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_Imaging_IWICBitmap_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.Imaging.IWICBitmap.GetPixelFormat(global::System.Guid*)" />
    public static unsafe void GetPixelFormat(this Windows.Win32.Graphics.Imaging.IWICBitmap @this, out global::System.Guid pPixelFormat)
    {
        fixed (global::System.Guid* pPPixelFormat = &pPixelFormat)
        {
            @this.GetPixelFormat(pPPixelFormat);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.Imaging.IWICBitmap.Lock(Windows.Win32.Graphics.Imaging.WICRect*, uint, Windows.Win32.Graphics.Imaging.IWICBitmapLock)" />
    public static unsafe void Lock(this Windows.Win32.Graphics.Imaging.IWICBitmap @this, in Windows.Win32.Graphics.Imaging.WICRect prcLock, uint flags, out Windows.Win32.Graphics.Imaging.IWICBitmapLock ppILock)
    {
        fixed (Windows.Win32.Graphics.Imaging.WICRect* pPrcLock = &prcLock)
        {
            @this.Lock(pPrcLock, flags, out ppILock);
        }
    }
}
