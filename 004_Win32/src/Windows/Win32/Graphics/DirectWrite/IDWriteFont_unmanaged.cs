using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;

namespace Windows.Win32.Graphics.DirectWrite;

/// <unmanaged href="IDWriteFont" />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[SupportedOSPlatform("windows6.1")]
[Guid("ACD16696-8C14-4F5D-877E-FE3FC1D32737")]
public unsafe partial struct IDWriteFont_unmanaged : IComIID
{
    private void** lpVtbl;

    public static readonly Guid IID_Guid = new Guid(0xACD16696, 0x8C14, 0x4F5D, 0x87, 0x7E, 0xFE, 0x3F, 0xC1, 0xD3, 0x27, 0x37);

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
    /// <para>Gets informational strings for the specified string identifier.</para>
    /// </summary>
    /// <param name="informationalStringID">
    /// <para>Type: <b><a href="https://docs.microsoft.com/windows/desktop/api/dwrite/ne-dwrite-dwrite_informational_string_id">DWRITE_INFORMATIONAL_STRING_ID</a></b> The identifier of the string to get. Identifiers for
    /// standard properties are defined in the <a href="https://docs.microsoft.com/windows/desktop/api/dwrite/ne-dwrite-dwrite_informational_string_id">DWRITE_INFORMATIONAL_STRING_ID</a> enumeration.</para>
    /// </param>
    /// <param name="informationalStrings">
    /// <para>Type: <b><a href="https://docs.microsoft.com/windows/desktop/api/dwrite/nn-dwrite-idwritelocalizedstrings">IDWriteLocalizedStrings</a>**</b> Receives the address of an <b>IDWriteLocalizedStrings</b> object.</para>
    /// </param>
    /// <param name="exists">
    /// <para>Type: <b>BOOL*</b> Receives a Boolean indicating whether the font contains the specified informational string. If the
    /// font does contain the string but not in the particular locale, the string is returned in an arbitrary locale.</para>
    /// </param>
    /// <remarks>
    /// <para>If the specified informational string does not exist in the font then <b>informationalStrings</b> is set to NULL and
    /// <b>exists</b> is set to FALSE.</para>
    /// </remarks>
    /// <unmanaged href="dwrite/nf-dwrite-idwritefont-getinformationalstrings"/>
    [OverloadResolutionPriority(1)]
    public void GetInformationalStrings(DWRITE_INFORMATIONAL_STRING_ID informationalStringID, out IDWriteLocalizedStrings_unmanaged* informationalStrings, out BOOL exists)
    {
        fixed (BOOL* existsLocal = &exists)
        {
            GetInformationalStrings(informationalStringID, out informationalStrings, existsLocal);
        }
    }

    /// <summary>
    /// <para>Gets design metrics of the font in font design units.</para>
    /// </summary>
    /// <param name="fontMetrics">
    /// <para>Type: <b><a href="https://docs.microsoft.com/windows/desktop/api/dwrite/ns-dwrite-dwrite_font_metrics">DWRITE_FONT_METRICS</a>*</b> A reference to a structure that receives the metrics.</para>
    /// </param>
    /// <remarks>
    /// <para>An application can derive the size of an em square in DIPs from the font size in points as follows.</para>
    /// <para><code>emInDIPs = fontSizeInPoints * (96.0f/72.0f);</code></para>
    /// </remarks>
    /// <unmanaged href="dwrite/nf-dwrite-idwritefont-getmetrics"/>
    [OverloadResolutionPriority(1)]
    public void GetMetrics(out DWRITE_FONT_METRICS fontMetrics)
    {
        fixed (DWRITE_FONT_METRICS* fontMetricsLocal = &fontMetrics)
        {
            GetMetrics(fontMetricsLocal);
        }
    }

