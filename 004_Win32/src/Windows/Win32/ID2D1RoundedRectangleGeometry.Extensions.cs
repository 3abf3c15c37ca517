using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

namespace Windows.Win32;

/// <summary>
/// <para>Represents a rectangle with rounded corners.</para>
/// </summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_Direct2D_ID2D1RoundedRectangleGeometry_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.Direct2D.ID2D1RoundedRectangleGeometry.GetRoundedRect(out Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT)" />
    public static unsafe void GetRoundedRect(this Windows.Win32.Graphics.Direct2D.ID2D1RoundedRectangleGeometry @this, out Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT roundedRect)
    {
        fixed (Windows.Win32.Graphics.Direct2D.D2D1_ROUNDED_RECT* pRoundedRect = &roundedRect)
        {
            @this.GetRoundedRect(pRoundedRect);
        }
    }
}
