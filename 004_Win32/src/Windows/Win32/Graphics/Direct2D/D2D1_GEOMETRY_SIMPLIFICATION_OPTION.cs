/*
 * Output form for simplified geometry: curves kept as cubics plus lines, or flattened to lines
 * only.
 */
namespace Windows.Win32.Graphics.Direct2D;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public enum D2D1_GEOMETRY_SIMPLIFICATION_OPTION : int
{
    D2D1_GEOMETRY_SIMPLIFICATION_OPTION_CUBICS_AND_LINES = 0,
    D2D1_GEOMETRY_SIMPLIFICATION_OPTION_LINES = 1,
}
