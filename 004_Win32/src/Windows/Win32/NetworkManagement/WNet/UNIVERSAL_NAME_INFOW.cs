using System.CodeDom.Compiler;
using Windows.Win32;
using Windows.Win32.Foundation;

namespace Windows.Win32.NetworkManagement.WNet;

/// <include file='UNIVERSAL_NAME_INFOW.xml' path='doc/member[@name="UNIVERSAL_NAME_INFOW"]/*' />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct UNIVERSAL_NAME_INFOW
{
    /// <include file='UNIVERSAL_NAME_INFOW.xml' path='doc/member[@name="UNIVERSAL_NAME_INFOW.lpUniversalName"]/*' />
    public PWSTR lpUniversalName;
}
