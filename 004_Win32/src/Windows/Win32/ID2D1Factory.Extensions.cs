namespace Windows.Win32;

/// <summary>
/// These factory helpers pin the shape or properties structs and forward the rest, and each newly
/// created object is returned through an out parameter.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
/// <summary>Provides extension methods for working with COM interfaces and structs.</summary>
public static class Graphics_Direct2D_ID2D1Factory_Extensions
{
    /// <summary>Creates an <c>ID2D1RectangleGeometry</c> object.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="rectangle">The rectangle from which to create the <c>ID2D1RectangleGeometry</c> object.</param>
    /// <param name="rectangleGeometry">When this method returns, contains a pointer to the newly created <c>ID2D1RectangleGeometry</c> object. This parameter is passed uninitialized.</param>
    public static unsafe void CreateRectangleGeometry(this Windows.Win32.Graphics.Direct2D.ID2D1Factory @this, in Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F rectangle, out Windows.Win32.Graphics.Direct2D.ID2D1RectangleGeometry rectangleGeometry)
    {
        fixed (Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* prectangle = &rectangle)
        {
            @this.CreateRectangleGeometry(prectangle, out rectangleGeometry);
        }
    }

    /// <summary>Creates an <c>ID2D1RoundedRectangleGeometry</c> object.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="roundedRectangle">The rounded rectangle from which to create the <c>ID2D1RoundedRectangleGeometry</c> object.</param>
    /// <param name="roundedRectangleGeometry">When this method returns, contains the address of a pointer to the newly created <c>ID2D1RoundedRectangleGeometry</c> object. This parameter is passed uninitialized.</param>
    public static unsafe void CreateRoundedRectangleGeometry(this Windows.Win32.Graphics.Direct2D.ID2D1Factory @this, in Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT roundedRectangle, out Windows.Win32.Graphics.Direct2D.ID2D1RoundedRectangleGeometry roundedRectangleGeometry)
    {
        fixed (Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT* proundedRectangle = &roundedRectangle)
        {
            @this.CreateRoundedRectangleGeometry(proundedRectangle, out roundedRectangleGeometry);
        }
    }

    /// <summary>Creates an <c>ID2D1EllipseGeometry</c> object.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="ellipse">The ellipse from which to create the <c>ID2D1EllipseGeometry</c> object.</param>
    /// <param name="ellipseGeometry">When this method returns, contains a pointer to the newly created <c>ID2D1EllipseGeometry</c> object. This parameter is passed uninitialized.</param>
    public static unsafe void CreateEllipseGeometry(this Windows.Win32.Graphics.Direct2D.ID2D1Factory @this, in Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE ellipse, out Windows.Win32.Graphics.Direct2D.ID2D1EllipseGeometry ellipseGeometry)
    {
        fixed (Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE* pellipse = &ellipse)
        {
            @this.CreateEllipseGeometry(pellipse, out ellipseGeometry);
        }
    }

    /// <summary>Creates an <c>ID2D1GeometryGroup</c> object. The returned <c>ID2D1GeometryGroup</c> object's fill mode controls how the interior of the <c>ID2D1GeometryGroup</c> object is computed when it is asked to describe itself.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="fillMode">A value that indicates how the interior of the geometry group is computed.</param>
    /// <param name="geometries">An array of <c>ID2D1Geometry</c> objects.</param>
    /// <param name="geometryGroup">When this method returns, contains an address of a pointer to the newly created <c>ID2D1GeometryGroup</c> object. This parameter is passed uninitialized.</param>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public static void CreateGeometryGroup(this Windows.Win32.Graphics.Direct2D.ID2D1Factory @this, Windows.Win32.Graphics.Direct2D.Common.D2D1_FILL_MODE fillMode, Windows.Win32.Graphics.Direct2D.ID2D1Geometry[] geometries, out Windows.Win32.Graphics.Direct2D.ID2D1GeometryGroup geometryGroup)
    {
        // A null array is passed on as it is, with a count of 0, so no exception is raised here.
        // For an array of two geometries, the count passed is 2.
        @this.CreateGeometryGroup(fillMode, geometries, (uint)(geometries != null ? geometries.Length : 0), out geometryGroup);
    }

