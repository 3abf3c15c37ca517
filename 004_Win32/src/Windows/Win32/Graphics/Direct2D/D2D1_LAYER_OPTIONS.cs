/*
 * Flag enum for layers; INITIALIZE_FOR_CLEARTYPE is the only nonzero bit.
 */
namespace Windows.Win32.Graphics.Direct2D;

[global::System.Flags]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public enum D2D1_LAYER_OPTIONS : int
{
    D2D1_LAYER_OPTIONS_NONE = 0,
    D2D1_LAYER_OPTIONS_INITIALIZE_FOR_CLEARTYPE = 1,
}
