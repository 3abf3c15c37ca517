using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

namespace Windows.Win32;

/// <summary>
/// <para>Describes a two-dimensional vector graphics rectangle object, which is a simple type of ID2D1Geometry. A rectangle geometry contains an axis-aligned rectangle that describes its extent.</para>
/// </summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_Direct2D_ID2D1RectangleGeometry_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.Direct2D.ID2D1RectangleGeometry.GetRect(out Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F)" />
    public static unsafe void GetRect(this Windows.Win32.Graphics.Direct2D.ID2D1RectangleGeometry @this, out Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F rect)
    {
        fixed (Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_F* pRect = &rect)
        {
            @this.GetRect(pRect);
        }
    }
}
