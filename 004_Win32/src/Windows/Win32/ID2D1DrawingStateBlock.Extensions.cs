using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

namespace Windows.Win32;

/// <summary>
/// <para>Represents a block of drawing state within a <c>ID2D1RenderTarget</c>.</para>
/// </summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_Direct2D_ID2D1DrawingStateBlock_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.Direct2D.ID2D1DrawingStateBlock.GetDescription(out Windows.Win32.Graphics.Direct2D.D2D1_DRAWING_STATE_DESCRIPTION)" />
    public static unsafe void GetDescription(this Windows.Win32.Graphics.Direct2D.ID2D1DrawingStateBlock @this, out Windows.Win32.Graphics.Direct2D.D2D1_DRAWING_STATE_DESCRIPTION stateDescription)
    {
        fixed (Windows.Win32.Graphics.Direct2D.D2D1_DRAWING_STATE_DESCRIPTION* pStateDescription = &stateDescription)
        {
            @this.GetDescription(pStateDescription);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.Direct2D.ID2D1DrawingStateBlock.SetDescription(Windows.Win32.Graphics.Direct2D.D2D1_DRAWING_STATE_DESCRIPTION*)" />
    public static unsafe void SetDescription(this Windows.Win32.Graphics.Direct2D.ID2D1DrawingStateBlock @this, in Windows.Win32.Graphics.Direct2D.D2D1_DRAWING_STATE_DESCRIPTION stateDescription)
    {
        fixed (Windows.Win32.Graphics.Direct2D.D2D1_DRAWING_STATE_DESCRIPTION* pStateDescription = &stateDescription)
        {
            @this.SetDescription(pStateDescription);
        }
    }
}
