using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Direct2D.Common;

namespace Windows.Win32.Graphics.DirectWrite;

/// <summary>Loads font file data for a font file loader.</summary>
[Guid("6D4865FE-0AB8-4D91-8F62-5DD6BE34A3E0")]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial struct IDWriteFontFileStream_unmanaged : IComIID
{
    private void** lpVtbl;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public global::Windows.Win32.Foundation.HRESULT QueryInterface<T>(out T ppvObject)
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

    /// <summary>Reads a file fragment from the font file at a given offset.</summary>
    /// <param name="fragmentStart">
    /// <para>Type: <b>const void**</b></para>
    /// <para>Upon successful return, receives a pointer to the start of the font file fragment that remains valid until the fragment is released.</para>
    /// </param>
    /// <param name="fileOffset">
    /// <para>Type: <b>UINT64</b></para>
    /// <para>The offset in the file.</para>
    /// </param>
    /// <param name="fragmentSize">
    /// <para>Type: <b>UINT64</b></para>
    /// <para>The size of the file fragment in bytes.</para>
    /// </param>
    /// <param name="fragmentContext">
    /// <para>Type: <b>void**</b></para>
    /// <para>Holds the pointer to client-defined context of the fragment. This context must be released in <c>ReleaseFileFragment</c>.</para>
    /// </param>
    /// <see href="https://learn.microsoft.com/windows/win32/api/dwrite/nf-dwrite-idwritefontfilestream-readfilefragment#">Read more on learn.microsoft.com</see>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [OverloadResolutionPriority(1)]
    public void ReadFileFragment(
        out void* fragmentStart,
        ulong fileOffset,
        ulong fragmentSize,
        out void* fragmentContext
        )
    {
        fixed (void** pLocal_fragmentContext = &fragmentContext)
        {
            fixed (void** pLocal_fragmentStart = &fragmentStart)
            {
                ReadFileFragment(
                    pLocal_fragmentStart,
                    fileOffset,
                    fragmentSize,
                    pLocal_fragmentContext);
            }
        }
    }

    public static readonly global::System.Guid IID_Guid = new global::System.Guid(0x6D4865FE, 0x0AB8, 0x4D91, 0x8F, 0x62, 0x5D, 0xD6, 0xBE, 0x34, 0xA3, 0xE0);

    public struct Vtbl
    {
        internal delegate* unmanaged[Stdcall]<IDWriteFontFileStream_unmanaged*, Guid*, void**, HRESULT> QueryInterface_1;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFileStream_unmanaged*, uint> AddRef_2;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFileStream_unmanaged*, uint> Release_3;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFileStream_unmanaged*, void**, ulong, ulong, void**, HRESULT> ReadFileFragment_4;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFileStream_unmanaged*, void*, void> ReleaseFileFragment_5;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFileStream_unmanaged*, ulong*, HRESULT> GetFileSize_6;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFileStream_unmanaged*, ulong*, HRESULT> GetLastWriteTime_7;
    }
}


