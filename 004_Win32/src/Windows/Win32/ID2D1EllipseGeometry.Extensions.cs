using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

namespace Windows.Win32;

/// <summary>
/// <para>The ID2D1EllipseGeometry interface describes an ellipse. This interface exposes methods for retrieving the position and x and y radii of the ellipse.</para>
/// </summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_Direct2D_ID2D1EllipseGeometry_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.Direct2D.ID2D1EllipseGeometry.GetEllipse(out Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE)" />
    public static unsafe void GetEllipse(this Windows.Win32.Graphics.Direct2D.ID2D1EllipseGeometry @this, out Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE ellipse)
    {
        fixed (Windows.Win32.Graphics.Direct2D.D2D1_ELLIPSE* pEllipse = &ellipse)
        {
            @this.GetEllipse(pEllipse);
        }
    }
}
