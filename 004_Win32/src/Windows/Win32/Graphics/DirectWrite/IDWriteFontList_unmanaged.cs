using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.DirectWrite;

/// <unmanaged href="IDWriteFontList" />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[SupportedOSPlatform("windows6.1")]
[Guid("1A0D8438-1D97-4EC1-AEF9-A2FB86ED6ACB")]
public unsafe partial struct IDWriteFontList_unmanaged : IComIID
{
    private void** lpVtbl;

    public static readonly Guid IID_Guid = new Guid(0x1A0D8438, 0x1D97, 0x4EC1, 0xAE, 0xF9, 0xA2, 0xFB, 0x86, 0xED, 0x6A, 0xCB);

    /// <unmanaged href="IUnknown" />.
    public HRESULT QueryInterface<T>(out T? ppvObject)
        where T : class
    {
        void* local = null;
        try
        {
            var guid = typeof(T).GUID;
            HRESULT __result = QueryInterface(&guid, &local);
            ppvObject = ComInterfaceMarshaller<T>.ConvertToManaged(local);
            return __result;
        }
        finally
        {
            ComInterfaceMarshaller<T>.Free(local);
        }
    }

    /// <unmanaged href="dwrite/nn-dwrite-idwritefontlist">IDWriteFontList</unmanaged>
    [StructLayout(LayoutKind.Sequential)]
    public struct VTable
    {
        /// <inheritdoc cref="IUnknown_unmanaged.QueryInterface"/>
        internal delegate* unmanaged[Stdcall]<IDWriteFontList_unmanaged*, Guid*, void**, HRESULT> QueryInterface7;

        /// <inheritdoc cref="IUnknown_unmanaged.AddRef"/>
        internal delegate* unmanaged[Stdcall]<IDWriteFontList_unmanaged*, uint> AddRef;

        /// <inheritdoc cref="IUnknown_unmanaged.Release"/>
        internal delegate* unmanaged[Stdcall]<IDWriteFontList_unmanaged*, uint> Release;

        /// <unmanaged href="dwrite/nf-dwrite-idwritefontlist-getfontcollection">IDWriteFontList::GetFontCollection</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteFontList_unmanaged*, IDWriteFontCollection_unmanaged**, HRESULT> GetFontCollection;

        /// <unmanaged href="dwrite/nf-dwrite-idwritefontlist-getfontcount">IDWriteFontList::GetFontCount</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteFontList_unmanaged*, uint> GetFontCount;

        /// <unmanaged href="dwrite/nf-dwrite-idwritefontlist-getfont">IDWriteFontList::GetFont</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteFontList_unmanaged*, uint, IDWriteFont_unmanaged**, HRESULT> GetFont;

    }
}
