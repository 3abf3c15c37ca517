/*
 * Flag enum reporting window state; OCCLUDED (1) marks a hidden window, and NONE is 0.
 */
namespace Windows.Win32.Graphics.Direct2D;

[global::System.Flags]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public enum D2D1_WINDOW_STATE : int
{
    D2D1_WINDOW_STATE_NONE = 0,
    D2D1_WINDOW_STATE_OCCLUDED = 1,
}
