/*
 * COM interface through which Direct2D geometries, stroke styles, drawing state blocks and render
 * targets are created; the Guid attribute supplies its interface ID. Methods map in declared order
 * to native vtable slots after IUnknown, so reordering or inserting members breaks every later
 * call. Methods without PreserveSig turn a failing HRESULT into an exception and return their out
 * values as managed COM objects.
 */
namespace Windows.Win32.Graphics.Direct2D;

[global::System.Runtime.InteropServices.Marshalling.GeneratedComInterface]
[global::System.Runtime.InteropServices.Guid("06152247-6F50-465A-9245-118BFD3B6007")]
[global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
[global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public partial interface ID2D1Factory
{
    void ReloadSystemMetrics();

    /// <summary>
    /// PreserveSig with a void return means no HRESULT is checked, so nothing is thrown and both
    /// out values come straight from native code.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    void GetDesktopDpi(out float dpiX, out float dpiY);

    /// <summary>
    /// Each pointer argument must address valid memory that does not move during the call, such as
    /// a local struct or a fixed one.
    /// </summary>
    unsafe void CreateRectangleGeometry(global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* rectangle, out ID2D1RectangleGeometry rectangleGeometry);

    unsafe void CreateRoundedRectangleGeometry(global::Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT* roundedRectangle, out ID2D1RoundedRectangleGeometry roundedRectangleGeometry);

    unsafe void CreateEllipseGeometry(global::Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE* ellipse, out ID2D1EllipseGeometry ellipseGeometry);

    /// <summary>
    /// SizeParamIndex = 2 makes geometriesCount size the native array, so keep it equal to
    /// geometries.Length.
    /// </summary>
    void CreateGeometryGroup(global::Windows.Win32.Graphics.Direct2D.Common.D2D1_FILL_MODE fillMode, [global::System.Runtime.InteropServices.In, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 2)] global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry[] geometries, uint geometriesCount, out global::Windows.Win32.Graphics.Direct2D.ID2D1GeometryGroup geometryGroup);

    unsafe void CreateTransformedGeometry(global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry sourceGeometry, global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* transform, out ID2D1TransformedGeometry transformedGeometry);

    void CreatePathGeometry(out ID2D1PathGeometry pathGeometry);

    /// <summary>
    /// dashes may be null when dashesCount is 0; otherwise it is read as dashesCount consecutive
    /// floats, used with D2D1_DASH_STYLE_CUSTOM.
    /// </summary>
    unsafe void CreateStrokeStyle(global::Windows.Win32.Graphics.Direct2D.D2D1_STROKE_STYLE_PROPERTIES* strokeStyleProperties, [global::System.Runtime.InteropServices.Optional] float* dashes, uint dashesCount, out ID2D1StrokeStyle strokeStyle);

    unsafe void CreateDrawingStateBlock([global::System.Runtime.InteropServices.Optional] global::Windows.Win32.Graphics.Direct2D.D2D1_DRAWING_STATE_DESCRIPTION* drawingStateDescription, [global::System.Runtime.InteropServices.Optional] global::Windows.Win32.Graphics.DirectWrite.IDWriteRenderingParams textRenderingParams, out ID2D1DrawingStateBlock drawingStateBlock);

    unsafe void CreateWicBitmapRenderTarget(global::Windows.Win32.Graphics.Imaging.IWICBitmap target, global::Windows.Win32.Graphics.Direct2D.D2D1_RENDER_TARGET_PROPERTIES* renderTargetProperties, out ID2D1RenderTarget renderTarget);

    /// <summary>
    /// Takes two property structs: the general render target settings, and the window-specific
    /// handle, pixel size and present flags.
    /// </summary>
    unsafe void CreateHwndRenderTarget(global::Windows.Win32.Graphics.Direct2D.D2D1_RENDER_TARGET_PROPERTIES* renderTargetProperties, global::Windows.Win32.Graphics.Direct2D.D2D1_HWND_RENDER_TARGET_PROPERTIES* hwndRenderTargetProperties, out ID2D1HwndRenderTarget hwndRenderTarget);

    unsafe void CreateDxgiSurfaceRenderTarget(global::Windows.Win32.Graphics.Dxgi.IDXGISurface dxgiSurface, global::Windows.Win32.Graphics.Direct2D.D2D1_RENDER_TARGET_PROPERTIES* renderTargetProperties, out ID2D1RenderTarget renderTarget);

    unsafe void CreateDCRenderTarget(global::Windows.Win32.Graphics.Direct2D.D2D1_RENDER_TARGET_PROPERTIES* renderTargetProperties, out ID2D1DCRenderTarget dcRenderTarget);
}
