using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

namespace Windows.Win32;

/// <summary>
/// <para>Represents a collection of gradient stops used by linear and radial gradient brushes.</para>
/// </summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_Direct2D_ID2D1GradientStopCollection_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.Direct2D.ID2D1GradientStopCollection.GetGradientStops(Windows.Win32.Graphics.Direct2D.Common.D2D1_GRADIENT_STOP*, uint)" />
    [OverloadResolutionPriority(1)]
    public static unsafe void GetGradientStops(this Windows.Win32.Graphics.Direct2D.ID2D1GradientStopCollection @this, global::System.Span<Windows.Win32.Graphics.Direct2D.Common.D2D1_GRADIENT_STOP> gradientStops)
    {
        fixed (Windows.Win32.Graphics.Direct2D.Common.D2D1_GRADIENT_STOP* pGradientStops = &gradientStops.GetPinnableReference())
        {
            @this.GetGradientStops(pGradientStops, (uint)gradientStops.Length);
        }
    }
}
