using System.CodeDom.Compiler;

namespace Windows.Win32.System.Com;

/// <include file='INVOKEKIND.xml' path='doc/member[@name="INVOKEKIND"]/*' />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public enum INVOKEKIND : int
{
    /// <include file='INVOKEKIND.xml' path='doc/member[@name="INVOKEKIND.INVOKE_FUNC"]/*' />
    INVOKE_FUNC = 1,
    /// <include file='INVOKEKIND.xml' path='doc/member[@name="INVOKEKIND.INVOKE_PROPERTYGET"]/*' />
    INVOKE_PROPERTYGET = 2,
    /// <include file='INVOKEKIND.xml' path='doc/member[@name="INVOKEKIND.INVOKE_PROPERTYPUT"]/*' />
    INVOKE_PROPERTYPUT = 4,
    /// <include file='INVOKEKIND.xml' path='doc/member[@name="INVOKEKIND.INVOKE_PROPERTYPUTREF"]/*' />
    INVOKE_PROPERTYPUTREF = 8,
}
