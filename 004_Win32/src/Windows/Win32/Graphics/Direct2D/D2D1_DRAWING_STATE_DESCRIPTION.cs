/*
 * Snapshot of drawing state used by CreateDrawingStateBlock: the two antialias modes, two 64-bit
 * tag values and the current transform.
 */
using Windows.Win32.Graphics.Direct2D.Common;

namespace Windows.Win32.Graphics.Direct2D;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct D2D1_DRAWING_STATE_DESCRIPTION
{
    public D2D1_ANTIALIAS_MODE antialiasMode;
    public D2D1_TEXT_ANTIALIAS_MODE textAntialiasMode;
    public ulong tag1;
    public ulong tag2;
    public D2D_MATRIX_3X2_F transform;
}
