/*
 * Same fields in the same order as D2D1_LAYER_PARAMETERS, so both structs share one memory layout.
 */
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Direct2D.Common;

namespace Windows.Win32.Graphics.Direct2D;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct D2D1_LAYER_PARAMETERS_unmanaged
{
    public D2D_RECT_F contentBounds;
    public unsafe ID2D1Geometry_unmanaged* geometricMask;
    public D2D1_ANTIALIAS_MODE maskAntialiasMode;
    public D2D_MATRIX_3X2_F maskTransform;
    public float opacity;
    /// <summary>
    /// Raw pointer that the garbage collector does not track; keep the brush alive while this
    /// struct is in use.
    /// </summary>
    public unsafe ID2D1Brush_unmanaged* opacityBrush;
    public D2D1_LAYER_OPTIONS layerOptions;
}
