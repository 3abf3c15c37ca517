using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace Windows.Win32;

/// <summary>
/// <para>The <c>IDWritePixelSnapping</c> interface determines whether pixel snapping is disabled. It also provides the information needed to transform a point that is in abstract coordinates, where (0,0) is the top-left corner of the inking area, into coordinates in physical pixels.</para>
/// </summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_DirectWrite_IDWritePixelSnapping_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWritePixelSnapping.IsPixelSnappingDisabled(void*, Windows.Win32.Foundation.BOOL*)" />
    public static unsafe void IsPixelSnappingDisabled(this Windows.Win32.Graphics.DirectWrite.IDWritePixelSnapping @this, [Optional] void* clientDrawingContext, out Windows.Win32.Foundation.BOOL isDisabled)
    {
        fixed (Windows.Win32.Foundation.BOOL* pIsDisabled = &isDisabled)
        {
            @this.IsPixelSnappingDisabled(clientDrawingContext, pIsDisabled);
        }
    }

    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWritePixelSnapping.GetCurrentTransform(void*, Windows.Win32.Graphics.DirectWrite.DWRITE_MATRIX*)" />
    public static unsafe void GetCurrentTransform(this Windows.Win32.Graphics.DirectWrite.IDWritePixelSnapping @this, [Optional] void* clientDrawingContext, out Windows.Win32.Graphics.DirectWrite.DWRITE_MATRIX transform)
    {
        fixed (Windows.Win32.Graphics.DirectWrite.DWRITE_MATRIX* pTransform = &transform)
        {
            @this.GetCurrentTransform(clientDrawingContext, pTransform);
        }
    }
}
