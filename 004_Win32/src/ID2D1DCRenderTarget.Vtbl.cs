/*
 * Lets a managed object be handed to native code as a Direct2D DC render target. The interface is
 * marked as a dynamic-cast implementation of ID2D1DCRenderTarget, keeps a static
 * DcRenderTargetVtable field at a fixed address, and has one unmanaged entry point, ABI_BindDC.
 * ABI_BindDC receives a ComInterfaceDispatch pointer from native code, gets back the managed
 * object, converts the DC handle, calls BindDC, and turns any exception into an HRESULT-style int.
 * Every explicit implementation of an inherited ID2D1RenderTarget or ID2D1Resource member listed
 * here throws UnreachableException, so reaching one of them through this interface from managed
 * code fails at once.
 */
using static System.Runtime.InteropServices.ComWrappers;

/// <summary>
/// Lets the runtime use this interface's member bodies when an object that implements
/// IDynamicInterfaceCastable is cast to ID2D1DCRenderTarget, so the object's own class does not
/// have to list the COM interface.
/// </summary>
[System.Runtime.InteropServices.DynamicInterfaceCastableImplementation]
internal interface IDcRenderTargetImplementation : global::Windows.Win32.Graphics.Direct2D.ID2D1DCRenderTarget
{
    /// <summary>
    /// Keeps the value-type static at one address for the life of the process rather than letting
    /// it move with other static storage, so a raw pointer to it can be handed to native code and
    /// stay valid.
    /// </summary>
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    public static readonly DcRenderTargetVtable Vtable;
    /// <summary>
    /// UnmanagedCallersOnly with CallConvMemberFunction makes this method reachable only from
    /// native code through a function pointer, using the member-function calling convention that
    /// COM method calls use. Managed code cannot call it directly.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction) })]
    internal static unsafe int ABI_BindDC(ComInterfaceDispatch* __this_native, void* __hDC_native, global::Windows.Win32.Foundation.RECT* pSubRect)
    {
        // A static local function holds the conversions and the managed call, so the try/catch in
        // the outer method sees every exception they throw. Being static, it captures nothing and
        // gets all its state through its parameters. __result is taken by ref, but this body never
        // writes to it.
        static void ABI_MethodBody(
            ComInterfaceDispatch* __this_native,
            void* __hDC_native,
            global::Windows.Win32.Foundation.RECT* pSubRect,
            ref int __result )
        {
            // Turns the dispatch pointer back into the managed object that was wrapped for native
            // callers, typed as ID2D1DCRenderTarget.
            var __this = ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1DCRenderTarget>(__this_native);
            // Converts the raw handle pointer into the handle type that BindDC takes. This runs
            // inside the try, so a failed conversion is also reported as an HRESULT rather than
            // escaping.
            var hDC = global::Windows.Win32.Graphics.Gdi.InteropServices.HDCMarshaller.ConvertToManaged(__hDC_native);
            // pSubRect is passed as the caller's own pointer and is not copied, so whatever BindDC
            // does with the RECT acts on native memory.
            __this.BindDC(hDC,pSubRect);
        }
        // Starts at 0 (S_OK). The body never assigns it, so a call that returns normally yields 0.
        int __result = 0;
        // An exception that escapes an UnmanagedCallersOnly method ends the process, so every
        // failure has to be caught here and turned into a return code.
        try
        {

                ABI_MethodBody(__this_native,__hDC_native,pSubRect,ref __result);

        }
        catch (global::System.Exception __exception__)
        {
            // Returns the exception's HResult value as the int result. For example, an exception
            // whose HResult is -2147024809 reaches the native caller as -2147024809. The exception
            // object itself is not passed on.
            __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception__);
        }
        return __result;
    }
    /// <summary>
    /// With an out parameter, the throw leaves factory unassigned, so a caller gets the exception
    /// instead of a factory. The same holds for every out parameter in the stubs below.
    /// </summary>
    void global::Windows.Win32.Graphics.Direct2D.ID2D1Resource.GetFactory(out global::Windows.Win32.Graphics.Direct2D.ID2D1Factory factory) { throw new global::System.Diagnostics.UnreachableException(); }
    /// <summary>
    /// The create methods take native pointers such as srcData and bitmapProperties and return
    /// their result through out parameters. None of them is serviced in this interface, so a
    /// managed caller reaching them this way gets an exception rather than a new object.
    /// </summary>
    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.CreateBitmap(global::Windows.Win32.Graphics.Direct2D.Common.D2D_SIZE_U size, void* srcData, uint pitch, global::Windows.Win32.Graphics.Direct2D.D2D1_BITMAP_PROPERTIES* bitmapProperties, out global::Windows.Win32.Graphics.Direct2D.ID2D1Bitmap bitmap) { throw new global::System.Diagnostics.UnreachableException(); }
    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.CreateBitmapFromWicBitmap(global::Windows.Win32.Graphics.Imaging.IWICBitmapSource wicBitmapSource, global::Windows.Win32.Graphics.Direct2D.D2D1_BITMAP_PROPERTIES* bitmapProperties, out global::Windows.Win32.Graphics.Direct2D.ID2D1Bitmap bitmap) { throw new global::System.Diagnostics.UnreachableException(); }
    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.CreateSharedBitmap(System.Guid* riid, void* data, global::Windows.Win32.Graphics.Direct2D.D2D1_BITMAP_PROPERTIES* bitmapProperties, out global::Windows.Win32.Graphics.Direct2D.ID2D1Bitmap bitmap) { throw new global::System.Diagnostics.UnreachableException(); }
    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.CreateBitmapBrush(global::Windows.Win32.Graphics.Direct2D.ID2D1Bitmap bitmap, global::Windows.Win32.Graphics.Direct2D.D2D1_BITMAP_BRUSH_PROPERTIES* bitmapBrushProperties, global::Windows.Win32.Graphics.Direct2D.D2D1_BRUSH_PROPERTIES* brushProperties, out global::Windows.Win32.Graphics.Direct2D.ID2D1BitmapBrush bitmapBrush) { throw new global::System.Diagnostics.UnreachableException(); }
    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.CreateSolidColorBrush(global::Windows.Win32.Graphics.Direct2D.Common.D2D1_COLOR_F* color, global::Windows.Win32.Graphics.Direct2D.D2D1_BRUSH_PROPERTIES* brushProperties, out global::Windows.Win32.Graphics.Direct2D.ID2D1SolidColorBrush solidColorBrush) { throw new global::System.Diagnostics.UnreachableException(); }
    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.CreateGradientStopCollection(global::Windows.Win32.Graphics.Direct2D.Common.D2D1_GRADIENT_STOP* gradientStops, uint gradientStopsCount, global::Windows.Win32.Graphics.Direct2D.D2D1_GAMMA colorInterpolationGamma, global::Windows.Win32.Graphics.Direct2D.D2D1_EXTEND_MODE extendMode, out global::Windows.Win32.Graphics.Direct2D.ID2D1GradientStopCollection gradientStopCollection) { throw new global::System.Diagnostics.UnreachableException(); }
    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.CreateLinearGradientBrush(global::Windows.Win32.Graphics.Direct2D.D2D1_LINEAR_GRADIENT_BRUSH_PROPERTIES* linearGradientBrushProperties, global::Windows.Win32.Graphics.Direct2D.D2D1_BRUSH_PROPERTIES* brushProperties, global::Windows.Win32.Graphics.Direct2D.ID2D1GradientStopCollection gradientStopCollection, out global::Windows.Win32.Graphics.Direct2D.ID2D1LinearGradientBrush linearGradientBrush) { throw new global::System.Diagnostics.UnreachableException(); }
    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.CreateRadialGradientBrush(global::Windows.Win32.Graphics.Direct2D.D2D1_RADIAL_GRADIENT_BRUSH_PROPERTIES* radialGradientBrushProperties, global::Windows.Win32.Graphics.Direct2D.D2D1_BRUSH_PROPERTIES* brushProperties, global::Windows.Win32.Graphics.Direct2D.ID2D1GradientStopCollection gradientStopCollection, out global::Windows.Win32.Graphics.Direct2D.ID2D1RadialGradientBrush radialGradientBrush) { throw new global::System.Diagnostics.UnreachableException(); }
    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.CreateCompatibleRenderTarget(global::Windows.Win32.Graphics.Direct2D.Common.D2D_SIZE_F* desiredSize, global::Windows.Win32.Graphics.Direct2D.Common.D2D_SIZE_U* desiredPixelSize, global::Windows.Win32.Graphics.Direct2D.Common.D2D1_PIXEL_FORMAT* desiredFormat, global::Windows.Win32.Graphics.Direct2D.D2D1_COMPATIBLE_RENDER_TARGET_OPTIONS options, out global::Windows.Win32.Graphics.Direct2D.ID2D1BitmapRenderTarget bitmapRenderTarget) { throw new global::System.Diagnostics.UnreachableException(); }
    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.CreateLayer(global::Windows.Win32.Graphics.Direct2D.Common.D2D_SIZE_F* size, out global::Windows.Win32.Graphics.Direct2D.ID2D1Layer layer) { throw new global::System.Diagnostics.UnreachableException(); }
    void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.CreateMesh(out global::Windows.Win32.Graphics.Direct2D.ID2D1Mesh mesh) { throw new global::System.Diagnostics.UnreachableException(); }
    /// <summary>
    /// The drawing stubs take brushes and stroke styles as managed interface references. The throw
    /// happens before any argument is looked at, so null or invalid arguments make no difference to
    /// the outcome.
    /// </summary>
    void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.DrawLine(global::Windows.Win32.Graphics.Direct2D.Common.D2D_POINT_2F point0, global::Windows.Win32.Graphics.Direct2D.Common.D2D_POINT_2F point1, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush brush, float strokeWidth, global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle) { throw new global::System.Diagnostics.UnreachableException(); }
    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.DrawRectangle(global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* rect, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush brush, float strokeWidth, global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle) { throw new global::System.Diagnostics.UnreachableException(); }
    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.FillRectangle(global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* rect, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush brush) { throw new global::System.Diagnostics.UnreachableException(); }
    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.DrawRoundedRectangle(global::Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT* roundedRect, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush brush, float strokeWidth, global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle) { throw new global::System.Diagnostics.UnreachableException(); }
    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.FillRoundedRectangle(global::Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT* roundedRect, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush brush) { throw new global::System.Diagnostics.UnreachableException(); }
    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.DrawEllipse(global::Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE* ellipse, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush brush, float strokeWidth, global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle) { throw new global::System.Diagnostics.UnreachableException(); }
    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.FillEllipse(global::Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE* ellipse, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush brush) { throw new global::System.Diagnostics.UnreachableException(); }
    void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.DrawGeometry(global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry geometry, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush brush, float strokeWidth, global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle) { throw new global::System.Diagnostics.UnreachableException(); }
    void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.FillGeometry(global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry geometry, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush brush, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush opacityBrush) { throw new global::System.Diagnostics.UnreachableException(); }
    void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.FillMesh(global::Windows.Win32.Graphics.Direct2D.ID2D1Mesh mesh, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush brush) { throw new global::System.Diagnostics.UnreachableException(); }
    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.FillOpacityMask(global::Windows.Win32.Graphics.Direct2D.ID2D1Bitmap opacityMask, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush brush, global::Windows.Win32.Graphics.Direct2D.D2D1_OPACITY_MASK_CONTENT content, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* destinationRectangle, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* sourceRectangle) { throw new global::System.Diagnostics.UnreachableException(); }
    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.DrawBitmap(global::Windows.Win32.Graphics.Direct2D.ID2D1Bitmap bitmap, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* destinationRectangle, float opacity, global::Windows.Win32.Graphics.Direct2D.D2D1_BITMAP_INTERPOLATION_MODE interpolationMode, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* sourceRectangle) { throw new global::System.Diagnostics.UnreachableException(); }
    /// <summary>
    /// DrawText takes a PCWSTR and a separate stringLength. As with the other stubs, neither is
    /// read before the throw.
    /// </summary>
    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.DrawText(global::Windows.Win32.Foundation.PCWSTR @string, uint stringLength, global::Windows.Win32.Graphics.DirectWrite.IDWriteTextFormat textFormat, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* layoutRect, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush defaultFillBrush, global::Windows.Win32.Graphics.Direct2D.D2D1_DRAW_TEXT_OPTIONS options, global::Windows.Win32.Graphics.DirectWrite.DWRITE_MEASURING_MODE measuringMode) { throw new global::System.Diagnostics.UnreachableException(); }
    void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.DrawTextLayout(global::Windows.Win32.Graphics.Direct2D.Common.D2D_POINT_2F origin, global::Windows.Win32.Graphics.DirectWrite.IDWriteTextLayout textLayout, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush defaultFillBrush, global::Windows.Win32.Graphics.Direct2D.D2D1_DRAW_TEXT_OPTIONS options) { throw new global::System.Diagnostics.UnreachableException(); }
    void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.DrawGlyphRun(global::Windows.Win32.Graphics.Direct2D.Common.D2D_POINT_2F baselineOrigin, in global::Windows.Win32.Graphics.DirectWrite.DWRITE_GLYPH_RUN glyphRun, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush foregroundBrush, global::Windows.Win32.Graphics.DirectWrite.DWRITE_MEASURING_MODE measuringMode) { throw new global::System.Diagnostics.UnreachableException(); }
    /// <summary>
    /// The transform setter and getter take D2D_MATRIX_3X2_F pointers. Because both throw, no
    /// matrix is read or written, and a GetTransform caller's buffer is left as it was.
    /// </summary>
    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.SetTransform(global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* transform) { throw new global::System.Diagnostics.UnreachableException(); }
    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.GetTransform(global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* transform) { throw new global::System.Diagnostics.UnreachableException(); }
    void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.SetAntialiasMode(global::Windows.Win32.Graphics.Direct2D.D2D1_ANTIALIAS_MODE antialiasMode) { throw new global::System.Diagnostics.UnreachableException(); }
    /// <summary>
    /// Stubs that have return values, such as GetAntialiasMode, throw too, so no default value ever
    /// comes back from them.
    /// </summary>
    global::Windows.Win32.Graphics.Direct2D.D2D1_ANTIALIAS_MODE global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.GetAntialiasMode() { throw new global::System.Diagnostics.UnreachableException(); }
    void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.SetTextAntialiasMode(global::Windows.Win32.Graphics.Direct2D.D2D1_TEXT_ANTIALIAS_MODE textAntialiasMode) { throw new global::System.Diagnostics.UnreachableException(); }
    global::Windows.Win32.Graphics.Direct2D.D2D1_TEXT_ANTIALIAS_MODE global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.GetTextAntialiasMode() { throw new global::System.Diagnostics.UnreachableException(); }
    void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.SetTextRenderingParams(global::Windows.Win32.Graphics.DirectWrite.IDWriteRenderingParams textRenderingParams) { throw new global::System.Diagnostics.UnreachableException(); }
    void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.GetTextRenderingParams(out global::Windows.Win32.Graphics.DirectWrite.IDWriteRenderingParams textRenderingParams) { throw new global::System.Diagnostics.UnreachableException(); }
    /// <summary>
    /// SetTags, GetTags and Flush work with a pair of tags. Since they throw, GetTags and Flush
    /// leave *tag1 and *tag2 untouched.
    /// </summary>
    void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.SetTags(ulong tag1, ulong tag2) { throw new global::System.Diagnostics.UnreachableException(); }
    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.GetTags(ulong* tag1, ulong* tag2) { throw new global::System.Diagnostics.UnreachableException(); }
    /// <summary>
    /// The push and pop pairs (layers here, axis-aligned clips below) have no stack kept in this
    /// interface, because its only field is Vtable. Each call throws on its own, so pushes and pops
    /// are never matched here.
    /// </summary>
    void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.PushLayer(in global::Windows.Win32.Graphics.Direct2D.D2D1_LAYER_PARAMETERS layerParameters, global::Windows.Win32.Graphics.Direct2D.ID2D1Layer layer) { throw new global::System.Diagnostics.UnreachableException(); }
    void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.PopLayer() { throw new global::System.Diagnostics.UnreachableException(); }
    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.Flush(ulong* tag1, ulong* tag2) { throw new global::System.Diagnostics.UnreachableException(); }
    void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.SaveDrawingState(global::Windows.Win32.Graphics.Direct2D.ID2D1DrawingStateBlock drawingStateBlock) { throw new global::System.Diagnostics.UnreachableException(); }
    void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.RestoreDrawingState(global::Windows.Win32.Graphics.Direct2D.ID2D1DrawingStateBlock drawingStateBlock) { throw new global::System.Diagnostics.UnreachableException(); }
    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.PushAxisAlignedClip(global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* clipRect, global::Windows.Win32.Graphics.Direct2D.D2D1_ANTIALIAS_MODE antialiasMode) { throw new global::System.Diagnostics.UnreachableException(); }
    void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.PopAxisAlignedClip() { throw new global::System.Diagnostics.UnreachableException(); }
    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.Clear(global::Windows.Win32.Graphics.Direct2D.Common.D2D1_COLOR_F* clearColor) { throw new global::System.Diagnostics.UnreachableException(); }
    /// <summary>
    /// BeginDraw and EndDraw also throw, so a managed draw cycle through this interface fails at
    /// BeginDraw, and EndDraw's HRESULT return is never produced.
    /// </summary>
    void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.BeginDraw() { throw new global::System.Diagnostics.UnreachableException(); }
    unsafe global::Windows.Win32.Foundation.HRESULT global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.EndDraw(ulong* tag1, ulong* tag2) { throw new global::System.Diagnostics.UnreachableException(); }
    /// <summary>
    /// The pixel format, DPI and size queries throw instead of returning values. GetDpi's out
    /// floats stay unassigned.
    /// </summary>
    global::Windows.Win32.Graphics.Direct2D.Common.D2D1_PIXEL_FORMAT global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.GetPixelFormat() { throw new global::System.Diagnostics.UnreachableException(); }
    void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.SetDpi(float dpiX, float dpiY) { throw new global::System.Diagnostics.UnreachableException(); }
    void global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.GetDpi(out float dpiX, out float dpiY) { throw new global::System.Diagnostics.UnreachableException(); }
    global::Windows.Win32.Graphics.Direct2D.Common.D2D_SIZE_F global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.GetSize() { throw new global::System.Diagnostics.UnreachableException(); }
    global::Windows.Win32.Graphics.Direct2D.Common.D2D_SIZE_U global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.GetPixelSize() { throw new global::System.Diagnostics.UnreachableException(); }
    uint global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.GetMaximumBitmapSize() { throw new global::System.Diagnostics.UnreachableException(); }
    /// <summary>
    /// IsSupported returns a BOOL, but like every stub in this interface it throws before
    /// renderTargetProperties is examined.
    /// </summary>
    unsafe global::Windows.Win32.Foundation.BOOL global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget.IsSupported(global::Windows.Win32.Graphics.Direct2D.D2D1_RENDER_TARGET_PROPERTIES* renderTargetProperties) { throw new global::System.Diagnostics.UnreachableException(); }
}
