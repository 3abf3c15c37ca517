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

/// <unmanaged href="IDWriteTextRenderer" />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[SupportedOSPlatform("windows6.1")]
[Guid("EF8A8135-5CC6-45FE-8825-C5A0724EB819")]
public unsafe partial struct IDWriteTextRenderer_unmanaged : IComIID
{
    private void** lpVtbl;

    public static readonly Guid IID_Guid = new Guid(0xEF8A8135, 0x5CC6, 0x45FE, 0x88, 0x25, 0xC5, 0xA0, 0x72, 0x4E, 0xB8, 0x19);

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
    /// <para>Determines whether pixel snapping is disabled. The recommended default is FALSE, unless doing animation that requires
    /// subpixel vertical placement.</para>
    /// </summary>
    /// <param name="clientDrawingContext">
    /// <para>Type: <b>void*</b> The context passed to the client action callback.</para>
    /// </param>
    /// <param name="isDisabled">
    /// <para>Type: <b>BOOL*</b> Returns whether pixel snapping is disabled. </para>
    /// </param>
    /// <unmanaged href="dwrite/nf-dwrite-idwritepixelsnapping-ispixelsnappingdisabled"/>
    [OverloadResolutionPriority(1)]
    public void IsPixelSnappingDisabled([Optional] void* clientDrawingContext, out BOOL isDisabled)
    {
        fixed (BOOL* isDisabledLocal = &isDisabled)
        {
            IsPixelSnappingDisabled(clientDrawingContext, isDisabledLocal);
        }
    }

    /// <summary>
    /// <para>Gets the current drawing transform.</para>
    /// </summary>
    /// <param name="clientDrawingContext">
    /// <para>Type: <b>void*</b> The context passed to the client action callback.</para>
    /// </param>
    /// <param name="transform">
    /// <para>Type: <b>DWRITE_MATRIX*</b> Receives the current transform. </para>
    /// </param>
    /// <unmanaged href="dwrite/nf-dwrite-idwritepixelsnapping-getcurrenttransform"/>
    [OverloadResolutionPriority(1)]
    public void GetCurrentTransform([Optional] void* clientDrawingContext, out DWRITE_MATRIX transform)
    {
        fixed (DWRITE_MATRIX* transformLocal = &transform)
        {
            GetCurrentTransform(clientDrawingContext, transformLocal);
        }
    }

    /// <summary>
    /// <para>Called by the text layout to have the client draw a run of glyphs.</para>
    /// </summary>
    /// <param name="clientDrawingContext">
    /// <para>Type: <b>void*</b> The application-defined drawing context.</para>
    /// </param>
    /// <param name="baselineOriginX">
    /// <para>Type: <b>FLOAT</b> The horizontal position for the origin (of the first glyph) relative to the drawing context.</para>
    /// </param>
    /// <param name="baselineOriginY">
    /// <para>Type: <b>FLOAT</b> The vertical position for the origin (of the first glyph) relative to the drawing context.</para>
    /// </param>
    /// <param name="measuringMode">
    /// <para>Type: <b><a href="https://docs.microsoft.com/windows/desktop/api/dwrite/ne-dwrite-dwrite_measuring_mode">DWRITE_MEASURING_MODE</a></b> The measuring
    /// mode of the glyphs.</para>
    /// </param>
    /// <param name="glyphRun">
    /// <para>Type: <b>const DWRITE_GLYPH_RUN*</b> The glyph run to draw.</para>
    /// </param>
    /// <param name="glyphRunDescription">
    /// <para>Type: <b>const DWRITE_GLYPH_RUN_DESCRIPTION*</b> The optional glyph run description for referencing original text.</para>
    /// </param>
    /// <param name="clientDrawingEffect">
    /// <para>Type: <b>IUnknown*</b> An optional client-supplied effect object, which is set in
    /// <b>IDWriteTextLayout::SetDrawingEffect</b>, to draw the glyph run.</para>
    /// </param>
    /// <unmanaged href="dwrite/nf-dwrite-idwritetextrenderer-drawglyphrun"/>
    [OverloadResolutionPriority(1)]
    public void DrawGlyphRun([Optional] void* clientDrawingContext, float baselineOriginX, float baselineOriginY, DWRITE_MEASURING_MODE measuringMode, in DWRITE_GLYPH_RUN_unmanaged glyphRun, in DWRITE_GLYPH_RUN_DESCRIPTION glyphRunDescription, [Optional] IUnknown* clientDrawingEffect)
    {
        fixed (DWRITE_GLYPH_RUN_DESCRIPTION* glyphRunDescriptionLocal = &glyphRunDescription)
        {
            DrawGlyphRun(clientDrawingContext, baselineOriginX, baselineOriginY, measuringMode, glyphRun, glyphRunDescriptionLocal, clientDrawingEffect);
        }
    }

    /// <summary>
    /// <para>Called by the text layout to have the client draw an underline.</para>
    /// </summary>
    /// <param name="clientDrawingContext">
    /// <para>Type: <b>void*</b> The application-defined drawing context.</para>
    /// </param>
    /// <param name="baselineOriginX">
    /// <para>Type: <b>FLOAT</b> The horizontal position for the origin (of the first glyph) relative to the drawing context.</para>
    /// </param>
    /// <param name="baselineOriginY">
    /// <para>Type: <b>FLOAT</b> The vertical position for the origin (of the first glyph) relative to the drawing context.</para>
    /// </param>
    /// <param name="underline">
    /// <para>Type: <b>const DWRITE_UNDERLINE*</b> The underline to draw.</para>
    /// </param>
    /// <param name="clientDrawingEffect">
    /// <para>Type: <b>IUnknown*</b> An optional client-supplied effect object, which is set in
    /// <b>IDWriteTextLayout::SetDrawingEffect</b>, to draw the underline.</para>
    /// </param>
    /// <unmanaged href="dwrite/nf-dwrite-idwritetextrenderer-drawunderline"/>
    [OverloadResolutionPriority(1)]
    public void DrawUnderline([Optional] void* clientDrawingContext, float baselineOriginX, float baselineOriginY, in DWRITE_UNDERLINE underline, [Optional] IUnknown* clientDrawingEffect)
    {
        fixed (DWRITE_UNDERLINE* underlineLocal = &underline)
        {
            DrawUnderline(clientDrawingContext, baselineOriginX, baselineOriginY, underlineLocal, clientDrawingEffect);
        }
    }

