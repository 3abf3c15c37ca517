using System.CodeDom.Compiler;

namespace Windows.Win32.System.Com;

/// <include file='LOCKTYPE.xml' path='doc/member[@name="LOCKTYPE"]/*' />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public enum LOCKTYPE : int
{
    /// <include file='LOCKTYPE.xml' path='doc/member[@name="LOCKTYPE.LOCK_WRITE"]/*' />
    LOCK_WRITE = 1,
    /// <include file='LOCKTYPE.xml' path='doc/member[@name="LOCKTYPE.LOCK_EXCLUSIVE"]/*' />
    LOCK_EXCLUSIVE = 2,
    /// <include file='LOCKTYPE.xml' path='doc/member[@name="LOCKTYPE.LOCK_ONLYONCE"]/*' />
    LOCK_ONLYONCE = 4,
}
