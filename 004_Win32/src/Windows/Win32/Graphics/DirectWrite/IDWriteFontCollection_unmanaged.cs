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

/// <unmanaged href="IDWriteFontCollection" />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[SupportedOSPlatform("windows6.1")]
[Guid("A84CEE02-3EEA-4EEE-A827-87C1A02A0FCC")]
public unsafe partial struct IDWriteFontCollection_unmanaged : IComIID
{
    private void** lpVtbl;

    public static readonly Guid IID_Guid = new Guid(0xA84CEE02, 0x3EEA, 0x4EEE, 0xA8, 0x27, 0x87, 0xC1, 0xA0, 0x2A, 0x0F, 0xCC);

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

    /// <summary>
    /// <para>Gets the index of a specified font family in the font collection.</para>
    /// </summary>
    /// <param name="familyName">
    /// <para>Type: <b>const WCHAR*</b> The family name to look for.</para>
    /// </param>
    /// <param name="index">
    /// <para>Type: <b>UINT32*</b> The index of the specified font family. If the font family does not exist, the index value is
    /// UINT_MAX.</para>
    /// </param>
    /// <param name="exists">
    /// <para>Type: <b>BOOL*</b> Whether the font family exists in the collection.</para>
    /// </param>
    /// <unmanaged href="dwrite/nf-dwrite-idwritefontcollection-findfamilyname"/>
    [OverloadResolutionPriority(1)]
    public void FindFamilyName(string familyName, out uint index, out BOOL exists)
    {
        fixed (BOOL* existsLocal = &exists)
        fixed (char* familyNameLocal = familyName)
        {
            FindFamilyName(familyNameLocal, out index, existsLocal);
        }
    }

    /// <unmanaged href="dwrite/nn-dwrite-idwritefontcollection">IDWriteFontCollection</unmanaged>
    [StructLayout(LayoutKind.Sequential)]
    public struct VTable
    {
        /// <inheritdoc cref="IUnknown_unmanaged.QueryInterface"/>
        internal delegate* unmanaged[Stdcall]<IDWriteFontCollection_unmanaged*, Guid*, void**, HRESULT> QueryInterface5;

        /// <inheritdoc cref="IUnknown_unmanaged.AddRef"/>
        internal delegate* unmanaged[Stdcall]<IDWriteFontCollection_unmanaged*, uint> AddRef;

        /// <inheritdoc cref="IUnknown_unmanaged.Release"/>
        internal delegate* unmanaged[Stdcall]<IDWriteFontCollection_unmanaged*, uint> Release;

        /// <unmanaged href="dwrite/nf-dwrite-idwritefontcollection-getfontfamilycount">IDWriteFontCollection::GetFontFamilyCount</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteFontCollection_unmanaged*, uint> GetFontFamilyCount;

        /// <unmanaged href="dwrite/nf-dwrite-idwritefontcollection-getfontfamily">IDWriteFontCollection::GetFontFamily</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteFontCollection_unmanaged*, uint, IDWriteFontFamily_unmanaged**, HRESULT> GetFontFamily;

        /// <unmanaged href="dwrite/nf-dwrite-idwritefontcollection-findfamilyname">IDWriteFontCollection::FindFamilyName</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteFontCollection_unmanaged*, PCWSTR, uint*, BOOL*, HRESULT> FindFamilyName2;

        /// <unmanaged href="dwrite/nf-dwrite-idwritefontcollection-getfontfromfontface">IDWriteFontCollection::GetFontFromFontFace</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteFontCollection_unmanaged*, IDWriteFontFace_unmanaged*, IDWriteFont_unmanaged**, HRESULT> GetFontFromFontFace;

    }
}
