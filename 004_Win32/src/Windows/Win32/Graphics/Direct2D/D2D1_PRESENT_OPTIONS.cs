/*
 * Flags for presenting a window render target; RETAIN_CONTENTS | IMMEDIATELY gives 3, and NONE is
 * 0.
 */
namespace Windows.Win32.Graphics.Direct2D;

[global::System.Flags]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public enum D2D1_PRESENT_OPTIONS : int
{
    D2D1_PRESENT_OPTIONS_NONE = 0,
    D2D1_PRESENT_OPTIONS_RETAIN_CONTENTS = 1,
    D2D1_PRESENT_OPTIONS_IMMEDIATELY = 2,
}