    /// <summary>
    /// <para>Determines whether the font supports the specified character.</para>
    /// </summary>
    /// <param name="unicodeValue">
    /// <para>Type: <b>UINT32</b> The Unicode (UCS-4) character value.</para>
    /// </param>
    /// <param name="exists">
    /// <para>Type: <b>BOOL*</b> Receives a Boolean value indicating whether the font supports the specified character.</para>
    /// </param>
    /// <unmanaged href="dwrite/nf-dwrite-idwritefont-hascharacter"/>
    [OverloadResolutionPriority(1)]
    public void HasCharacter(uint unicodeValue, out BOOL exists)
    {
        fixed (BOOL* existsLocal = &exists)
        {
            HasCharacter(unicodeValue, existsLocal);
        }
    }

    /// <unmanaged href="dwrite/nn-dwrite-idwritefont">IDWriteFont</unmanaged>
    [StructLayout(LayoutKind.Sequential)]
    public struct VTable
    {
        /// <inheritdoc cref="IUnknown_unmanaged.QueryInterface"/>
        internal delegate* unmanaged[Stdcall]<IDWriteFont_unmanaged*, Guid*, void**, HRESULT> QueryInterface8;

        /// <inheritdoc cref="IUnknown_unmanaged.AddRef"/>
        internal delegate* unmanaged[Stdcall]<IDWriteFont_unmanaged*, uint> AddRef;

        /// <inheritdoc cref="IUnknown_unmanaged.Release"/>
        internal delegate* unmanaged[Stdcall]<IDWriteFont_unmanaged*, uint> Release;

        /// <unmanaged href="dwrite/nf-dwrite-idwritefont-getfontfamily">IDWriteFont::GetFontFamily</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteFont_unmanaged*, IDWriteFontFamily_unmanaged**, HRESULT> GetFontFamily;

        /// <unmanaged href="dwrite/nf-dwrite-idwritefont-getweight">IDWriteFont::GetWeight</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteFont_unmanaged*, DWRITE_FONT_WEIGHT> GetWeight;

        /// <unmanaged href="dwrite/nf-dwrite-idwritefont-getstretch">IDWriteFont::GetStretch</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteFont_unmanaged*, DWRITE_FONT_STRETCH> GetStretch;

        /// <unmanaged href="dwrite/nf-dwrite-idwritefont-getstyle">IDWriteFont::GetStyle</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteFont_unmanaged*, DWRITE_FONT_STYLE> GetStyle;

        /// <unmanaged href="dwrite/nf-dwrite-idwritefont-issymbolfont">IDWriteFont::IsSymbolFont</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteFont_unmanaged*, BOOL> IsSymbolFont;

        /// <unmanaged href="dwrite/nf-dwrite-idwritefont-getfacenames">IDWriteFont::GetFaceNames</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteFont_unmanaged*, IDWriteLocalizedStrings_unmanaged**, HRESULT> GetFaceNames;

        /// <unmanaged href="dwrite/nf-dwrite-idwritefont-getinformationalstrings">IDWriteFont::GetInformationalStrings</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteFont_unmanaged*, DWRITE_INFORMATIONAL_STRING_ID, IDWriteLocalizedStrings_unmanaged**, BOOL*, HRESULT> GetInformationalStrings2;

        /// <unmanaged href="dwrite/nf-dwrite-idwritefont-getsimulations">IDWriteFont::GetSimulations</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteFont_unmanaged*, DWRITE_FONT_SIMULATIONS> GetSimulations;

        /// <unmanaged href="dwrite/nf-dwrite-idwritefont-getmetrics">IDWriteFont::GetMetrics</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteFont_unmanaged*, DWRITE_FONT_METRICS*, void> GetMetrics3;

        /// <unmanaged href="dwrite/nf-dwrite-idwritefont-hascharacter">IDWriteFont::HasCharacter</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteFont_unmanaged*, uint, BOOL*, HRESULT> HasCharacter2;

        /// <unmanaged href="dwrite/nf-dwrite-idwritefont-createfontface">IDWriteFont::CreateFontFace</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteFont_unmanaged*, IDWriteFontFace_unmanaged**, HRESULT> CreateFontFace;

    }
}
