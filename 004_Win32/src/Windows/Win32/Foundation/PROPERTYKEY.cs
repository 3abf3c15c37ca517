/*
 * Pairs a format GUID with a uint property id, and as a struct its two fields stay in this order
 * in memory.
 */
namespace Windows.Win32.Foundation;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct PROPERTYKEY
{
    public global::System.Guid fmtid;

    public uint pid;
}