    /// <summary>
    /// <para>Called by the text layout to have the client draw a strikethrough.</para>
    /// </summary>
    /// <param name="clientDrawingContext">
    /// <para>Type: <b>void*</b> The application-defined drawing context.</para>
    /// </param>
    /// <param name="baselineOriginX">
    /// <para>Type: <b>FLOAT</b> The horizontal position for the origin (of the first glyph) relative to the drawing context.</para>
    /// </param>
    /// <param name="baselineOriginY">
    /// <para>Type: <b>FLOAT</b> The vertical position for the origin (of the first glyph) relative to the drawing context.</para>
    /// </param>
    /// <param name="strikethrough">
    /// <para>Type: <b>const DWRITE_STRIKETHROUGH*</b> The strikethrough to draw.</para>
    /// </param>
    /// <param name="clientDrawingEffect">
    /// <para>Type: <b>IUnknown*</b> An optional client-supplied effect object, which is set in
    /// <b>IDWriteTextLayout::SetDrawingEffect</b>, to draw the strikethrough.</para>
    /// </param>
    /// <unmanaged href="dwrite/nf-dwrite-idwritetextrenderer-drawstrikethrough"/>
    [OverloadResolutionPriority(1)]
    public void DrawStrikethrough([Optional] void* clientDrawingContext, float baselineOriginX, float baselineOriginY, in DWRITE_STRIKETHROUGH strikethrough, [Optional] IUnknown* clientDrawingEffect)
    {
        fixed (DWRITE_STRIKETHROUGH* strikethroughLocal = &strikethrough)
        {
            DrawStrikethrough(clientDrawingContext, baselineOriginX, baselineOriginY, strikethroughLocal, clientDrawingEffect);
        }
    }

    /// <unmanaged href="dwrite/nn-dwrite-idwritetextrenderer">IDWriteTextRenderer</unmanaged>
    [StructLayout(LayoutKind.Sequential)]
    public struct VTable
    {
        /// <inheritdoc cref="IUnknown_unmanaged.QueryInterface"/>
        internal delegate* unmanaged[Stdcall]<IDWriteTextRenderer_unmanaged*, Guid*, void**, HRESULT> QueryInterface10;

        /// <inheritdoc cref="IUnknown_unmanaged.AddRef"/>
        internal delegate* unmanaged[Stdcall]<IDWriteTextRenderer_unmanaged*, uint> AddRef;

        /// <inheritdoc cref="IUnknown_unmanaged.Release"/>
        internal delegate* unmanaged[Stdcall]<IDWriteTextRenderer_unmanaged*, uint> Release;

        /// <unmanaged href="dwrite/nf-dwrite-idwritepixelsnapping-ispixelsnappingdisabled">IDWritePixelSnapping::IsPixelSnappingDisabled</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteTextRenderer_unmanaged*, void*, BOOL*, HRESULT> IsPixelSnappingDisabled2;

        /// <unmanaged href="dwrite/nf-dwrite-idwritepixelsnapping-getcurrenttransform">IDWritePixelSnapping::GetCurrentTransform</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteTextRenderer_unmanaged*, void*, DWRITE_MATRIX*, HRESULT> GetCurrentTransform2;

        /// <unmanaged href="dwrite/nf-dwrite-idwritepixelsnapping-getpixelsperdip">IDWritePixelSnapping::GetPixelsPerDip</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteTextRenderer_unmanaged*, void*, float*, HRESULT> GetPixelsPerDip;

        /// <unmanaged href="dwrite/nf-dwrite-idwritetextrenderer-drawglyphrun">IDWriteTextRenderer::DrawGlyphRun</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteTextRenderer_unmanaged*, void*, float, float, DWRITE_MEASURING_MODE, DWRITE_GLYPH_RUN_unmanaged, DWRITE_GLYPH_RUN_DESCRIPTION*, IUnknown*, HRESULT> DrawGlyphRun2;

        /// <unmanaged href="dwrite/nf-dwrite-idwritetextrenderer-drawunderline">IDWriteTextRenderer::DrawUnderline</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteTextRenderer_unmanaged*, void*, float, float, DWRITE_UNDERLINE*, IUnknown*, HRESULT> DrawUnderline2;

        /// <unmanaged href="dwrite/nf-dwrite-idwritetextrenderer-drawstrikethrough">IDWriteTextRenderer::DrawStrikethrough</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteTextRenderer_unmanaged*, void*, float, float, DWRITE_STRIKETHROUGH*, IUnknown*, HRESULT> DrawStrikethrough2;

        /// <unmanaged href="dwrite/nf-dwrite-idwritetextrenderer-drawinlineobject">IDWriteTextRenderer::DrawInlineObject</unmanaged>
        internal delegate* unmanaged[Stdcall]<IDWriteTextRenderer_unmanaged*, void*, float, float, IDWriteInlineObject_unmanaged*, BOOL, BOOL, IUnknown*, HRESULT> DrawInlineObject;
    }
}