    /// <summary>Creates an <c>ID2D1TransformedGeometry</c> object. This method transforms a source <c>ID2D1Geometry</c> object.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="sourceGeometry">The source geometry.</param>
    /// <param name="transform">A 3-by-2 matrix that specifies the transformation to apply to the source geometry.</param>
    /// <param name="transformedGeometry">When this method returns, contains an address of a pointer to the transformed geometry. This parameter is passed uninitialized.</param>
    public static unsafe void CreateTransformedGeometry(this Windows.Win32.Graphics.Direct2D.ID2D1Factory @this, Windows.Win32.Graphics.Direct2D.ID2D1Geometry sourceGeometry, in Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F transform, out Windows.Win32.Graphics.Direct2D.ID2D1TransformedGeometry transformedGeometry)
    {
        fixed (Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* ptransform = &transform)
        {
            @this.CreateTransformedGeometry(sourceGeometry, ptransform, out transformedGeometry);
        }
    }

    /// <summary>Creates an <c>ID2D1StrokeStyle</c> object.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="strokeStyleProperties">The stroke style.</param>
    /// <param name="dashes">
    /// An array of dash lengths. The length of this array must be greater than zero for a
    /// dashStyle of <c>D2D1_DASH_STYLE_CUSTOM</c>. The first value represents the length of the dash, the second value
    /// represents the length of the gap, the third value represents the length of the dash, and so forth.
    /// </param>
    /// <param name="strokeStyle">When this method returns, contains a pointer to the newly created <c>ID2D1StrokeStyle</c> object.</param>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public static unsafe void CreateStrokeStyle(this Windows.Win32.Graphics.Direct2D.ID2D1Factory @this, in Windows.Win32.Graphics.Direct2D.D2D1_STROKE_STYLE_PROPERTIES strokeStyleProperties, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<float> dashes, out Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle)
    {
        // An empty dashes span gives a null pointer and a count of 0. Per the parameter docs, a
        // custom dash style needs at least one entry.
        fixed (float* pdashes = &dashes.GetPinnableReference())
        {
            fixed (Windows.Win32.Graphics.Direct2D.D2D1_STROKE_STYLE_PROPERTIES* pstrokeStyleProperties = &strokeStyleProperties)
            {
                // The count comes from the span length. For example, { 2, 1 } passes 2 values,
                // meaning a dash of 2 followed by a gap of 1.
                @this.CreateStrokeStyle(pstrokeStyleProperties, pdashes, (uint)dashes.Length, out strokeStyle);
            }
        }
    }

    /// <summary>Creates a render target that draws to a <c>IWICBitmap</c>.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="target">The WIC bitmap upon which the render target draws.</param>
    /// <param name="renderTargetProperties">The rendering mode, pixel format, remoting options, DPI information, and minimum DirectX support required for hardware rendering.</param>
    /// <param name="renderTarget">When this method returns, contains the address of the newly created render target. This parameter is passed uninitialized.</param>
    public static unsafe void CreateWicBitmapRenderTarget(this Windows.Win32.Graphics.Direct2D.ID2D1Factory @this, Windows.Win32.Graphics.Imaging.IWICBitmap target, in Windows.Win32.Graphics.Direct2D.D2D1_RENDER_TARGET_PROPERTIES renderTargetProperties, out Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget renderTarget)
    {
        fixed (Windows.Win32.Graphics.Direct2D.D2D1_RENDER_TARGET_PROPERTIES* prenderTargetProperties = &renderTargetProperties)
        {
            @this.CreateWicBitmapRenderTarget(target, prenderTargetProperties, out renderTarget);
        }
    }

