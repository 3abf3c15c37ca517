using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Imaging;

/// <summary>Gives access to a locked rectangle of a WIC bitmap's pixel buffer.</summary>
[Guid("00000123-A8F2-4877-BA0A-FD2B6645FB94")]
[SupportedOSPlatform("windows5.1.2600")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial struct IWICBitmapLock_unmanaged : IComIID
{
    private void** lpVtbl;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Windows.Win32.Foundation.HRESULT QueryInterface<T>(out T ppvObject)
        where T : class
    {
        void* local0 = null;
        try
        {
            var guid = typeof(T).GUID;
            var local1 = QueryInterface(
                & guid,
                &local0);

            ppvObject = ComInterfaceMarshaller<T>.ConvertToManaged(local0);

            return local1;
        }
        finally
        {
            ComInterfaceMarshaller<T>.Free(local0);
        }
    }

    /// <summary>Retrieves the pixel format of the bitmap.</summary>
    /// <param name="pPixelFormat">The address of a variable of type <c>GUID</c> that, on successful return, contains the pixel format of the bitmap. For a list of default values, <see href="https://learn.microsoft.com/windows/desktop/wic/-wic-guids-clsids">GUIDs and CLSIDs</see>.</param>
    /// <see href="https://learn.microsoft.com/windows/win32/api/wincodec/nf-wincodec-iwicbitmaplock-getpixelformat#">Read more on learn.microsoft.com</see>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [OverloadResolutionPriority(1)]
    public void GetPixelFormat(out global::System.Guid pPixelFormat)
    {
        fixed (Guid* local0 = &pPixelFormat)
        {
            GetPixelFormat(
                local0);
        }
    }

    public static readonly global::System.Guid IID_Guid = new global::System.Guid(0x00000123, 0xA8F2, 0x4877, 0xBA, 0x0A, 0xFD, 0x2B, 0x66, 0x45, 0xFB, 0x94);

    public struct Vtbl
    {
        internal delegate* unmanaged[Stdcall]<IWICBitmapLock_unmanaged*, Guid*, void**, HRESULT> QueryInterface_1;
        internal delegate* unmanaged[Stdcall]<IWICBitmapLock_unmanaged*, uint> AddRef_2;
        internal delegate* unmanaged[Stdcall]<IWICBitmapLock_unmanaged*, uint> Release_3;
        internal delegate* unmanaged[Stdcall]<IWICBitmapLock_unmanaged*, uint*, uint*, HRESULT> GetSize_4;
        internal delegate* unmanaged[Stdcall]<IWICBitmapLock_unmanaged*, uint*, HRESULT> GetStride_5;
        internal delegate* unmanaged[Stdcall]<IWICBitmapLock_unmanaged*, uint*, byte**, HRESULT> GetDataPointer_6;
        internal delegate* unmanaged[Stdcall]<IWICBitmapLock_unmanaged*, Guid*, HRESULT> GetPixelFormat_7;
    }
}


/// <summary>The <b>IWICBitmap</b> interface represents a bitmap.</summary>
[Guid("00000121-A8F2-4877-BA0A-FD2B6645FB94")]
[SupportedOSPlatform("windows5.1.2600")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial struct IWICBitmap_unmanaged : IComIID
{
    private void** lpVtbl;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Windows.Win32.Foundation.HRESULT QueryInterface<T>(out T ppvObject)
        where T : class
    {
        void* local0 = null;
        try
        {
            var guid = typeof(T).GUID;
            var local1 = QueryInterface(
                & guid,
                &local0);

            ppvObject = ComInterfaceMarshaller<T>.ConvertToManaged(local0);

            return local1;
        }
        finally
        {
            ComInterfaceMarshaller<T>.Free(local0);
        }
    }

    /// <summary><para>Gets the pixel format of the bitmap.</para> <para>Pixel formats are identified by using a <c><a href="/windows/desktop/WIC/native-wic-codecs">GUID</a></c>, which is the address of a variable of data type <c><b>GUID</b></c> that contains a GUID value.</para></summary>
    /// <param name="pPixelFormat">
    /// <para>Type: <b>WICPixelFormatGUID*</b></para>
    /// <para>The pixel format of the bitmap. For a list of default pixel formats, see <a href="/windows/desktop/WIC/native-wic-codecs">GUIDs and CLSIDs</a>.</para>
    /// </param>
    /// <see href="https://learn.microsoft.com/windows/win32/api/wincodec/nf-wincodec-iwicbitmap-getpixelformat#">Read more on learn.microsoft.com</see>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [OverloadResolutionPriority(1)]
    public void GetPixelFormat(out global::System.Guid pPixelFormat)
    {
        fixed (Guid* local0 = &pPixelFormat)
        {
            GetPixelFormat(
                local0);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [OverloadResolutionPriority(1)]
    public unsafe void Lock(
        in WICRect prcLock,
        uint flags,
        out IWICBitmapLock_unmanaged* ppILock
        )
    {
        fixed (WICRect* pLocal_prcLock = &prcLock)
        {
            Lock(
                pLocal_prcLock,
                flags,
                out ppILock);
        }
    }

    public static readonly global::System.Guid IID_Guid = new global::System.Guid(0x00000121, 0xA8F2, 0x4877, 0xBA, 0x0A, 0xFD, 0x2B, 0x66, 0x45, 0xFB, 0x94);

    public struct Vtbl
    {
        internal delegate* unmanaged[Stdcall]<IWICBitmap_unmanaged*, Guid*, void**, HRESULT> QueryInterface_1;
        internal delegate* unmanaged[Stdcall]<IWICBitmap_unmanaged*, uint> AddRef_2;
        internal delegate* unmanaged[Stdcall]<IWICBitmap_unmanaged*, uint> Release_3;
        internal delegate* unmanaged[Stdcall]<IWICBitmap_unmanaged*, uint*, uint*, HRESULT> GetSize_4;
        internal delegate* unmanaged[Stdcall]<IWICBitmap_unmanaged*, Guid*, HRESULT> GetPixelFormat_5;
        internal delegate* unmanaged[Stdcall]<IWICBitmap_unmanaged*, double*, double*, HRESULT> GetResolution_6;
        internal delegate* unmanaged[Stdcall]<IWICBitmap_unmanaged*, IWICPalette_unmanaged*, HRESULT> CopyPalette_7;
        internal delegate* unmanaged[Stdcall]<IWICBitmap_unmanaged*, WICRect*, uint, uint, byte*, HRESULT> CopyPixels_8;
        internal delegate* unmanaged[Stdcall]<IWICBitmap_unmanaged*, WICRect*, uint, IWICBitmapLock_unmanaged**, HRESULT> Lock_9;
        internal delegate* unmanaged[Stdcall]<IWICBitmap_unmanaged*, IWICPalette_unmanaged*, HRESULT> SetPalette_10;
        internal delegate* unmanaged[Stdcall]<IWICBitmap_unmanaged*, double, double, HRESULT> SetResolution_11;
    }
}
