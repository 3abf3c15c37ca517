/*
 * Factory creation options, holding only the requested debug level.
 */
namespace Windows.Win32.Graphics.Direct2D;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct D2D1_FACTORY_OPTIONS
{
    public D2D1_DEBUG_LEVEL debugLevel;
}
