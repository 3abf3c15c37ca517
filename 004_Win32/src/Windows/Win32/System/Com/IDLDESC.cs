using System.CodeDom.Compiler;
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Com;

/// <include file='IDLDESC.xml' path='doc/member[@name="IDLDESC"]/*' />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct IDLDESC
{
    /// <include file='IDLDESC.xml' path='doc/member[@name="IDLDESC.dwReserved"]/*' />
    public nuint dwReserved;
    /// <include file='IDLDESC.xml' path='doc/member[@name="IDLDESC.wIDLFlags"]/*' />
    public IDLFLAGS wIDLFlags;
}
