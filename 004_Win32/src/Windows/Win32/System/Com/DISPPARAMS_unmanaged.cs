using System.CodeDom.Compiler;
using System.Runtime.InteropServices.Marshalling;

namespace Windows.Win32.System.Com;

/// <include file='DISPPARAMS_unmanaged.xml' path='doc/member[@name="DISPPARAMS_unmanaged"]/*' />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct DISPPARAMS_unmanaged
{
    /// <include file='DISPPARAMS_unmanaged.xml' path='doc/member[@name="DISPPARAMS_unmanaged.rgvarg"]/*' />
    public unsafe ComVariant* rgvarg;
    /// <include file='DISPPARAMS_unmanaged.xml' path='doc/member[@name="DISPPARAMS_unmanaged.rgdispidNamedArgs"]/*' />
    public unsafe int* rgdispidNamedArgs;
    /// <include file='DISPPARAMS_unmanaged.xml' path='doc/member[@name="DISPPARAMS_unmanaged.cArgs"]/*' />
    public uint cArgs;
    /// <include file='DISPPARAMS_unmanaged.xml' path='doc/member[@name="DISPPARAMS_unmanaged.cNamedArgs"]/*' />
    public uint cNamedArgs;
}
