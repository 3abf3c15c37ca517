using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Com;

/// <include file='CY.xml' path='doc/member[@name="CY"]/*' />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[StructLayout(LayoutKind.Explicit)]
public struct CY
{
    /// <include file='CY.xml' path='doc/member[@name="CY.Anonymous"]/*' />
    [FieldOffset(0)]
    public _Anonymous_e__Struct Anonymous;
    /// <include file='CY.xml' path='doc/member[@name="CY.int64"]/*' />
    [FieldOffset(0)]
    public long int64;

    /// <include file='CY._Anonymous_e__Struct.xml' path='doc/member[@name="CY._Anonymous_e__Struct"]/*' />
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct _Anonymous_e__Struct
    {
        /// <include file='CY.xml' path='doc/member[@name="CY.Anonymous.Lo"]/*' />
        public uint Lo;
        /// <include file='CY.xml' path='doc/member[@name="CY.Anonymous.Hi"]/*' />
        public int Hi;
    }
}