/// <summary>Loads font file resources of a particular type from a font file reference key into a font file stream object.</summary>
[Guid("727CAD4E-D6AF-4C9E-8A08-D695B11CAA49")]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial struct IDWriteFontFileLoader_unmanaged : IComIID
{
    private void** lpVtbl;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public global::Windows.Win32.Foundation.HRESULT QueryInterface<T>(out T ppvObject)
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

    /// <summary>Creates a font file stream object that encapsulates an open file resource.</summary>
    /// <param name="fontFileReferenceKey">
    /// <para>Type: <b>const void*</b></para>
    /// <para>The font file reference key that uniquely identifies the font file resource during the lifetime of the loader.</para>
    /// </param>
    /// <param name="fontFileStream">
    /// <para>Type: <b>IDWriteFontFileStream**</b></para>
    /// <para>Contains an <c><a href="/windows/desktop/api/dwrite/nn-dwrite-idwritefontfilestream">IDWriteFontFileStream</a></c> object that encapsulates an open file resource.</para>
    /// </param>
    /// <see href="https://learn.microsoft.com/windows/win32/api/dwrite/nf-dwrite-idwritefontfileloader-createstreamfromkey#">Read more on learn.microsoft.com</see>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CreateStreamFromKey(global::System.ReadOnlySpan<global::System.Byte> fontFileReferenceKey, out IDWriteFontFileStream_unmanaged* fontFileStream)
    {
        fixed (byte* pLocal_fontFileReferenceKey = &fontFileReferenceKey.GetPinnableReference())
        {
            CreateStreamFromKey(
                (void*)pLocal_fontFileReferenceKey,
                (uint)(fontFileReferenceKey.Length),
                out fontFileStream);
        }
    }

    public static readonly global::System.Guid IID_Guid = new global::System.Guid(0x727CAD4E, 0xD6AF, 0x4C9E, 0x8A, 0x08, 0xD6, 0x95, 0xB1, 0x1C, 0xAA, 0x49);

    public struct Vtbl
    {
        internal delegate* unmanaged[Stdcall]<IDWriteFontFileLoader_unmanaged*, Guid*, void**, HRESULT> QueryInterface_1;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFileLoader_unmanaged*, uint> AddRef_2;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFileLoader_unmanaged*, uint> Release_3;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFileLoader_unmanaged*, void*, uint, IDWriteFontFileStream_unmanaged**, HRESULT> CreateStreamFromKey_4;
    }
}


/// <summary>The IDWriteRenderingParams interface provides an interface for querying rendering parameters.</summary>
[Guid("2F0DA53A-2ADD-47CD-82EE-D9EC34688E75")]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial struct IDWriteRenderingParams_unmanaged : IComIID
{
    private void** lpVtbl;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public global::Windows.Win32.Foundation.HRESULT QueryInterface<T>(out T ppvObject)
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

    public static readonly global::System.Guid IID_Guid = new global::System.Guid(0x2F0DA53A, 0x2ADD, 0x47CD, 0x82, 0xEE, 0xD9, 0xEC, 0x34, 0x68, 0x8E, 0x75);

    public struct Vtbl
    {
        internal delegate* unmanaged[Stdcall]<IDWriteRenderingParams_unmanaged*, Guid*, void**, HRESULT> QueryInterface_1;
        internal delegate* unmanaged[Stdcall]<IDWriteRenderingParams_unmanaged*, uint> AddRef_2;
        internal delegate* unmanaged[Stdcall]<IDWriteRenderingParams_unmanaged*, uint> Release_3;
        internal delegate* unmanaged[Stdcall]<IDWriteRenderingParams_unmanaged*, float> GetGamma_4;
        internal delegate* unmanaged[Stdcall]<IDWriteRenderingParams_unmanaged*, float> GetEnhancedContrast_5;
        internal delegate* unmanaged[Stdcall]<IDWriteRenderingParams_unmanaged*, float> GetClearTypeLevel_6;
        internal delegate* unmanaged[Stdcall]<IDWriteRenderingParams_unmanaged*, DWRITE_PIXEL_GEOMETRY> GetPixelGeometry_7;
        internal delegate* unmanaged[Stdcall]<IDWriteRenderingParams_unmanaged*, DWRITE_RENDERING_MODE> GetRenderingMode_8;
    }
}


