using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using Windows.Win32.System.Ole;

namespace Windows.Win32.System.Com;

/// <include file='ELEMDESC_unmanaged.xml' path='doc/member[@name="ELEMDESC_unmanaged"]/*' />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct ELEMDESC_unmanaged
{
    /// <include file='ELEMDESC_unmanaged.xml' path='doc/member[@name="ELEMDESC_unmanaged.tdesc"]/*' />
    public TYPEDESC tdesc;
    /// <include file='ELEMDESC_unmanaged.xml' path='doc/member[@name="ELEMDESC_unmanaged.Anonymous"]/*' />
    public _Anonymous_e__Union_unmanaged Anonymous;

    /// <include file='ELEMDESC_unmanaged._Anonymous_e__Union_unmanaged.xml' path='doc/member[@name="ELEMDESC_unmanaged._Anonymous_e__Union_unmanaged"]/*' />
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    [StructLayout(LayoutKind.Explicit)]
    public struct _Anonymous_e__Union_unmanaged
    {
        /// <include file='ELEMDESC_unmanaged.xml' path='doc/member[@name="ELEMDESC_unmanaged.Anonymous.idldesc"]/*' />
        [FieldOffset(0)]
        public IDLDESC idldesc;
        /// <include file='ELEMDESC_unmanaged.xml' path='doc/member[@name="ELEMDESC_unmanaged.Anonymous.paramdesc"]/*' />
        [FieldOffset(0)]
        public PARAMDESC_unmanaged paramdesc;
    }
}
