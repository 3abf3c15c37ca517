/*
 * Flag enum for path segments whose values are bits, so FORCE_UNSTROKED | FORCE_ROUND_LINE_JOIN
 * gives 3.
 */
namespace Windows.Win32.Graphics.Direct2D.Common;

[global::System.Flags]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public enum D2D1_PATH_SEGMENT : int
{
    D2D1_PATH_SEGMENT_NONE = 0,
    D2D1_PATH_SEGMENT_FORCE_UNSTROKED = 1,
    D2D1_PATH_SEGMENT_FORCE_ROUND_LINE_JOIN = 2,
}
