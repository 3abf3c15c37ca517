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

/// <unmanaged href="IDWriteFontFamily" />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[SupportedOSPlatform("windows6.1")]
[Guid("DA20D8EF-812A-4C43-9802-62EC4ABD7ADD")]
public unsafe partial struct IDWriteFontFamily_unmanaged : IComIID
{
    private void** lpVtbl;

    public static readonly Guid IID_Guid = new Guid(0xDA20D8EF, 0x812A, 0x4C43, 0x98, 0x02, 0x62, 0xEC, 0x4A, 0xBD, 0x7A, 0xDD);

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

    /// <unmanaged href="dwrite/nn-dwrite-idwritefontfamily">IDWriteFontFamily</unmanaged>
    [StructLayout(LayoutKind.Sequential)]
    public struct VTable
    {
        /// <inheritdoc cref="IUnknown_unmanaged.QueryInterface"/>
        internal delegate* unmanaged[Stdcall]<IDWriteFontFamily_unmanaged*, Guid*, void**, HRESULT> QueryInterface6;

        /// <inheritdoc cref="IUnknown_unmanaged.AddRef"/>
        internal delegate* unmanaged[Stdcall]<IDWriteFontFamily_unmanaged*, uint> AddRef;

        /// <inheritdoc cref="IUnknown_unmanaged.Release"/>
        internal delegate* unmanaged[Stdcall]<IDWriteFontFamily_unmanaged*, uint> Release;

        /// <unmanaged href="dwrite/nf-dwrite-idwritefontlist-getfontcollection">IDWriteFontList::GetFontCollection</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteFontFamily_unmanaged*, IDWriteFontCollection_unmanaged**, HRESULT> GetFontCollection;

        /// <unmanaged href="dwrite/nf-dwrite-idwritefontlist-getfontcount">IDWriteFontList::GetFontCount</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteFontFamily_unmanaged*, uint> GetFontCount;

        /// <unmanaged href="dwrite/nf-dwrite-idwritefontlist-getfont">IDWriteFontList::GetFont</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteFontFamily_unmanaged*, uint, IDWriteFont_unmanaged**, HRESULT> GetFont;

        /// <unmanaged href="dwrite/nf-dwrite-idwritefontfamily-getfamilynames">IDWriteFontFamily::GetFamilyNames</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteFontFamily_unmanaged*, IDWriteLocalizedStrings_unmanaged**, HRESULT> GetFamilyNames;

        /// <unmanaged href="dwrite/nf-dwrite-idwritefontfamily-getfirstmatchingfont">IDWriteFontFamily::GetFirstMatchingFont</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteFontFamily_unmanaged*, DWRITE_FONT_WEIGHT, DWRITE_FONT_STRETCH, DWRITE_FONT_STYLE, IDWriteFont_unmanaged**, HRESULT> GetFirstMatchingFont;

        /// <unmanaged href="dwrite/nf-dwrite-idwritefontfamily-getmatchingfonts">IDWriteFontFamily::GetMatchingFonts</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteFontFamily_unmanaged*, DWRITE_FONT_WEIGHT, DWRITE_FONT_STRETCH, DWRITE_FONT_STYLE, IDWriteFontList_unmanaged**, HRESULT> GetMatchingFonts;

    }
}
