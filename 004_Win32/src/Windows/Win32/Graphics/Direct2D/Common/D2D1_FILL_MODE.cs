/*
 * Fill rule for overlapping areas: ALTERNATE (even-odd, the 0 default) or WINDING (nonzero).
 */
namespace Windows.Win32.Graphics.Direct2D.Common;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public enum D2D1_FILL_MODE : int
{
    D2D1_FILL_MODE_ALTERNATE = 0,
    D2D1_FILL_MODE_WINDING = 1,
}