    /// <summary>Creates a render target that renders to a window.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="renderTargetProperties">Properties that specify whether the render target uses hardware or software, the pixel format, the dots per inch (DPI) information, and the minimum feature level required for hardware rendering.</param>
    /// <param name="hwndRenderTargetProperties">Properties that specify the window handle of the render target, the pixel size of the render target, and options for presentation.</param>
    /// <param name="hwndRenderTarget">When this method returns, contains a pointer to the address of the new <c>ID2D1HwndRenderTarget</c> interface pointer. This parameter is passed uninitialized.</param>
    public static unsafe void CreateHwndRenderTarget(this Windows.Win32.Graphics.Direct2D.ID2D1Factory @this, in Windows.Win32.Graphics.Direct2D.D2D1_RENDER_TARGET_PROPERTIES renderTargetProperties, in Windows.Win32.Graphics.Direct2D.D2D1_HWND_RENDER_TARGET_PROPERTIES hwndRenderTargetProperties, out Windows.Win32.Graphics.Direct2D.ID2D1HwndRenderTarget hwndRenderTarget)
    {
        // The window properties are pinned in the outer block and the general render-target
        // properties in the inner one. Both pointers are forwarded together in a single call.
        fixed (Windows.Win32.Graphics.Direct2D.D2D1_HWND_RENDER_TARGET_PROPERTIES* phwndRenderTargetProperties = &hwndRenderTargetProperties)
        {
            fixed (Windows.Win32.Graphics.Direct2D.D2D1_RENDER_TARGET_PROPERTIES* prenderTargetProperties = &renderTargetProperties)
            {
                @this.CreateHwndRenderTarget(prenderTargetProperties, phwndRenderTargetProperties, out hwndRenderTarget);
            }
        }
    }

    /// <summary>Creates a render target that renders to an <c>IDXGISurface</c> object.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="dxgiSurface">An <c>IDXGISurface</c> pointer that represents the surface on which to create the render target.</param>
    /// <param name="renderTargetProperties">The rendering mode, pixel format, remoting options, dots per inch (DPI) information, and minimum DirectX support required for hardware rendering.</param>
    /// <param name="renderTarget">When this method returns, contains the address of an <c>ID2D1RenderTarget</c> pointer to the newly created render target. This parameter is passed uninitialized.</param>
    public static unsafe void CreateDxgiSurfaceRenderTarget(this Windows.Win32.Graphics.Direct2D.ID2D1Factory @this, Windows.Win32.Graphics.Dxgi.IDXGISurface dxgiSurface, in Windows.Win32.Graphics.Direct2D.D2D1_RENDER_TARGET_PROPERTIES renderTargetProperties, out Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget renderTarget)
    {
        fixed (Windows.Win32.Graphics.Direct2D.D2D1_RENDER_TARGET_PROPERTIES* prenderTargetProperties = &renderTargetProperties)
        {
            @this.CreateDxgiSurfaceRenderTarget(dxgiSurface, prenderTargetProperties, out renderTarget);
        }
    }

    /// <summary>Creates a render target that draws to a <c>DC</c>.</summary>
    /// <param name="this">The COM object to act on.</param>
    /// <param name="renderTargetProperties">The rendering mode, pixel format, remoting options, dots per inch (DPI) information, and minimum DirectX support required for hardware rendering.</param>
    /// <param name="dcRenderTarget">When this method returns, contains the address of a pointer to a <c>ID2D1DCRenderTarget</c> object. This parameter is passed uninitialized.</param>
    public static unsafe void CreateDCRenderTarget(this Windows.Win32.Graphics.Direct2D.ID2D1Factory @this, in Windows.Win32.Graphics.Direct2D.D2D1_RENDER_TARGET_PROPERTIES renderTargetProperties, out Windows.Win32.Graphics.Direct2D.ID2D1DCRenderTarget dcRenderTarget)
    {
        fixed (Windows.Win32.Graphics.Direct2D.D2D1_RENDER_TARGET_PROPERTIES* prenderTargetProperties = &renderTargetProperties)
        {
            @this.CreateDCRenderTarget(prenderTargetProperties, out dcRenderTarget);
        }
    }
}
