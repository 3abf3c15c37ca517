using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Com;

/// <include file='BINDPTR_unmanaged.xml' path='doc/member[@name="BINDPTR_unmanaged"]/*' />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[StructLayout(LayoutKind.Explicit)]
public struct BINDPTR_unmanaged
{
    /// <include file='BINDPTR_unmanaged.xml' path='doc/member[@name="BINDPTR_unmanaged.lpfuncdesc"]/*' />
    [FieldOffset(0)]
    public unsafe FUNCDESC_unmanaged* lpfuncdesc;
    /// <include file='BINDPTR_unmanaged.xml' path='doc/member[@name="BINDPTR_unmanaged.lpvardesc"]/*' />
    [FieldOffset(0)]
    public unsafe VARDESC_unmanaged* lpvardesc;
    /// <include file='BINDPTR_unmanaged.xml' path='doc/member[@name="BINDPTR_unmanaged.lptcomp"]/*' />
    [FieldOffset(0)]
    public unsafe ITypeComp_unmanaged* lptcomp;
}
