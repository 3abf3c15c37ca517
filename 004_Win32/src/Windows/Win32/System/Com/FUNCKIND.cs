using System.CodeDom.Compiler;

namespace Windows.Win32.System.Com;

/// <include file='FUNCKIND.xml' path='doc/member[@name="FUNCKIND"]/*' />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public enum FUNCKIND : int
{
    /// <include file='FUNCKIND.xml' path='doc/member[@name="FUNCKIND.FUNC_VIRTUAL"]/*' />
    FUNC_VIRTUAL = 0,
    /// <include file='FUNCKIND.xml' path='doc/member[@name="FUNCKIND.FUNC_PUREVIRTUAL"]/*' />
    FUNC_PUREVIRTUAL = 1,
    /// <include file='FUNCKIND.xml' path='doc/member[@name="FUNCKIND.FUNC_NONVIRTUAL"]/*' />
    FUNC_NONVIRTUAL = 2,
    /// <include file='FUNCKIND.xml' path='doc/member[@name="FUNCKIND.FUNC_STATIC"]/*' />
    FUNC_STATIC = 3,
    /// <include file='FUNCKIND.xml' path='doc/member[@name="FUNCKIND.FUNC_DISPATCH"]/*' />
    FUNC_DISPATCH = 4,
}
