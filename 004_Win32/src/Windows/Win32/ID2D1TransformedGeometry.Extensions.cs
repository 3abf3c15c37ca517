using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

namespace Windows.Win32;

/// <summary>
/// <para>The <c>ID2D1TransformedGeometry</c> interface defines a geometry that has been transformed. A transformed geometry contains another geometry, called the source geometry, and a <b>2x3</b> affine transformation matrix that describes how to transform the source geometry.</para>
/// </summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_Direct2D_ID2D1TransformedGeometry_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.Direct2D.ID2D1TransformedGeometry.GetTransform(out Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F)" />
    public static unsafe void GetTransform(this Windows.Win32.Graphics.Direct2D.ID2D1TransformedGeometry @this, out Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F transform)
    {
        fixed (Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* pTransform = &transform)
        {
            @this.GetTransform(pTransform);
        }
    }
}