/// <summary>Exposes font data such as metrics and glyph outlines for a single font face.</summary>
[Guid("5F49804D-7024-4D43-BFA9-D25984F53849")]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial struct IDWriteFontFace_unmanaged : IComIID
{
    private void** lpVtbl;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public global::Windows.Win32.Foundation.HRESULT QueryInterface<T>(out T ppvObject)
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

    /// <summary>Retrieves the font face metrics.</summary>
    /// <param name="fontFaceMetrics">
    /// <para>Type: <b><a href="/windows/desktop/api/dwrite/ns-dwrite-dwrite_font_metrics">DWRITE_FONT_METRICS</a>*</b></para>
    /// <para>When this method returns, contains a <c><a href="/windows/desktop/api/dwrite/ns-dwrite-dwrite_font_metrics">DWRITE_FONT_METRICS</a></c> structure that holds metrics for the font face.</para>
    /// </param>
    /// <returns><para>Type: <b>void</b></para> <para>This method does not return a value.</para></returns>
    /// <see href="https://learn.microsoft.com/windows/win32/api/dwrite/nf-dwrite-idwritefontface-getmetrics#">Read more on learn.microsoft.com</see>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [OverloadResolutionPriority(1)]
    public void GetMetrics(out DWRITE_FONT_METRICS fontFaceMetrics)
    {
        fixed (DWRITE_FONT_METRICS* pLocal_fontFaceMetrics = &fontFaceMetrics)
        {
            GetMetrics(
                pLocal_fontFaceMetrics);
        }
    }

    /// <summary>Obtains ideal (resolution-independent) glyph metrics for the font face.</summary>
    /// <param name="glyphIndices">
    /// <para>Type: <b>const UINT16*</b></para>
    /// <para>The first of the glyph indices to be measured.</para>
    /// </param>
    /// <param name="glyphMetrics">
    /// <para>Type: <b><c><a href="/windows/desktop/api/dwrite/ns-dwrite-dwrite_glyph_metrics">DWRITE_GLYPH_METRICS</a></c>*</b></para>
    /// <para>Receives the glyph metrics; its length gives the number of glyphs measured.</para>
    /// </param>
    /// <param name="isSideways">
    /// <para>Type: <b>BOOL</b></para>
    /// <para>Indicates whether to retrieve glyph metrics for a run used in a sideways orientation.</para>
    /// </param>
    /// <seealso href="https://learn.microsoft.com/windows/win32/api/dwrite/nf-dwrite-idwritefontface-getdesignglyphmetrics">Read more on learn.microsoft.com</seealso>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe void GetDesignGlyphMetrics(
        in ushort glyphIndices,
        Span<DWRITE_GLYPH_METRICS> glyphMetrics,
        BOOL isSideways
        )
    {
        fixed (DWRITE_GLYPH_METRICS* pLocal_glyphMetrics = &glyphMetrics.GetPinnableReference())
        {
            GetDesignGlyphMetrics(
                in glyphIndices,
                (uint)glyphMetrics.Length,
                pLocal_glyphMetrics,
                isSideways);
        }
    }

    /// <summary>Returns the specified font table.</summary>
    /// <param name="openTypeTableTag">
    /// <para>Type: <b><a href="/windows/desktop/api/dwrite/ne-dwrite-dwrite_font_table_tag">DWRITE_FONT_TABLE_TAG</a></b></para>
    /// <para>4-byte OpenType table identifier. This is specified as <c><a href="/windows/win32/api/dwrite/ne-dwrite-dwrite_font_table_tag">DWRITE_FONT_TABLE_TAG</a></c>. For example, 'cmap' is represented as a tag by using <c>DWRITE_FONT_TABLE_TAG_CMAP</c>.</para>
    /// </param>
    /// <param name="tableData">
    /// <para>Type: <b>const void**</b></para>
    /// <para>Contains a pointer a buffer that holds the content of the table.</para>
    /// </param>
    /// <param name="tableSize">
    /// <para>Type: <b>UINT32*</b></para>
    /// <para>Contains the size, in bytes, of the table.</para>
    /// </param>
    /// <param name="tableContext">
    /// <para>Type: <b>void**</b></para>
    /// <para>Contains an opaque pointer that holds client-specific context while the buffer that points to table data is in existence.</para>
    /// </param>
    /// <param name="exists">
    /// <para>Type: <b>BOOL*</b></para>
    /// <para>Receives a value that indicates whether the font contains the table.</para>
    /// </param>
    /// <seealso href="https://learn.microsoft.com/windows/win32/api//dwrite/nf-dwrite-idwritefontface-trygetfonttable">Read more on docs.microsoft.com</seealso>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [OverloadResolutionPriority(1)]
    public unsafe void TryGetFontTable(
        uint openTypeTableTag,
        out void* tableData,
        out uint tableSize,
        out void* tableContext,
        out BOOL exists
        )
    {
        fixed (BOOL* pLocal_exists = &exists)
        {
            fixed (void** pLocal_tableContext = &tableContext)
            {
                fixed (void** pLocal_tableData = &tableData)
                {
                    TryGetFontTable(
                        openTypeTableTag,
                        pLocal_tableData,
                        out tableSize,
                        pLocal_tableContext,
                        pLocal_exists);
                }
            }
        }
    }

    /// <summary>Obtains glyph outline described by this font face and specified parameters.</summary>
    /// <param name="emSize">
    /// <para>Type: <b>FLOAT</b></para>
    /// <para>Logical size of the font in DIP units. A DIP ("device-independent pixel") equals 1/96 inch.</para>
    /// </param>
    /// <param name="glyphIndices">
    /// <para>Type: <b>const <b>UINT16*</b></b></para>
    /// <para>Array of glyph indices. The caller must allocate the array.</para>
    /// </param>
    /// <param name="glyphAdvances">
    /// <para>Type: <b>const FLOAT*</b></para>
    /// <para>Glyph advance widths. The caller must allocate the array.</para>
    /// </param>
    /// <param name="glyphOffsets">
    /// <para>Type: <b>const DWRITE_GLYPH_OFFSET*</b></para>
    /// <para>Optional glyph offsets. The caller must allocate the array. If not used they can be set to NULL.</para>
    /// </param>
    /// <param name="isSideways">
    /// <para>Type: <b><a href="https://docs.microsoft.com/windows/desktop/api/rpcndr/ne-rpcndr-boolean">BOOL</a></b></para>
    /// <para>Whether a run is sideways.</para>
    /// </param>
    /// <param name="isRightToLeft">
    /// <para>Type: <b>BOOL</b></para>
    /// <para>Whether a run is right-to-left.</para>
    /// </param>
    /// <param name="geometrySink">
    /// <para>Type: <b><b>ID2D1SimplifiedGeometrySink*</b></b></para>
    /// <para>A pointer to a simplified geometry sink interface, which will receive outline data.</para>
    /// </param>
    /// <seealso href="https://learn.microsoft.com/windows/win32/api/dwrite/nf-dwrite-idwritefontface-getglyphrunoutline">Read more on learn.microsoft.com</seealso>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe void GetGlyphRunOutline(
        float emSize,
        in ushort glyphIndices,
        [Optional] ReadOnlySpan<float> glyphAdvances,
        [Optional] ReadOnlySpan<DWRITE_GLYPH_OFFSET> glyphOffsets,
        BOOL isSideways,
        BOOL isRightToLeft,
        ID2D1SimplifiedGeometrySink_unmanaged* geometrySink
        )
    {
        fixed (DWRITE_GLYPH_OFFSET* pLocal_glyphOffsets = &glyphOffsets.GetPinnableReference())
        {
            fixed (float* pLocal_glyphAdvances = &glyphAdvances.GetPinnableReference())
            {
                if (!glyphAdvances.IsEmpty && !glyphOffsets.IsEmpty && glyphAdvances.Length != glyphOffsets.Length)
                {
                    throw new ArgumentException();
                }

                GetGlyphRunOutline(
                    emSize,
                    in glyphIndices,
                    pLocal_glyphAdvances,
                    pLocal_glyphOffsets,
                    (uint)(glyphOffsets.IsEmpty ? glyphAdvances.Length : glyphOffsets.Length),
                    isSideways,
                    isRightToLeft,
                    geometrySink);
            }
        }
    }

    /// <summary>Determines the best rendering mode for the font face and specified rendering parameters and size.</summary>
    /// <param name="emSize">
    /// <para>Type: <b>FLOAT</b></para>
    /// <para>The logical size of the font in DIP ("device-independent pixel") units. A DIP equals 1/96 inch.</para>
    /// </param>
    /// <param name="pixelsPerDip">
    /// <para>Type: <b>FLOAT</b></para>
    /// <para>The number of physical pixels per DIP.</para>
    /// </param>
    /// <param name="measuringMode">
    /// <para>Type: <b><a href="/windows/desktop/api/dwrite/ne-dwrite-dwrite_measuring_mode">DWRITE_MEASURING_MODE</a></b></para>
    /// <para>How the rendering will be measured.</para>
    /// </param>
    /// <param name="renderingParams">
    /// <para>Type: <b>IDWriteRenderingParams*</b></para>
    /// <para>Parameters for controlling rendering.</para>
    /// </param>
    /// <param name="renderingMode">
    /// <para>Type: <b><a href="/windows/desktop/api/dwrite/ne-dwrite-dwrite_rendering_mode">DWRITE_RENDERING_MODE</a>*</b></para>
    /// <para>Upon successful return, receives the optimal rendering mode for the font.</para>
    /// </param>
    /// <seealso href="https://learn.microsoft.com/windows/win32/api/dwrite/nf-dwrite-idwritefontface-getrecommendedrenderingmode">Read more on learn.microsoft.com</seealso>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [OverloadResolutionPriority(1)]
    public unsafe void GetRecommendedRenderingMode(
        float emSize,
        float pixelsPerDip,
        DWRITE_MEASURING_MODE measuringMode,
        IDWriteRenderingParams_unmanaged* renderingParams,
        out DWRITE_RENDERING_MODE renderingMode
        )
    {
        fixed (DWRITE_RENDERING_MODE* pLocal_renderingMode = &renderingMode)
        {
            GetRecommendedRenderingMode(
                emSize,
                pixelsPerDip,
                measuringMode,
                renderingParams,
                pLocal_renderingMode);
        }
    }

    public static readonly global::System.Guid IID_Guid = new global::System.Guid(0x5F49804D, 0x7024, 0x4D43, 0xBF, 0xA9, 0xD2, 0x59, 0x84, 0xF5, 0x38, 0x49);

    public struct Vtbl
    {
        internal delegate* unmanaged[Stdcall]<IDWriteFontFace_unmanaged*, Guid*, void**, HRESULT> QueryInterface_1;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFace_unmanaged*, uint> AddRef_2;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFace_unmanaged*, uint> Release_3;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFace_unmanaged*, DWRITE_FONT_FACE_TYPE> GetType_4;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFace_unmanaged*, uint*, IDWriteFontFile_unmanaged**, HRESULT> GetFiles_5;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFace_unmanaged*, uint> GetIndex_6;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFace_unmanaged*, DWRITE_FONT_SIMULATIONS> GetSimulations_7;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFace_unmanaged*, BOOL> IsSymbolFont_8;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFace_unmanaged*, DWRITE_FONT_METRICS*, void> GetMetrics_9;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFace_unmanaged*, ushort> GetGlyphCount_10;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFace_unmanaged*, ushort, uint, DWRITE_GLYPH_METRICS*, BOOL, HRESULT> GetDesignGlyphMetrics_11;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFace_unmanaged*, uint, uint, ushort*, HRESULT> GetGlyphIndices_12;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFace_unmanaged*, uint, void**, uint*, void**, BOOL*, HRESULT> TryGetFontTable_13;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFace_unmanaged*, void*, void> ReleaseFontTable_14;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFace_unmanaged*, float, ushort, float*, DWRITE_GLYPH_OFFSET*, uint, BOOL, BOOL, ID2D1SimplifiedGeometrySink_unmanaged*, HRESULT> GetGlyphRunOutline_15;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFace_unmanaged*, float, float, DWRITE_MEASURING_MODE, IDWriteRenderingParams_unmanaged*, DWRITE_RENDERING_MODE*, HRESULT> GetRecommendedRenderingMode_16;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFace_unmanaged*, float, float, DWRITE_MATRIX*, DWRITE_FONT_METRICS*, HRESULT> GetGdiCompatibleMetrics_17;
        internal delegate* unmanaged[Stdcall]<IDWriteFontFace_unmanaged*, float, float, DWRITE_MATRIX*, BOOL, ushort, uint, DWRITE_GLYPH_METRICS*, BOOL, HRESULT> GetGdiCompatibleGlyphMetrics_18;
    }
}
