/*
 * Bit flags for drawing text, combined with OR; for example, NO_SNAP | CLIP = 3. NONE is declared
 * last but still equals 0.
 */
namespace Windows.Win32.Graphics.Direct2D;

[global::System.Flags]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public enum D2D1_DRAW_TEXT_OPTIONS : int
{
    D2D1_DRAW_TEXT_OPTIONS_NO_SNAP = 1,
    D2D1_DRAW_TEXT_OPTIONS_CLIP = 2,
    D2D1_DRAW_TEXT_OPTIONS_ENABLE_COLOR_FONT = 4,
    D2D1_DRAW_TEXT_OPTIONS_DISABLE_COLOR_BITMAP_SNAPPING = 8,
    D2D1_DRAW_TEXT_OPTIONS_NONE = 0,
}
