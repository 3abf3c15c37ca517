/*
 * Flags for render target usage whose values are bits, so FORCE_BITMAP_REMOTING | GDI_COMPATIBLE
 * gives 3.
 */
namespace Windows.Win32.Graphics.Direct2D;

[global::System.Flags]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public enum D2D1_RENDER_TARGET_USAGE : int
{
    D2D1_RENDER_TARGET_USAGE_NONE = 0,
    D2D1_RENDER_TARGET_USAGE_FORCE_BITMAP_REMOTING = 1,
    D2D1_RENDER_TARGET_USAGE_GDI_COMPATIBLE = 2,
}
