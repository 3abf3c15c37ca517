using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

namespace Windows.Win32;

/// <summary>
/// <para>Paints an area with a linear gradient.</para>
/// </summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_Direct2D_ID2D1LinearGradientBrush_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.Direct2D.ID2D1LinearGradientBrush.SetTransform(Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F*)" />
    public static unsafe void SetTransform(this Windows.Win32.Graphics.Direct2D.ID2D1LinearGradientBrush @this, in Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F transform)
    {
        fixed (Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* pTransform = &transform)
        {
            @this.SetTransform(pTransform);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.Direct2D.ID2D1LinearGradientBrush.GetTransform(Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F*)" />
    public static unsafe void GetTransform(this Windows.Win32.Graphics.Direct2D.ID2D1LinearGradientBrush @this, out Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F transform)
    {
        fixed (Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* pTransform = &transform)
        {
            @this.GetTransform(pTransform);
        }
    }
}
