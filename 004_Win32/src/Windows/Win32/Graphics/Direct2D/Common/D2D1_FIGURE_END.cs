/*
 * Whether a figure stays open or is closed back to its start; 0 is OPEN.
 */
namespace Windows.Win32.Graphics.Direct2D.Common;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public enum D2D1_FIGURE_END : int
{
    D2D1_FIGURE_END_OPEN = 0,
    D2D1_FIGURE_END_CLOSED = 1,
}
