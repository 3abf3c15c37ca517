using System.CodeDom.Compiler;

namespace Windows.Win32.System.Com;

/// <include file='BIND_OPTS.xml' path='doc/member[@name="BIND_OPTS"]/*' />
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public struct BIND_OPTS
{
    /// <include file='BIND_OPTS.xml' path='doc/member[@name="BIND_OPTS.cbStruct"]/*' />
    public uint cbStruct;
    /// <include file='BIND_OPTS.xml' path='doc/member[@name="BIND_OPTS.grfFlags"]/*' />
    public uint grfFlags;
    /// <include file='BIND_OPTS.xml' path='doc/member[@name="BIND_OPTS.grfMode"]/*' />
    public uint grfMode;
    /// <include file='BIND_OPTS.xml' path='doc/member[@name="BIND_OPTS.dwTickCountDeadline"]/*' />
    public uint dwTickCountDeadline;
}
