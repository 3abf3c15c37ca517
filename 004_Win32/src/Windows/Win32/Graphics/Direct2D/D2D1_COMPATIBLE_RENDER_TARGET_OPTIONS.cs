/*
 * Flag enum for compatible render targets; GDI_COMPATIBLE is bit 1, and NONE (0) asks for no extra
 * behavior.
 */
namespace Windows.Win32.Graphics.Direct2D;

[global::System.Flags]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public enum D2D1_COMPATIBLE_RENDER_TARGET_OPTIONS : int
{
    D2D1_COMPATIBLE_RENDER_TARGET_OPTIONS_NONE = 0,
    D2D1_COMPATIBLE_RENDER_TARGET_OPTIONS_GDI_COMPATIBLE = 1,
}
