using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

namespace Windows.Win32;

/// <summary>
/// <para>Paints an area with a solid color.</para>
/// </summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_Direct2D_ID2D1SolidColorBrush_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.Direct2D.ID2D1SolidColorBrush.SetTransform(Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F*)" />
    public static unsafe void SetTransform(this Windows.Win32.Graphics.Direct2D.ID2D1SolidColorBrush @this, in Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F transform)
    {
        fixed (Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* pTransform = &transform)
        {
            @this.SetTransform(pTransform);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.Direct2D.ID2D1SolidColorBrush.GetTransform(Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F*)" />
    public static unsafe void GetTransform(this Windows.Win32.Graphics.Direct2D.ID2D1SolidColorBrush @this, out Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F transform)
    {
        fixed (Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* pTransform = &transform)
        {
            @this.GetTransform(pTransform);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.Direct2D.ID2D1SolidColorBrush.SetColor(Windows.Win32.Graphics.Direct2D.Common.D2D1_COLOR_F*)" />
    public static unsafe void SetColor(this Windows.Win32.Graphics.Direct2D.ID2D1SolidColorBrush @this, in Windows.Win32.Graphics.Direct2D.Common.D2D1_COLOR_F color)
    {
        fixed (Windows.Win32.Graphics.Direct2D.Common.D2D1_COLOR_F* pColor = &color)
        {
            @this.SetColor(pColor);
        }
    }
}
