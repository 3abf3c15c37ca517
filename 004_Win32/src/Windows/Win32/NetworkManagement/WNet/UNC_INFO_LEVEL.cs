using System.CodeDom.Compiler;

namespace Windows.Win32.NetworkManagement.WNet;

/// <include file='UNC_INFO_LEVEL.xml' path='doc/member[@name="UNC_INFO_LEVEL"]/*' />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public enum UNC_INFO_LEVEL : uint
{
    /// <include file='UNC_INFO_LEVEL.xml' path='doc/member[@name="UNC_INFO_LEVEL.UNIVERSAL_NAME_INFO_LEVEL"]/*' />
    UNIVERSAL_NAME_INFO_LEVEL = 1,
    /// <include file='UNC_INFO_LEVEL.xml' path='doc/member[@name="UNC_INFO_LEVEL.REMOTE_NAME_INFO_LEVEL"]/*' />
    REMOTE_NAME_INFO_LEVEL = 2,
}
